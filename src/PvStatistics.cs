using System;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvStatistics.
    /// </summary>
    public class PvStatistics : IDisposable
    {
        /// <summary>
        /// This wrapper does not allocate the pointer it holds.
        /// </summary>
        private unsafe global::PvStatistics* mThis;

        /// <summary>
        /// PvStatistics Constructor
        /// </summary>
        unsafe internal PvStatistics(global::PvStatistics* aThis) 
        {
            // The pointer comes from the caller, and Dispose does nothing with it, so the native
            // statistics object stays owned elsewhere.
            mThis = aThis;
        }
        
        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
