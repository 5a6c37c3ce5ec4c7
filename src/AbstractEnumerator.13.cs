using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace SellaVo
{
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

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return mCollection._GetItem(mCurrentIndex);
                }
            }

            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // Starts one before the first item, so reading Current before MoveNext passes -1
                // to _GetItem.
                mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                // Size is re-read on every call, so the walk follows a collection that grows or
                // shrinks mid-loop. When empty, s is -1, the start index -1 is not below it, and
                // this returns false at once.
                int s = mCollection._GetSize() - 1;

                int c = mCurrentIndex;

                if (c < s)
                {
                    mCurrentIndex = c + 1;
                    return true;
                }

                return false;
            }

            public virtual void Reset()
            {
                mCurrentIndex = -1;
            }

            void bfg()
            {
            }

            protected virtual void Dispose(bool disposeManagedResources)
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
