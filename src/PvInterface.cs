/*
 * Wraps a native interface pointer and exposes the devices it lists as PvDeviceInfo wrappers, by
 * index through GetDeviceInfo and, for the base enumerator, through _GetSize and _GetItem over
 * DeviceCount and GetDeviceInfo. Disposing frees nothing; the native interface is never released
 * here.
 */
using System;

namespace SellaVo
{
    public abstract partial class PvInterface : AbstractEnumerator<PvDeviceInfo>, IDisposable
    {
        private unsafe global::PvInterface* mThis;

        public override string ToString()
        {
            return DisplayID;
        }

        internal unsafe PvInterface(global::PvInterface* aInterface)
        {
            mThis = aInterface;
        }

        public unsafe string DisplayID
        {
            get
            {
                var displayID = Marshal.PvStringToString(Module1.PvInterfaceGetDisplayID(mThis));
                GC.KeepAlive(this);
                return displayID;
            }
        }

        /// <summary>
        /// Asked of the native interface on each read.
        /// </summary>
        public unsafe uint DeviceCount
        {
            get
            {
                var count = Module1.PvInterfaceGetDeviceCount(mThis);
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// A new wrapper of the type the native information says, over the interface's own
        /// information; null past the end.
        /// </summary>
        public unsafe PvDeviceInfo GetDeviceInfo(uint aIndex)
        {
            var info = Module1.PvInterfaceGetDeviceInfo(mThis, aIndex);
            // KeepAlive comes right after the native call, so the wrapper stays reachable at least
            // until the pointer is obtained.
            GC.KeepAlive(this);
            if (info == null) return null;

            // Only GEV gets PvDeviceInfoGEV; any other type gets PvDeviceInfoU3V.
            if ((PvDeviceInfoType)Module1.PvDeviceInfoGetType(info) == PvDeviceInfoType.GEV)
                return new PvDeviceInfoGEV(new PvDeviceInfo_ThisPtr(info));

            return new PvDeviceInfoU3V(new PvDeviceInfo_ThisPtr(info));
        }

        private void dtor()
        {
        }

        internal unsafe global::PvInterface* GetThis()
        {
            return mThis;
        }

        internal unsafe void SetThis(global::PvInterface* aThis)
        {
            mThis = aThis;
        }

        internal override PvDeviceInfo _GetItem(int aIndex)
        {
            // Negative indices become large uint values; -1 becomes 4294967295.
            return GetDeviceInfo((uint)aIndex);
        }

        internal override int _GetSize()
        {
            return (int)DeviceCount;
        }


        protected virtual void Dispose(bool dispose)
        {
            // With an empty dtor, neither path frees anything.
            if (dispose)
                dtor();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
