using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal partial class Enumerator : IEnumerator<T>
        {
            #region IEnumerator<T> Members
            public T Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }
            #endregion

            #region IEnumerator Members
            public Object Current2
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }

            Object IEnumerator.Current
            {
                get
                {
                    return Current2;
                }
            }
            #endregion

            public Enumerator(AbstractEnumerator<T> myArr)
            {
                this.mCollection = myArr;
                // -1 sits before the first item, so the first MoveNext lands on index 0.
                mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                // Size is read again on every step, so the walk follows the collection's current
                // length. With size 3, s is 2 and stepping stops after index 2; an empty
                // collection gives s = -1, so the first call returns false.
                int s = mCollection._GetSize() - 1;
                int e = this.mCurrentIndex;

                if (e < s)
                {
                    this.mCurrentIndex = e + 1;
                    return true;
                }

                return false;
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
