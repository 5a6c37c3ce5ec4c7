using System;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal partial class Enumerator : IEnumerator<T>
        {
            public virtual T Current { get { return mCollection._GetItem(mCurrentIndex); } }
            object global::System.Collections.IEnumerator.Current { get { 
                return mCollection._GetItem(mCurrentIndex); } }
            
            public Enumerator(AbstractEnumerator<T> myArr)
            {
                // Starting at -1 makes the first MoveNext land on index 0.
                this.mCollection = myArr; this.mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                // Size is re-read on every call, so a collection that grows or shrinks mid-loop
                // moves the stopping point; size 0 gives lastIndex -1 and stops at once.
                int lastIndex = mCollection._GetSize() - 1;
                int curIndex = mCurrentIndex;
                if (curIndex < lastIndex)
                {
                    mCurrentIndex = curIndex + 1;
                    return true;
                }
                else return false;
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
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
