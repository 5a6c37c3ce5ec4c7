using System;
using System.Collections.Generic;

namespace SellaVo
{
  public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
  {
    internal partial class Enumerator : IEnumerator<T>
    {
      public virtual bool MoveNext()
      {
        // Starts at -1, so the first MoveNext moves to index 0.
        int nextIndex = this.mCurrentIndex + 1;
        // The size is read again on every step, so a collection that shrinks ends the enumeration
        // early.
        int length = this.mCollection._GetSize();
        if (nextIndex < length)
        {
          this.mCurrentIndex = nextIndex;
          return true;
        }
        // Once the end is reached, the index stays at the last valid item.
        return false;
      }

      T IEnumerator<T>.Current
      {
        get
        {
          // Only valid after MoveNext has returned true; at index -1 the item lookup receives -1.
          return this.mCollection._GetItem(this.mCurrentIndex);
        }
      }

      object System.Collections.IEnumerator.Current
      {
        get
        {
          return this.mCollection._GetItem(this.mCurrentIndex);
        }
      }
      public virtual void Reset()
      {
        // Returns to the position before the first item, so the next MoveNext yields index 0.
        mCurrentIndex = -1;
      }
      

      public Enumerator(AbstractEnumerator<T> myArr)
      {
        mCollection = myArr;
        mCurrentIndex = -1;
      }
      

      /// <summary>
      /// Cleans up unmanaged code
      /// </summary>
      /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
      protected virtual void Dispose(bool cDisposing)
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
