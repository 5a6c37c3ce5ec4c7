/*
 * Gives a serial port wrapper the standard dispose pattern, releasing its resources through
 * FreeResources on explicit disposal or finalization.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvDeviceSerialPort : IDisposable
    {

        #region Destructors

        ~PvDeviceSerialPort()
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
            // Suppressing finalization after an explicit release keeps the finalizer from calling
            // FreeResources again.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Member access methods

        private PvDeviceSerialPort_ThisPtr mThis;
        private PvDeviceAdapter_ThisPtr mAdapter;

        #endregion
    }
}
