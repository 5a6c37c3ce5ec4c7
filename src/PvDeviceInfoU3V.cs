/*
 * Two device information subclasses, the second deriving from the first, each taking a native
 * handle through its base constructor and deferring disposal to its base.
 */
namespace SellaVo
{
    public unsafe class PvDeviceInfoUSB : PvDeviceInfo
    {
        #region Constructor

        internal PvDeviceInfoUSB(PvDeviceInfo_ThisPtr aThis) : base(aThis)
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

    /// <summary>
    /// Deriving from PvDeviceInfoUSB means disposal passes through both overrides before reaching
    /// PvDeviceInfo.
    /// </summary>
    public unsafe class PvDeviceInfoU3V : PvDeviceInfoUSB
    {
        #region Constructor

        internal PvDeviceInfoU3V(PvDeviceInfo_ThisPtr aThis) : base(aThis)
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
