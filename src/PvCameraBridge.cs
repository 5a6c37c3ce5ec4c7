/*
 * Ties a camera bridge's native resources to the standard dispose pattern, whether disposed
 * explicitly or finalized, and exposes the device, stream and parameter array it holds through
 * read-only properties.
 */
using System;

namespace SellaVo
{
    public unsafe partial class PvCameraBridge : IDisposable
    {
        #region Destructors

        ~PvCameraBridge()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool aDisposing)
        {
            FreeResources();
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose has released the resources, suppressing finalization keeps
            // the finalizer from running FreeResources again later.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Member access methods



        public PvGenParameterArray Parameters { get { return mParameters; } }
        public PvDevice Device { get { return mDevice; } }
        public PvStream Stream { get { return mStream; } }

        private PvCameraBridge_ThisPtr mThis;
        private PvDevice mDevice;
        private PvStream mStream;
        private PvGenParameterArray mParameters;


        #endregion
    }
}
