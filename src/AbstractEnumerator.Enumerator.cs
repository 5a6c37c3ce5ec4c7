/*
 * Walks an AbstractEnumerator<T> by position, keeping only the collection and a cursor index.
 * MoveNext rereads the collection's size on each call and Current fetches the item at the cursor,
 * so nothing is copied or cached.
 */
namespace SellaVo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;

    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal class Enumerator : IEnumerator<T>
        {
            private AbstractEnumerator<T> mCollection;
            private int mCurrentIndex;

            public T Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }
            
            object IEnumerator.Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }
            
            public Enumerator(AbstractEnumerator<T> aCollection)
            {
                mCollection = aCollection;
                // Minus one sits before the first item; the first successful MoveNext moves it to
                // zero.
                mCurrentIndex = -1;
            }
            
            /// <summary>
            /// Marshals the result as one byte for native callers.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                // With size 3, lastIndex is 2: calls yield indices 0, 1, 2, then false; with size
                // 0, the first call returns false.
                int lastIndex = mCollection._GetSize() - 1;
                if (mCurrentIndex < lastIndex)
                {
                    mCurrentIndex++;
                    return true;
                }
                return false;
            }
            
            public virtual void Reset()
            {
                mCurrentIndex = -1;
            }

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {}

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
