/*
 * Gives a decompression filter the standard dispose pattern and offers a static check that asks
 * the native layer whether a buffer holds compressed data.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvDecompressionFilter : IPvFilter, IDisposable
    {
        #region Constructor

        #endregion

        #region Destructors

        unsafe ~PvDecompressionFilter()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool aDisposing)
        {
            // Explicit disposal and finalization take the same path, since each branch calls
            // FreeResources.
            if (!aDisposing)
            {
                FreeResources();
            }
            else
            {
                FreeResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Passes the buffer's native handle to the native check; calling GetThis on aIn means a
        /// null buffer throws NullReferenceException.
        /// </summary>
        public static bool IsCompressed( PvBuffer aIn)
        {
            return (Utilities.SellaVo_PvDecompressionFilter_IsCompressed(aIn.GetThis()));

        }

        #endregion


        #region Member access methods

        private PvDecompressionFilter_ThisPtr mThis;

        #endregion
    }
}
