using System;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
    {
        // Inner class
        internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
        {
            public T Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }
            public object Current2
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }
            object System.Collections.IEnumerator.Current
            {
                get { return Current2; }
            }
            public Enumerator( AbstractEnumerator<T> myArr) 
            {
                mCollection = myArr; 
                // Starts before the first item, so the first MoveNext moves to index 0.
                mCurrentIndex = -1; 
            }
            public virtual bool MoveNext()
            {
                int n = mCurrentIndex;
                // The size is read again on every call. An empty collection returns false at once,
                // and the index never goes past the last position.
                if( n < (mCollection._GetSize()-1) )
                {
                    mCurrentIndex = n+1;
                    return true;
                }
                else
                    return false;
            }
            /// <summary>
            /// Returns to the constructor's -1 so the walk can start over.
            /// </summary>
            public virtual void Reset() { mCurrentIndex = -1; }
            private void ddp() { return; }
            public void Dispose() 
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool disposing) 
            {
            }
        };
    };
}
