using System;
using System.Collections;
using System.Collections.Generic;

using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;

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
					return this.mCollection._GetItem(this.mCurrentIndex);
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return this.mCollection._GetItem(this.mCurrentIndex);
				}
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// -1 means before the first item; the first MoveNext moves to 0.
				mCurrentIndex = -1;
			}

			public virtual bool MoveNext()
			{
				// Size is re-read on every call, so the walk follows a collection that grows or
				// shrinks. With size 0, lastIndex is -1 and this returns false at once.
				int lastIndex = mCollection._GetSize() - 1;
				int index = mCurrentIndex;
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
