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
                // -1 sits before the first item, so the first MoveNext lands on 0.
                mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                int newIndex;
                // Size is reread on every call, so items added or removed mid-walk move the
                // stopping point. An empty collection gives -1, so false is returned at once.
                int maxIndex = mCollection._GetSize() - 1;

                newIndex = mCurrentIndex;

                if (newIndex < maxIndex)
                {
                    mCurrentIndex = newIndex + 1;
                    return true;
                }

                return false;
            }

            public virtual void Reset()
            {
                mCurrentIndex = -1;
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
