using System;
using System.Collections.Generic;
using System.Collections;

namespace SellaVo
{
    /// <summary>
    /// Design Pattern for writing Collections.
    /// This Abstract class allows its implementations to be enumerated like classic arrays.
    /// <example> For example a simple Implementation of <c>AbstractEnumerator&lt;T&gt;</c> is:
    /// <code>
    /// public class MyList : AbstractEnumerator&lt;string&gt; {
    ///    private List&lt;string&gt; mArr;
    /// 
    /// 
    ///    public MyList() {
    ///      mArr = new List&lt;string&gt;();
    ///    }
    /// 
    ///    protected override int _GetSize() {
    ///      return mArr.Count;
    ///    }
    ///
    ///    protected override string _GetItem(int index) {
    ///      return mArr[index];
    ///    }
    /// }
    /// </code></example>
    /// </summary>
    /// <typeparam name="T">
    /// The element type of the Collection.
    /// </typeparam>
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        /// <summary>
        /// Represents the Enumerator over the implementing class.
        /// </summary>
        internal partial class Enumerator : IEnumerator<T>
        {
            /// <summary>
            /// Creates a new Enumerator instance for the given Collection.
            /// </summary>
            /// <param name="myArr">
            /// The Collection which is to be enumerated.
            /// </param>
            public Enumerator(AbstractEnumerator<T> myArr)
            {
                mCollection = myArr;
                // -1 marks the spot before the first item, so the first MoveNext lands on index 0.
                mCurrentIndex = -1;
            }

            #region IEnumerator Member
            /// <summary>
            /// Gets the current <c>T</c> object the Enumerator is positioned on.
            /// </summary>
            public T Current
            {
                get
                {
                    // The item is fetched fresh on each read, not cached. It is only meaningful
                    // after MoveNext has returned true.
                    return mCollection._GetItem(mCurrentIndex);
                }
            }

            /// <summary>
            /// Gets the current <c>T</c> object the Enumerator is positioned on.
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
                    // The non-generic path goes through Current2, so value-type items are boxed
                    // here.
                    return Current2;
                }
            }
            #endregion IEnumerator
            #region IEnumerator Member
            /// <summary>
            /// Advances the Enumerator to the next element in the Collection.
            /// </summary>
            /// <returns>
            /// <c>true</c> if the Enumerator was succsessfully advanced to the next element;
            /// <c>false</c> if the Enumerator has passed the end of the Collection.
            /// </returns>
            public virtual Boolean MoveNext()
            {
                int index0 = mCurrentIndex;
                // Size is read on every call, so items added or removed during a walk change where
                // it stops. With an empty collection -1 < -1 fails, so the first call returns
                // false. At the last index the index is not advanced, so Current still yields the
                // last item after false is returned.
                if (index0 < mCollection._GetSize() - 1)
                {
                    mCurrentIndex = index0 + 1;
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Sets the Enumerator to its initial position, which is before the First element in the Collection.
            /// </summary>
            public virtual void Reset()
            {
                // Going back to -1 makes the next MoveNext start again at index 0.
                mCurrentIndex = -1;
            }
            #endregion // IEnumerator

            /// <summary>
            /// The virtual Dispose(bool) Method of the dispose pattern.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
            }

            /// <summary>
            /// Calls <c>Dispose(true)</c> and <c>GC.SuppressFinalize(this)</c>.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        } //class Enumerator
    }
}
