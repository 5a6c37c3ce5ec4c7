namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvBufferConverter : IDisposable
    {
        private bool mAllocated;
        unsafe private global::PvBufferConverter* mThis;

        unsafe internal PvBufferConverter(global::PvBufferConverter* aThis)
        {
            // The pointer is borrowed and not allocated here, so mAllocated starts as false.
            this.mAllocated = false;
            this.mThis = aThis;
        }

        ~PvBufferConverter()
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

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsConversionSupported(PvPixelType aSource, PvPixelType aDestination)
        {
            // Static check against the native converter; no instance is needed.
            return NativeMethods.PvBufferConverter_IsConversionSupported((global::PvPixelType) aSource, (global::PvPixelType) aDestination);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                // The finalizer path and the dispose path each go to their own hook.
                this.OnFinalize();
            }
            else
            {
                this.OnDispose();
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
