using System;
using System.Runtime.InteropServices;

namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
	{
		internal class Enumerator : System.Collections.Generic.IEnumerator<T>
		{
			int mCurrentIndex;

			AbstractEnumerator<T> mCollection;

			public T Current
			{
				get { return mCollection._GetItem(mCurrentIndex); }
			}

			object System.Collections.IEnumerator.Current
			{
				get { return (object)mCollection._GetItem(mCurrentIndex); }
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item; Current must not be read until MoveNext returns
				// true.
				mCurrentIndex = -1;
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				int e;
				// The size is re-read on every call, so a collection that shrinks ends the walk
				// early; a size of zero gives -1 and no item is ever returned.
				int s = mCollection._GetSize() - 1;
				e = mCurrentIndex;
				if (e < s)
				{
					mCurrentIndex = e + 1;
					return true;
				}
				return false;
			}

			public virtual void Reset()
			{
				mCurrentIndex = -1;
			}

			void Destruct()
			{
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
			{
			}

			/// <summary>
			/// Nothing is released, since the enumerator holds only an index and a reference.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
