using System;
using System.Collections.Generic;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvStreamBase.
    /// </summary>
    public class PvStreamBase : IDisposable
    {
        /// <summary>
        /// Maps a native buffer address to the managed PvBuffer that wraps it; null only after
        /// disposal.
        /// </summary>
        private Dictionary<IntPtr, PvBuffer> mWrappersMap;
        private unsafe global::PvStreamBase* mThis;

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
            // Managed state is only released on an explicit Dispose, because in a finalizer the
            // dictionary may already have been collected.
            if (cDisposing)
            {
                if (mWrappersMap != null)
                {
                    (mWrappersMap as IDisposable)?.Dispose();
                    // Clearing the field lets a second Dispose call pass through without doing
                    // anything.
                    mWrappersMap = null;
                }
            }
        }
        
        /// <summary>
        /// PvStreamBase Constructor
        /// </summary>
        unsafe internal PvStreamBase()
        {
            // The native pointer stays null until SetThis attaches one, so GetThis can return null
            // before that.
            mThis = null;
            mWrappersMap = new Dictionary<IntPtr, PvBuffer>();
        }
        
        /// <summary>
        /// Returns the underlying pointer to the unmanaged PvStreamBase
        /// </summary>
        /// <returns>The underlying pointer to the unmanaged PvStreamBase</returns>
        unsafe internal global::PvStreamBase* GetThis()
        {
              return mThis;
        }
        
        /// <summary>
        /// Sets the underlying pointer to the unmanaged PvStreamBase
        /// </summary>
        unsafe internal void SetThis(global::PvStreamBase* aThis)
        {
            mThis = aThis;
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Dispose has already done all the cleanup, so the finalizer does not need to run
            // again.
            GC.SuppressFinalize(this);
        }
    }
}
