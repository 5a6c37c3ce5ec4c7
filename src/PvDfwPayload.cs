/*
 * Gives a payload wrapper the standard dispose pattern, so its native handle is released through
 * FreeResources by Dispose or by the finalizer.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvDfwPayload : IDisposable
    {
        #region Destructors

        unsafe ~PvDfwPayload()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool aDisposing)
        {
            FreeResources();
        }

        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has freed the resources, the finalizer is suppressed so they are not
            // freed twice.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Member access methods

        private PvDfwPayload_ThisPtr mThis;

        #endregion
    }
}
