using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
	/// <summary>
	/// Provides a foreach-enumerable interface to a collection.
	/// </summary>
	public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
	{
		/// <summary>
		/// An IEnumerator for an abstract enumerable collection
		/// </summary>
		internal partial class Enumerator : IEnumerator<T>
		{
			/// <summary>
			/// Builds an IEnumerator given the enumerable collection as defined by
			/// the interfaces defined above.
			/// </summary>
			/// <param name="myArr">AbstractEnumerator object this enumerator will iterate over</param>
			public Enumerator(AbstractEnumerator<T> myArr)
			{
				mCollection = myArr;
				// Starts before the first item so the first MoveNext lands on index 0.
				mCurrentIndex = -1;
			}

			/// <summary>
			/// Advances to the next object in the enumerable collection (if there is one)
			/// </summary>
			/// <returns>True if there are more array elements.</returns>
			public virtual bool MoveNext()
			{
				int i = mCurrentIndex;
				// Size is read again on every call, so a collection that grows or shrinks mid-walk
				// changes where the walk ends. With size 3 the walk visits 0, 1 and 2, then
				// returns false; with size 0 it returns false at once. Past the end the index
				// stays on the last item.
				if (i < mCollection._GetSize() - 1)
				{
					mCurrentIndex = i + 1;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Resets the enumerator to the first element in the enumerable collection.
			/// </summary>
			public virtual void Reset()
			{
				mCurrentIndex = -1;
			}

			/// <summary>
			/// Gets the current element in the enumerable collection.
			/// </summary>
			public T Current
			{
				get
				{
					// Before the first MoveNext or after Reset, this passes -1 to _GetItem.
					return mCollection._GetItem(mCurrentIndex);
				}
			}

			/// <summary>
			/// Gets the current element in the enumerable collection.
			/// </summary>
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

			#region IDisposable Implementation
			/// <summary>
			/// Releases the enumerator.
			/// </summary>
			protected virtual void Dispose(bool A_0)
			{
			}

			/// <summary>
			/// Releases the enumerator.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}
			#endregion

		} //end Enumerator class
	} //end AbstractEnumerator class
} //end namespace
