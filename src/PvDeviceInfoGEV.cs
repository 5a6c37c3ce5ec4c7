namespace SellaVo
{
    public unsafe class PvDeviceInfoGEV : PvDeviceInfo
    {
        #region Constructor

        /// <summary>
        /// The constructor is internal, so only this assembly can wrap a native handle this way.
        /// </summary>
        internal PvDeviceInfoGEV(PvDeviceInfo_ThisPtr aThis) : base(aThis)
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
