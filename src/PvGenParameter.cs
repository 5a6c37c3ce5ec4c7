using System;

namespace SellaVo
{
    /// <summary>
    /// Base of the typed parameter wrappers. The native parameter belongs to its parameter array;
    /// the wrapper only points at it, and ReleaseThis drops that pointer when the array goes.
    /// </summary>
    public abstract class PvGenParameter : IDisposable
    {
        private unsafe global::PvGenParameter* mThis;

        internal unsafe PvGenParameter()
        {
            mThis = null;
        }

        internal unsafe global::PvGenParameter* GetThis()
        {
            return mThis;
        }

        internal unsafe void SetThis(global::PvGenParameter* aThis)
        {
            mThis = aThis;
        }

        internal unsafe void ReleaseThis()
        {
            mThis = null;
        }

        protected virtual void Dispose(bool dispose)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
