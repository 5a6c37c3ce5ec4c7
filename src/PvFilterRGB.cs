using System;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvFilterRGB.
    /// </summary>
    public partial class PvFilterRGB : IDisposable
    {
        private unsafe global::PvFilterRGB* mThis;

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
            // Cleanup runs only from Dispose; a finalizer call does nothing here, so native memory
            // is freed only if Dispose is called.
            if (cDisposing)
            {
                Cleanup();
            }
        }
        
        /// <summary>
        /// Returns the underlying pointer to the unmanaged PvFilterRGB
        /// </summary>
        /// <returns>The underlying pointer to the unmanaged PvFilterRGB</returns>
        unsafe internal global::PvFilterRGB* GetThis()
        {
              return mThis;
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Prevents the finalizer from running again after the explicit cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
