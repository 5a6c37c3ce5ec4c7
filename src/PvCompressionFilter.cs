/*
 * Gives a compression filter the standard dispose pattern, so its native resources are released
 * either by an explicit Dispose or by the finalizer.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvCompressionFilter : IPvFilter, IDisposable
    {
        #region Constructor

        #endregion

        #region Destructors

        unsafe ~PvCompressionFilter()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool aDisposing)
        {
            // Both branches call FreeResources, so explicit disposal and finalization release the
            // same resources.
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


        #region Member access methods

        private PvCompressionFilter_ThisPtr mThis;

        #endregion
    }
}
