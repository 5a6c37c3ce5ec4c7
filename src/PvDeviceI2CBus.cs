/*
 * Wraps a native I2C bus object created in the constructor, with the standard dispose pattern
 * releasing it through FreeResources from either Dispose or the finalizer.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvDeviceI2CBus : IDisposable
    {
        #region Constructor

        public PvDeviceI2CBus()
        {
            mThis = new PvDeviceI2CBus_ThisPtr();
            try
            {
                // The native bus is created only after the handle wrapper exists to hold it.
                mThis.ptr = Utilities.SellaVo_PvDeviceI2CBus_new();
            }
            catch
            {
                // If native construction throws, the delete call runs on the stored pointer before
                // the exception is rethrown.
                Utilities.SellaVo_PvDeviceI2CBus_delete(mThis.ptr);
                throw;
            }
            finally
            {
                // KeepAlive keeps this instance reachable until the native call returns, so
                // finalization cannot overlap construction.
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region Destructors

        unsafe ~PvDeviceI2CBus()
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
            GC.SuppressFinalize(this);
        }

        #endregion


        #region Member access methods

        private PvDeviceI2CBus_ThisPtr mThis;
        private PvDeviceAdapter_ThisPtr mAdapter;

        #endregion
    }
}
