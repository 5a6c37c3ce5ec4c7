using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;

namespace vc.cppcli.attributes.r
{
	[AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
	class CppInlineNamespaceAttribute : System.Attribute
	{
		public CppInlineNamespaceAttribute(string A_0) { }
	}
}

namespace SellaVo
{
	public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T>
	{
		internal partial class Enumerator : System.Collections.Generic.IEnumerator<T>
		{
			public T Current
			{
				// Reads the item at the current index on every access; before MoveNext or after it
				// returns false, the index is out of range.
				get { return mCollection._GetItem(mCurrentIndex); }
			}
			public Object Current2
			{
				get { return mCollection._GetItem(mCurrentIndex); }
			}
			Object System.Collections.IEnumerator.Current
			{
				get { return Current2; }
			}
			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// -1 places the enumerator before the first item, so the first MoveNext lands on
				// index 0.
				mCurrentIndex = -1;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				// Size minus one is the last valid index; with an empty collection it is -1, so
				// the first call returns false and the index stays -1.
				int size = mCollection._GetSize() - 1;
				int temp = mCurrentIndex;
				if (temp < size)
				{
					mCurrentIndex = ++temp;
					return true;
				}
				return false;
			}

			public virtual void Reset()
			{
				mCurrentIndex = -1;
			}

			/// <remarks>
			/// IEnumerator derives from IDisposable.
			/// </remarks>
			void Cleanup()
			{
			}
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
			}
			public void Dispose()
			{
				Dispose(true);
				// Dispose releases nothing, so finalization is suppressed.
				System.GC.SuppressFinalize(this);
			}
		};
	};
};
