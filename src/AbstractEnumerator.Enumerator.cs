using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T>
	{
		// Nested Types
		internal partial class Enumerator : IEnumerator<T>
		{
			private void Destroy()
			{
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				int num2;
				// Size is re-read on every step, so a collection that shrinks mid-walk ends early;
				// an empty collection gives -1 here and MoveNext returns false at once.
				int num = mCollection._GetSize() - 1;
				num2 = mCurrentIndex;
				if (num2 < num)
				{
					mCurrentIndex = num2 + 1;
					return true;
				}
				return false;
			}

			public virtual void Reset()
			{
				mCurrentIndex = -1;
			}

			// Properties
			public virtual T Current
			{
				get
				{
					// Reads at the current index without a bounds check, so its use before
					// MoveNext or after it returns false depends on _GetItem.
					return mCollection._GetItem(mCurrentIndex);
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return mCollection._GetItem(mCurrentIndex);
				}
			}

			// Constructors
			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item, matching Reset, so the first MoveNext lands on
				// index 0.
				mCurrentIndex = -1;
			}
		}
	}
}
