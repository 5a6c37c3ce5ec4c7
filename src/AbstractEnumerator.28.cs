using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SellaVo
{
    /// <summary>
    /// Provides a curstom iter for a collection of SellaVo API objects.
    /// </summary>
    /// <typeparam name="T">
    /// specifies the type of object to enumerate throug.
    /// </typeparam>
    public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
    {
        internal partial class Enumerator : IEnumerator<T>
        {
            /// <summary>
            /// Gets the object at the current position.
            /// </summary>
            public T Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }
            /// <summary>
            /// Gets the object at the current position.
            /// </summary>
            Object IEnumerator.Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }

            /// <summary>
            /// Initializes a new instance of the Enumerator class.
            /// </summary>
            /// <param name="myArr">Collection that is being enumerated.</param>
            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // -1 is the position before the first item; Current names an item only after
                // MoveNext returns true.
                mCurrentIndex = -1;
            }
            /// <summary>
            /// Updates the enumerator to the next item in the collection.
            /// </summary>
            /// <returns>true if there is a next item...</returns>
            [return: MarshalAs(UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                int e = mCurrentIndex;
                // The size is reread on every call, so a change in size during enumeration takes
                // effect at once. With size 3 the index steps 0, 1, 2, then false; an empty
                // collection returns false at once.
                if (e < (mCollection._GetSize() - 1))
                {
                    mCurrentIndex = e + 1;
                    return true;
                }
                // The index stays on the last item, so later calls keep returning false.
                return false;
            }

            /// <summary>
            /// Resets the Enumerator to the beginning of the collection.
            /// </summary>
            public virtual void Reset()
            {
                // Matches the constructor's start state, so the next MoveNext yields the first
                // item again.
                mCurrentIndex = -1;
            }

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool e)
            {
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
