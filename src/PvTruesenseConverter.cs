/*
 * Exposes read-only tuning values of a native converter through getters that each call a native
 * accessor on mThis, plus a static check of which pixel type pairs can be converted. The native
 * pointer is released through FreeResources on dispose or finalization.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvTruesenseConverter : IDisposable
    {
        unsafe private global::PvTruesenseConverter* mThis;

        ~PvTruesenseConverter()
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
            // Both managed pixel types are cast by value to the native enum, so no instance or
            // native pointer is needed.
            return NativeMethods.PvTruesenseConverter_IsConversionSupported((global::PvPixelType) aSource, (global::PvPixelType) aDestination);
        }

        public unsafe uint Darkfloor
        {
            get
            {
                // Darkfloor is the only unsigned integer value here; the remaining properties are
                // floats.
                uint value = NativeMethods.PvTruesenseConverter_GetDarkfloor(this.mThis);
                // KeepAlive after the native read stops the collector from finalizing this
                // wrapper, and so freeing mThis, while the accessor is still running; every getter
                // below repeats this pattern.
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float RedGain
        {
            get
            {
                // The red, green and blue gains each have their own native call, so reading all
                // three makes three calls.
                float value = NativeMethods.PvTruesenseConverter_GetRedGain(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float GreenGain
        {
            get
            {
                float value = NativeMethods.PvTruesenseConverter_GetGreenGain(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float BlueGain
        {
            get
            {
                float value = NativeMethods.PvTruesenseConverter_GetBlueGain(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float PanGain
        {
            get
            {
                // Pan gain and global gain come from their own accessors, separate from the
                // per-colour gains above.
                float value = NativeMethods.PvTruesenseConverter_GetPanGain(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float GlobalGain
        {
            get
            {
                float value = NativeMethods.PvTruesenseConverter_GetGlobalGain(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float SharpenParam
        {
            get
            {
                // SharpenParam and MaxSharpen are read by separate native calls, and nothing here
                // ties one to the other.
                float value = NativeMethods.PvTruesenseConverter_GetSharpenParam(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float MaxSharpen
        {
            get
            {
                float value = NativeMethods.PvTruesenseConverter_GetMaxSharpen(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float HighLumaNoise
        {
            get
            {
                // The high and low luma noise values likewise come from two separate accessors,
                // with no check on their order.
                float value = NativeMethods.PvTruesenseConverter_GetHighLumaNoise(this.mThis);
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe float LowLumaNoise
        {
            get
            {
                float value = NativeMethods.PvTruesenseConverter_GetLowLumaNoise(this.mThis);
                GC.KeepAlive(this);
                return value;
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
            // Without this, the finalizer would later call Dispose(false) and run FreeResources a
            // second time.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
