using System;

namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : global::System.Collections.Generic.IEnumerable<T>
	{
		internal partial class Enumerator : global::System.Collections.Generic.IEnumerator<T>
		{
			public virtual T Current
			{
				get
				{
					return this.mCollection._GetItem(this.mCurrentIndex);
				}
			}

			public virtual object Current2
			{
				get
				{
					return this.mCollection._GetItem(this.mCurrentIndex);
				}
			}

			object global::System.Collections.IEnumerator.Current
			{
				get
				{
					return this.Current2;
				}
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				this.mCollection = myArr;
				// -1 sits before the first item, so MoveNext must run before Current.
				this.mCurrentIndex = -1;
			}

			public virtual bool MoveNext()
			{
				// Size is read on every call, so an empty collection gives lastIndex -1 and fails
				// at once; at the end the index stays on the last item.
				int lastIndex = this.mCollection._GetSize() - 1;
				int index = this.mCurrentIndex;
				bool result;
				if (index < lastIndex)
				{
					this.mCurrentIndex = index + 1;
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}

			public virtual void Reset()
			{
				this.mCurrentIndex = -1;
			}

			protected virtual void Dispose(bool disposing)
			{
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
