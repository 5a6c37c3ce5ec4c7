using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SellaVo;

public abstract partial class AbstractEnumerator<T> : IEnumerable<T>, IEnumerable
{
	internal partial class Enumerator : IEnumerator<T>, IEnumerator, IDisposable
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
			// Index -1 means before the first item, so MoveNext must run before Current is read.
			mCurrentIndex = -1;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool MoveNext()
		{
			// Size is reread on each call. With zero items lastIndex is -1, so the first call
			// returns false.
			int lastIndex = mCollection._GetSize() - 1;
			int currentIndex = mCurrentIndex;
			if (currentIndex < lastIndex)
			{
				mCurrentIndex = currentIndex + 1;
				return true;
			}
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
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
