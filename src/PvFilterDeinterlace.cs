using System;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvFilterDeinterlace.
    /// </summary>
    public partial class PvFilterDeinterlace : IDisposable
    {
        private unsafe global::PvFilterDeinterlace* mThis;

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
            if (cDisposing)
            {
                // Native cleanup happens only on the disposing path; a finalizer call leaves it
                // untouched.
                Cleanup();
            }
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Skips finalization after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
