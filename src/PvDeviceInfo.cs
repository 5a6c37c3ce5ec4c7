/*
 * Wraps a native device-information pointer handed in by its creator and reads its display ID,
 * which also serves as its string form; both dispose paths end in FreeResources.
 */
using System;

namespace SellaVo
{
    public abstract partial class PvDeviceInfo : IDisposable
    {
        private unsafe global::PvDeviceInfo* mThis;

        public override string ToString()
        {
            return DisplayID;
        }

        private void dtor()
        {
            FreeResources();
        }

        private void finalizer()
        {
            FreeResources();
        }

        internal unsafe PvDeviceInfo(PvDeviceInfo_ThisPtr aThis)
        {
            mThis = aThis.ptr;
        }

        public unsafe string DisplayID
        {
            get
            {
                // Converted from the native string on each read, so every call returns a new
                // string; KeepAlive keeps this wrapper reachable until that call returns.
                var displayID = Marshal.PvStringToString(Module1.PvDeviceInfoGetDisplayID(mThis));
                GC.KeepAlive(this);
                return displayID;
            }
        }

        /// <summary>
        /// The native information belongs to whoever listed it, so this only lets go of it.
        /// </summary>
        internal unsafe void FreeResources()
        {
            mThis = null;
        }

        /// <summary>
        /// Null once FreeResources has run.
        /// </summary>
        internal unsafe global::PvDeviceInfo* GetThis()
        {
            return mThis;
        }


        protected virtual void Dispose(bool dispose)
        {
            if (dispose)
                dtor();
            else
                finalizer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
