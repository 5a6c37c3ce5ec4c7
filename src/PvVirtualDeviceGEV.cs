/*
 * Owns a native virtual device object through a raw pointer: FreeResources destroys and deletes
 * it, GetThis exposes the pointer to other wrappers, and both Dispose overloads funnel into
 * FreeResources.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace SellaVo
{
    public class PvVirtualDeviceGEV : IDisposable
    {
        private unsafe global::PvVirtualDeviceGEV* mThis;

        unsafe internal void FreeResources()
        {
            // The pointer is read into a local, destroyed natively, then its memory released;
            // clearing mThis afterwards makes a repeated call find null and do nothing.
            global::PvVirtualDeviceGEV* _objectToDelete = mThis;
            if (_objectToDelete != null)
            {
                NativeMethods.PvVirtualDeviceGEV_Destroy(_objectToDelete);
                NativeMethods.delete((void*)_objectToDelete, 8ul);
                mThis = null;
            }
        }

        unsafe internal global::PvVirtualDeviceGEV* GetThis()
        {
            // Returns null once FreeResources has run.
            return mThis;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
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
            GC.KeepAlive(this);
        }
    }
}
