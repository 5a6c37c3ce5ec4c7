/*
 * Owns a native stream info pointer and frees it once, whether Dispose is called or the finalizer
 * runs.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public class PvStreamInfo : IDisposable
    {
        unsafe private global::PvStreamInfo* mThis;

        ~PvStreamInfo()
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

        unsafe internal void FreeResources()
        {
            global::PvStreamInfo* instance = this.mThis;
            if (instance != null)
            {
                // Destructs before deleting the 8-byte block, then nulls mThis, so repeated calls
                // find nothing to free.
                NativeMethods.PvStreamInfo_Destruct(instance);
                NativeMethods.OperatorDelete(instance, 8ul);
                this.mThis = null;
            }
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
            // Suppressing finalization after the explicit release stops the finalizer from running
            // Dispose(false) later.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
