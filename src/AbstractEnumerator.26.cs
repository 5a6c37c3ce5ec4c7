namespace SellaVo
{
   using System;           // IDisposable
   using System.Collections;
   using System.Collections.Generic;
    using System.Runtime.InteropServices;   // Marshal related classes


    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
        {
            internal partial class Enumerator: IEnumerator<T>
            {
                /// <summary>
                /// Each read fetches the item anew at the current index.
                /// </summary>
                public T Current {
                    get {
                        return mCollection._GetItem( mCurrentIndex );
                    }
                }
                
                object IEnumerator.Current {
                    get {
                        return mCollection._GetItem( mCurrentIndex );
                    }
                }
                
                public Enumerator( AbstractEnumerator<T> myArr )
                {
                    mCollection     = myArr;
                    // -1 places the walk before the first item, so the first MoveNext lands on
                    // index 0.
                    mCurrentIndex   = -1;
                }
                
                /// <summary>
                /// The result is marshalled as a one-byte boolean.
                /// </summary>
                [ return: MarshalAs( UnmanagedType.U1 ) ]
                public virtual bool MoveNext()
                {
                    int     currentIndex    = this.mCurrentIndex;
            
                    // Size is read again on every step, so a change in size during the walk is
                    // seen. With size 3, the index goes 0, 1, 2 and then stops. With size 0, -1 <
                    // -1 fails, so the first call returns false.
                    if ( currentIndex < mCollection._GetSize() - 1 )
                        {
                            mCurrentIndex = currentIndex + 1;
                            return  true;
                        }
                
                    return  false;
                }
                
                public virtual void Reset()
                {
                    mCurrentIndex   = -1;
                }
                
                protected virtual void Dispose( [ MarshalAs( UnmanagedType.U1 ) ]  bool b )
                {
                }
                
                
                
                //
                //  IDisposable
                //
                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize( this );    // Finally, mark that no further destruction is required, then return to caller
                }

                #region Private Methods
                void apr()
                {
                }
                #endregion          // Private Methods
            }
        }

}
