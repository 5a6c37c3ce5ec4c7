/*
 * Offers static queries over the supported tap geometries, which are read from the native side by
 * index, and releases its own native filter pointer on dispose or finalization.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvTapFilter : IPvFilter, IDisposable
    {
        unsafe private global::PvTapFilter* mThis;

        ~PvTapFilter()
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

        public static uint GetSupportedGeometryCount()
        {
            return NativeMethods.PvTapFilter_GetSupportedGeometryCount();
        }

        public static PvTapGeometry GetSupportedGeometryValue(uint aIndex)
        {
            // The native value is cast straight to PvTapGeometry, so the two enums must share
            // numeric values.
            return (PvTapGeometry) NativeMethods.PvTapFilter_GetSupportedGeometryValue(aIndex);
        }

        public static unsafe string GetSupportedGeometryName(uint aIndex)
        {
            // The native name is converted to a UTF-16 character pointer and copied, up to its
            // terminating null, into a managed string.
            return new string(NativeMethods.PvString_ToUnicode(NativeMethods.PvTapFilter_GetSupportedGeometryName(aIndex)));
        }

        public static unsafe PvPixelType GetOutputPixelTypeFor([In] PvBuffer aBuffer)
        {
            // Reads the buffer's native pointer, so aBuffer must not be null.
            return (PvPixelType) NativeMethods.PvTapFilter_GetOutputPixelTypeFor(aBuffer.GetThis());
        }

        public static uint GetTapCountFor([In] PvTapGeometry aValue)
        {
            // The managed geometry is cast by value to the native enum before its tap count is
            // looked up.
            return NativeMethods.PvTapFilter_GetTapCountFor((PvTapGeometryEnum) aValue);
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
