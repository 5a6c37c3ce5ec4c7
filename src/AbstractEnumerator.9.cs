namespace SellaVo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal partial class Enumerator : IEnumerator<T>
        {
            public T Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }

            public object Current2
            {
                get
                {
                    return (object)mCollection._GetItem(mCurrentIndex);
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current2;
                }
            }

            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // -1 places the walk before the first item, so the first MoveNext lands on index
                // 0.
                mCurrentIndex = -1;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                int num;
                // Size is read on every call, so the collection can grow or shrink between steps.
                // With size 0 the limit is -1, and the walk ends at once.
                int count = mCollection._GetSize() - 1;
                num = mCurrentIndex;
                if (num < count)
                {
                    mCurrentIndex = num + 1;
                    return true;
                }

                // The index stays on the last item, so repeated calls keep returning false.
                return false;
            }

            public virtual void Reset()
            {
                mCurrentIndex = -1;
            }

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize((object)this);
            }
        }
    }
}
