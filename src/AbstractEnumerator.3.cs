using System;
using System.Collections.Generic;
using System.Collections;

namespace SellaVo {
  public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
  {
    internal partial class Enumerator : IEnumerator<T>
    {
      public virtual T Current
      {
        get
        {
          return mCollection._GetItem(mCurrentIndex);
        }
      }
      public virtual object Current2
      {
        get
        {
          return mCollection._GetItem(mCurrentIndex);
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
        // -1 sits before the first item, so the first MoveNext lands on 0.
        mCurrentIndex = -1;
      }
      public virtual bool MoveNext()
      {
        int lastIndex, index;
        // Size is read on every call, so a collection that grows or shrinks mid-walk changes where
        // it stops; an empty collection gives -1 and returns false at once.
        lastIndex = mCollection._GetSize() - 1;
        index = mCurrentIndex;
        if (index < lastIndex)
        {
          mCurrentIndex = index + 1;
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
