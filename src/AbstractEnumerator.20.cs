using System;
using System.Collections.Generic;
using SellaVo;
using System.Runtime.InteropServices;

namespace SellaVo
{
    /// <summary>
    /// Class AbstractEnumerator.
    /// Implements the <see cref="System.Collections.Generic.IEnumerable{T}" />
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
    public abstract partial class AbstractEnumerator<T> : System.Collections.Generic.IEnumerable<T> {

        /// <summary>
        /// Class Enumerator.
        /// Implements the <see cref="System.Collections.Generic.IEnumerator{T}" />
        /// </summary>
        /// <seealso cref="System.Collections.Generic.IEnumerator{T}" />
        internal partial class Enumerator : System.Collections.Generic.IEnumerator<T> {

            /// <summary>
            /// Get the current element.
            /// </summary>
            /// <value>The current element in the collection.</value>
            /// <remarks>When the enumerator is at the end of the collection or before the first item of the collection, the behavior of this method is undefined.</remarks>
            public T Current {
                get {
                    // Each read fetches the item again from the collection by position; nothing is
                    // cached here. Reading before the first MoveNext passes -1.
                    return mCollection._GetItem(mCurrentIndex);
                }
            }
            
            /// <summary>
            /// Get the current element.
            /// </summary>
            /// <value>The current element in the collection.</value>
            /// <remarks>When the enumerator is at the end of the collection or before the first item of the collection, the behavior of this method is undefined.</remarks>
            object System.Collections.IEnumerator.Current {
                get {
                    return (object)mCollection._GetItem(mCurrentIndex);
                }
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator" /> class.
            /// </summary>
            /// <param name="myArr">My arr.</param>
            public Enumerator(AbstractEnumerator<T> myArr) {
                mCollection = myArr;
                // -1 marks the position before the first item, so the first MoveNext lands on
                // index 0.
                mCurrentIndex = -1;
            }
            
            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>
            /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
            /// </returns>
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public virtual bool MoveNext() {
                var execOPCounter= mCurrentIndex;
                // The size is read again on every call, so a collection that changes size during
                // enumeration changes where it stops. With size 0 the test is -1 < -1, so the
                // first call returns false. With size 3 the index goes 0, 1, 2, and then 2 < 2
                // stops it.
                if (execOPCounter < mCollection._GetSize() - 1) {
                    // The index only moves on success. After the end it stays on the last item.
                    mCurrentIndex= execOPCounter + 1;
                    return true;
                }
                
                return false;
            }
            
            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public virtual void Reset() {
                // Same start value as the constructor, so enumeration after Reset begins again at
                // index 0.
                mCurrentIndex = -1;
            }
            
            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose() {
                Dispose(true);
                System.GC.SuppressFinalize((object)this);
            }
            
            /// <summary>
            /// Dispose the enumerator (protected implementation).
            /// </summary>
            /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
            protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            }
        }
    }
}
