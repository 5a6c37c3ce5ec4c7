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

        /// <summary>
        /// The interface does not own the pointer it is given: disposal never frees it.
        /// </summary>
        internal unsafe PvInterface(global::PvInterface* aInterface)
        {
            mThis = aInterface;
        }

        public string DisplayID => throw new NotImplementedException();

        public uint DeviceCount => throw new NotImplementedException();

        public PvDeviceInfo GetDeviceInfo(uint aIndex)
        {
            throw new NotImplementedException();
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

        /// <summary>
        /// The int index is cast to uint, so a negative index wraps to a large value.
        /// </summary>
        internal override PvDeviceInfo _GetItem(int aIndex)
        {
            return GetDeviceInfo((uint)aIndex);
        }

        /// <summary>
        /// The device count is cast to int, so a count above int.MaxValue would turn negative.
        /// </summary>
        internal override int _GetSize()
        {
            return (int)DeviceCount;
        }


        protected virtual void Dispose(bool dispose)
        {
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
