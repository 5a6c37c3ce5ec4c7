using System;
using System.Collections.Generic;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvTransmitterRaw.
    /// </summary>
    public partial class PvTransmitterRaw : IDisposable
    {
        /// <summary>
        /// Maps native buffer addresses to their managed PvBuffer wrappers.
        /// </summary>
        private Dictionary<IntPtr, PvBuffer> mWrappersMap;
        private unsafe global::PvTransmitterRaw* mThis;

        /// <summary>
        /// Returns the underlying pointer to the unmanaged PvTransmitterRaw
        /// </summary>
        /// <returns>The underlying pointer to the unmanaged PvTransmitterRaw</returns>
        unsafe internal global::PvTransmitterRaw* GetThis()
        {
              return mThis;
        }

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
            if (cDisposing)
            {
                // Native resources are released only on the disposing path.
                Cleanup();
            }
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Finalization is not needed after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
