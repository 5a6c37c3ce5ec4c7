/*
 * Gives the deinterlacer the standard dispose pattern, releasing its native resources through
 * FreeResources on explicit disposal or finalization.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvDeInterlacer : IDisposable
    {
        #region Constructor

        #endregion

        #region Destructors

        unsafe ~PvDeInterlacer()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool aDisposing)
        {
            // The disposing flag does not change the outcome: each branch calls FreeResources.
            if (!aDisposing)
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
        }

        #endregion


        #region Member access methods

        private PvDeInterlacer_ThisPtr mThis;

        #endregion
    }
}
