/*
 * Holds a native transmitter pointer that internal code reads and replaces through GetThis and
 * SetThis, and releases it through FreeResources on dispose or finalization.
 */
namespace SellaVo
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvTransmitterGEV : IDisposable
    {
        /// <summary>
        /// Keyed by native address, with each entry holding a managed PvBuffer.
        /// </summary>
        private Dictionary<IntPtr, PvBuffer> mWrappersMap;
        unsafe private global::PvTransmitterGEV* mThis;

        ~PvTransmitterGEV()
        {
            this.Dispose(false);
        }

        private void OnDispose()
        {
            this.FreeResources();
        }

        private void OnFinalize()
        {
            this.FreeResources();
        }

        unsafe internal global::PvTransmitterGEV* GetThis()
        {
            return this.mThis;
        }

        unsafe internal void SetThis(global::PvTransmitterGEV* aThis)
        {
            // Replaces the stored pointer without destroying the previous one, so FreeResources
            // later releases the pointer set last.
            this.mThis = aThis;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.FreeResources();
            }
            else
            {
                this.FreeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
