using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        // Inner class
        internal partial class Enumerator : IEnumerator<T>
        {
            public T Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }

            object IEnumerator.Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }


            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // Starts one before the first item, so the first MoveNext lands on index 0.
                this.mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                // Size is reread on every call. With size 3 the index steps 0, 1, 2, then stays at
                // 2 and false comes back. An empty collection returns false at once.
                if (mCurrentIndex < (mCollection._GetSize() - 1))
                {
                    ++mCurrentIndex;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public virtual void Reset()
            {
                this.mCurrentIndex = -1;
            }

            protected virtual void Dispose(bool disposing)
            {
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
