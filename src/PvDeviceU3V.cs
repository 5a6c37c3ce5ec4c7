/*
 * Adds to the shared device class a Connect overload that fixes the device type to U3V, and frees
 * this type's resources before base disposal.
 */
namespace SellaVo
{
    public unsafe partial class PvDeviceU3V : PvDevice
    {
        public void Connect(string aInfo)
        {
            Connect(PvDeviceType.DeviceU3V, aInfo);
        }

        #region Destructors

        protected override void Dispose(bool aDisposing)
        {
            try
            {
                FreeResources();
            }
            finally
            {
                // Running base disposal in finally means it still happens if FreeResources throws.
                base.Dispose(aDisposing);
            }
        }

        #endregion

    }
}
