/*
 * Pairs an IP address with a subnet mask in an immutable value that can only be built inside the
 * assembly, and wraps a native interface pointer as a PvInterface subclass whose disposal is left
 * to the base class.
 */
namespace SellaVo
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public class PvIPConfiguration
    {
        private string mIPAddress;
        private string mSubnetMask;

        public string IPAddress
        {
            get
            {
                return this.mIPAddress;
            }
        }

        public string SubnetMask
        {
            get
            {
                return this.mSubnetMask;
            }
        }

        /// <summary>
        /// Both strings are stored as given, with no parsing or checks.
        /// </summary>
        internal PvIPConfiguration(string aIPAddress, string aSubnetMask)
        {
            this.mIPAddress = aIPAddress;
            this.mSubnetMask = aSubnetMask;
        }
    }

    public class PvNetworkAdapter : PvInterface
    {
        private PvIPConfiguration[] mIPConfigurations;

        unsafe internal PvNetworkAdapter(global::PvInterface* aInterface) : base(aInterface)
        {
        }

        private void OnDispose()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
            }
            else
            {
                // The empty try lets the finally guarantee that base.Dispose(true) runs, mirroring
                // the finalizer path, which goes straight to base.Dispose(false).
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
