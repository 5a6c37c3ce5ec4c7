namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
    {
        internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
        {
            public T Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return (object) mCollection._GetItem(mCurrentIndex);
                }
            }
            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // -1 sits before the first item; Current is meaningful only after MoveNext returns
                // true.
                mCurrentIndex = -1;
            }
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                int e = mCurrentIndex;
                // Size is read on every call, so a collection that grows or shrinks mid-walk moves
                // the end. When empty, -1 < -1 fails and the first call returns false.
                if (e < mCollection._GetSize() - 1)
                {
                    mCurrentIndex = e + 1;
                    return true;
                }
                // The index stays on the last item, so later calls keep returning false.
                return false;
            }
            public virtual void Reset()
            {
                mCurrentIndex = -1;
            }
            protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }
            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }
    }
}
