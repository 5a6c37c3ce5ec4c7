/*
 * Adds to the shared device class a Connect overload that fixes the device type to GEV, and frees
 * this type's resources before base disposal.
 */
namespace SellaVo
{
    public unsafe partial class PvDeviceGEV : PvDevice
    {
        public void Connect(string aInfo)
        {
            Connect(PvDeviceType.DeviceGEV, aInfo);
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
                // The finally block makes base disposal run even when FreeResources throws.
                base.Dispose(aDisposing);
            }
        }

        #endregion

    }
}
