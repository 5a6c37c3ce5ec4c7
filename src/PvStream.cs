/*
 * Holds a native stream pointer set from outside through SetThis, plus a parameter array and a map
 * of buffer wrappers keyed by native address; subclasses supply the two Open overloads. Both
 * dispose paths end in FreeResources, which releases the parameters, drops the buffer map, and
 * destroys and deletes the native stream.
 */
using System;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class PvStream : IDisposable
    {
        internal bool mPvStreamFree;
        private unsafe global::PvStream* mThis;
        private PvGenParameterArray mParameters;
        /// <summary>
        /// Created empty by the constructor; FreeResources drops it without disposing its entries
        /// one by one.
        /// </summary>
        private Dictionary<nint, PvBuffer> mWrappersMap;

        public abstract void Open(string aInfo);

        public abstract void Open(PvDeviceInfo aDeviceInfo);

        private void dtor()
        {
            FreeResources();
        }

        private void finalizer()
        {
            FreeResources();
        }

        /// <summary>
        /// Releases the parameters, the buffer map and the native stream; a second call finds them
        /// all gone.
        /// </summary>
        internal unsafe void FreeResources()
        {
            if (mParameters != null)
            {
                mParameters.Dispose();
                mParameters = null;
            }

            if (mWrappersMap != null)
            {
                if (mWrappersMap is IDisposable disposable) disposable.Dispose();

                mWrappersMap = null;
            }

            if (mThis != null)
            {
                // Whatever pointer SetThis stored is destroyed here and deleted with a size of 8
                // bytes.
                Module1.DestroyStream(mThis);
                Module1.delete(mThis, 8UL);
                mThis = null;
            }
        }

        internal unsafe global::PvStream* GetThis()
        {
            return mThis;
        }

        /// <summary>
        /// Replaces the pointer without freeing the old one.
        /// </summary>
        internal unsafe void SetThis(global::PvStream* aThis)
        {
            mThis = aThis;
        }

        internal unsafe PvStream()
        {
            mPvStreamFree = false;
            mThis = null;
            mWrappersMap = new Dictionary<nint, PvBuffer>();
        }


        protected virtual void Dispose(bool dispose)
        {
            if (dispose)
                dtor();
            else
                finalizer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
