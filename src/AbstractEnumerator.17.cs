using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {

        internal partial class Enumerator : IEnumerator<T>
        {
            public T Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }

            public object Current2
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }

            object IEnumerator.Current
            {
                get { return Current2; }
            }

            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // -1 sits before the first item; the first MoveNext moves it to 0.
                mCurrentIndex = -1;
            }

            #region IEnumerator Members

            public virtual bool MoveNext()
            {
                int idx = mCurrentIndex;
                // Size is read on every call, so items added or removed during a walk move the
                // end. When empty, -1 < -1 fails and the first call returns false.
                if (idx < mCollection._GetSize() - 1)
                {
                    mCurrentIndex = idx + 1;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public virtual void Reset()
            {
                // Back to -1, so the next MoveNext yields item 0 again.
                mCurrentIndex = -1;
            }

            #endregion

            protected virtual void Dispose(bool disposing)
            {
            }
            #region IDisposable Members

            public void Dispose()
            {
                // Call Dispose(True) here.
                Dispose(true);
                // Call GC.SuppressFinalize() so our finalizers are not 
                // called when we go away.
                GC.SuppressFinalize(this);
            }

            #endregion
        }
    }
}
