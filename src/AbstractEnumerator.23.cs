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

            public object Current2 {
                get { return mCollection._GetItem(mCurrentIndex); }
            }

            /// <summary>
            /// Non-generic callers get the item as an object through Current2.
            /// </summary>
            object IEnumerator.Current
            {
                get { return Current2; }
            }

            public Enumerator (AbstractEnumerator<T> myArr){
                mCollection = myArr;
                // -1 puts the cursor before the first item, so the first MoveNext lands on 0.
                mCurrentIndex = -1;
            }


            public virtual bool MoveNext() {
                int icIndex = mCurrentIndex;
                // The size is read on every call, so items added or removed mid-walk change where
                // it stops. An empty collection gives -1 < -1, which returns false at once.
                if (icIndex < mCollection._GetSize() - 1){
                    mCurrentIndex = icIndex + 1;
                    return true;
                }
                else {
                    return false;
                }
            }

            public virtual void Reset() {
                mCurrentIndex = -1;
            }

            void _Foo()
            {
                //no-op
            }

        protected virtual void Dispose(bool e) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
}
