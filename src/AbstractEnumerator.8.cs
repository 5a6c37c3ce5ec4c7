using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace SellaVo
{
    // start of class 'AbstractEnumerator'
    public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
    {
        // start of class 'Enumerator'
        internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
        {
            public T Current
            {
                get
                {
                    // The index is passed to _GetItem without a range check here.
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

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current2;
                }
            }

            public Enumerator(AbstractEnumerator<T> myArr)
            {
                this.mCollection = myArr;
                // -1 sits before the first item; the first MoveNext moves it to 0.
                this.mCurrentIndex = -1;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                int mCurrentIndex;
                // The size is reread on every call, so the bound follows the collection as it is
                // now. An empty collection gives a bound of -1, so the first call returns false.
                int collectionSize = mCollection._GetSize() - 1;
                mCurrentIndex = this.mCurrentIndex;
                if (mCurrentIndex < collectionSize)
                {
                    this.mCurrentIndex = mCurrentIndex + 1;
                    return true;
                }
                // Past the last item the index stays at size - 1, so further calls keep returning
                // false.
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
                GC.SuppressFinalize(this);
            }
        }
    }
}
