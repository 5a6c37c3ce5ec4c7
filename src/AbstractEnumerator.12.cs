using Cts = System.Runtime.InteropServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : global::System.Collections.Generic.IEnumerable<T>
	{
		internal partial class Enumerator : global::System.Collections.Generic.IEnumerator<T>
		{
			public T Current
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
					return (object)mCollection._GetItem(mCurrentIndex);
				}
			}

			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// -1 sits before the first item, so the first MoveNext lands on index 0.
				mCurrentIndex = -1;
			}

			[return:Cts.MarshalAs(Cts.UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				int index;
				// Size is re-read on every call; when empty, lastIndex is -1, so the first call
				// returns false.
				int lastIndex = mCollection._GetSize() - 1;
				index = mCurrentIndex;
				if (index < lastIndex)
				{
					++index;
					mCurrentIndex = index;
					return true;
				}
				return false;
			}
			public virtual void Reset()
			{
				mCurrentIndex = -1;
			}

			protected virtual void Dispose([Cts.MarshalAs(Cts.UnmanagedType.U1)] bool disposing)
			{
			}
			public void Dispose()
			{
				Dispose(true);
				global::System.GC.SuppressFinalize((object)this);
			}
		}
	}
}
