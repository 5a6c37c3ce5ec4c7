using System.Collections;
using System.Runtime.InteropServices;
namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
	{
		internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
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
					return mCollection._GetItem(mCurrentIndex) ;
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return Current2;
				}
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item; the first MoveNext moves to index 0.
				mCurrentIndex = -1;
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				int num;
				int num2;
				// Size is re-read on every call, so a size change mid-walk moves the stop point;
				// with size 0 the limit is -1 and MoveNext returns false at once.
				num2 = mCollection._GetSize() - 1;
				num = mCurrentIndex;
				if (num < num2)
				{
					mCurrentIndex = num + 1;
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
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}
		}
	}
}
