/*
 * Device information subclass built from an existing native handle through the base constructor,
 * with disposal passed straight to the base.
 */
namespace SellaVo
{
    public unsafe class PvDeviceInfoBraverelProtocol : PvDeviceInfo
    {
        #region Constructor

        internal PvDeviceInfoBraverelProtocol(PvDeviceInfo_ThisPtr aThis) : base(aThis)
        {
        }

        #endregion

        #region Destructors

        protected override void Dispose(bool aDisposing)
        {
            base.Dispose(aDisposing);
        }

        #endregion

    }
}
