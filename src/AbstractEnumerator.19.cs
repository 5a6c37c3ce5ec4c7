using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
  /// <summary>
  /// Provides an enumerator for implementing the enumerator design pattern 
  /// under the common language runtime. The enumerator design pattern is 
  /// used to specify how a given class can be iterated using Visual Basic 
  /// For Each or C# foreach. 
  /// </summary>
  public abstract partial class AbstractEnumerator<T>: IEnumerable<T>
  {
    internal partial class Enumerator : IEnumerator<T>
    {
      public Enumerator(AbstractEnumerator<T> myArr)
      {
        mCollection = myArr;
        // Minus one places the enumerator before the first item; MoveNext must run before Current
        // is read.
        mCurrentIndex = -1;
      }

      /// <summary>
      /// Marshals the result as a one-byte value.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      public virtual bool MoveNext()
      {
        int nextIndex = mCurrentIndex;
        // Size is read on each call, so a collection that shrinks ends the walk early. With size 3
        // the index goes 0, 1, 2; with size 0 the test is -1 < -1 and nothing is returned.
        if (nextIndex < mCollection._GetSize() - 1)
        {
          mCurrentIndex = nextIndex + 1;
          return (true);
        }
        else
        {
          return (false);
        }
      }

      public virtual void Reset()
      {
        mCurrentIndex = -1;
      }

      public T Current
      {
        get
        {
          return (mCollection._GetItem(mCurrentIndex));
        }
      }

      public object Current2
      {
        get
        {
          { return (mCollection._GetItem(mCurrentIndex)); }
        }
      }

      object IEnumerator.Current
      {
        get
        {
          return Current2;
        }
      }

      #region IDisposable Members

      protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
      }

      private void ReleaseResources()
      {
      }

      public void Dispose()
      {
        Dispose(true);
        System.GC.SuppressFinalize(this);
      }

      #endregion
    }
  }
}
