using System;
using System.Collections;
using System.Collections.Generic;
namespace SellaVo
{
    /// <summary>
    /// What would a list type be without iterators?
    /// In this case, Enumerator is a simple nested class
    /// with MoveNext and Current semantics that orchestrates
    /// the specific iterator needed for this collection.
    /// </summary>
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal partial class Enumerator : global::System.Collections.Generic.IEnumerator<T>
        {
            public T Current
            {
                get { return mCollection._GetItem(mCurrentIndex); }
            }

            object IEnumerator.Current
            {
                get { return (object)mCollection._GetItem(mCurrentIndex); }
            }
            public Enumerator(AbstractEnumerator<T> myArr) 
                
            {
                this.mCollection = myArr;
                // Starts one before the first item, so the first MoveNext lands on index 0.
                this.mCurrentIndex = -1;
            }
            
            public virtual bool MoveNext()
            {
                int index = this.mCurrentIndex;
                // Comparing against size minus one leaves the index on the last item once the end
                // is reached, so further calls keep returning false. An empty collection returns
                // false on the first call.
                if (index < this.mCollection._GetSize() - 1)
                {
                    this.mCurrentIndex = index + 1;
                    return true;
                }                
                return false;
            }

            public virtual void Reset()
            {
                // Returns to the same state as a new enumerator.
                this.mCurrentIndex = -1;
            }

            private void bcp() {}
            
            protected virtual void Dispose(bool disposing)
            {
            }
            public void Dispose()
            {
                this.Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }
    }
}
