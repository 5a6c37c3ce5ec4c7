/*
 * Holds a native category pointer and gives it back through GetThis; disposing frees nothing, and
 * the finalizer path, with the flag false, does nothing at all.
 */
using System;

namespace SellaVo
{
    public class PvGenCategory : IDisposable
    {
        private unsafe global::PvGenCategory* mThis;

        private void dtor()
        {
        }

        internal unsafe global::PvGenCategory* GetThis()
        {
            return mThis;
        }

        protected virtual void Dispose(bool dispose)
        {
            if (dispose)
                dtor();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
