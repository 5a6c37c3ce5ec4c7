namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
	{
		internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
		{
			public Enumerator(SellaVo.AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item, so MoveNext must precede Current.
				mCurrentIndex = - 1;
			}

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

			public bool MoveNext()
			{
				int index = mCurrentIndex;
				// Size is reread each call; when empty, -1 < -1 fails and the first call returns
				// false.
				if (index < mCollection._GetSize() - 1)
				{
					mCurrentIndex = index + 1;
					return true;
				}

				return false;
			}

			public void Reset()
			{
				mCurrentIndex = - 1;
			}

			protected virtual void Dispose(bool disposing)
			{
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}
		}
	}
}
