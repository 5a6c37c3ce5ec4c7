using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
	{
		internal partial class Enumerator : IEnumerator<T>
		{
			public T Current {
				get {
					return ((AbstractEnumerator<T>) mCollection)._GetItem(mCurrentIndex);
				}
			}

			object IEnumerator.Current {
				get {
					return ((AbstractEnumerator<T>) mCollection)._GetItem(mCurrentIndex);
				}
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item, so the first MoveNext lands on index zero; reading
				// Current before that passes -1 to _GetItem.
				mCurrentIndex = -1;
			}

			public virtual bool MoveNext()
			{
				// Stops at the last index; an empty collection returns false at once. Size is
				// reread each step.
				if (mCurrentIndex < mCollection._GetSize() - 1) {
					mCurrentIndex++;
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
				GC.SuppressFinalize((object) this);
			}
		}
	}
}
