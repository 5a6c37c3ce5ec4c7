/*
 * Wraps a native buffer converter that is either allocated by this object or borrowed from another
 * native object, and frees it on dispose or finalization only when it was allocated here. Convert
 * and the static support check hand managed wrappers' native pointers and enum values straight to
 * native calls.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvBufferConverter : IDisposable
    {
        /// <summary>
        /// True only when the public constructor allocated mThis; the internal constructor leaves
        /// it false, so a borrowed pointer is never destroyed here.
        /// </summary>
        private bool mAllocated;
        unsafe private global::PvBufferConverter* mThis;

        unsafe internal PvBufferConverter(global::PvBufferConverter* aThis)
        {
            this.mAllocated = false;
            this.mThis = aThis;
        }

        /// <summary>
        /// Allocates a native converter of its own, which FreeResources frees again.
        /// </summary>
        unsafe public PvBufferConverter()
        {
            this.mAllocated = true;
            this.mThis = Module1.PvBufferConverterConstruct((global::PvBufferConverter*)Module1.@new(8ul));
            GC.KeepAlive(this);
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

        unsafe internal void FreeResources()
        {
            if (this.mAllocated && this.mThis != null)
            {
                Module1.DestroyBufferConverter(this.mThis);
                // Deleting with the same 8-byte size used at allocation and then nulling mThis
                // makes repeated calls do nothing.
                Module1.delete(this.mThis, 8ul);
                this.mThis = null;
            }
        }

        /// <summary>
        /// Converts the source's image into the destination's pixel type. The destination must
        /// already hold an image of the same size; otherwise nothing is written and the result
        /// says why.
        /// </summary>
        unsafe public PvResult Convert(PvBuffer aSource, PvBuffer aDestination)
        {
            global::PvResult result;
            // The native call fills the stack-held result, and its return value is wrapped in a
            // managed PvResult.
            PvResult ret = new PvResult(Module1.PvBufferConverterConvert(this.mThis, &result, aSource.GetThis(), aDestination.GetThis()));
            // Keeps the wrapper reachable until the native call returns, so the finalizer cannot
            // free mThis while Convert is still using it.
            GC.KeepAlive(this);
            return ret;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsConversionSupported(PvPixelType aSource, PvPixelType aDestination)
        {
            return Module1.PvBufferConverter_IsConversionSupported((global::PvPixelType) aSource, (global::PvPixelType) aDestination);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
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
