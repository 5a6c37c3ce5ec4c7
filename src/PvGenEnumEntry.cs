/*
 * Wraps a native enum-entry pointer given at construction; PvGenEnum keeps one per pointer.
 * Disposing frees nothing and leaves the pointer set, so GetThis still returns it.
 */
using System;

namespace SellaVo
{
    public class PvGenEnumEntry : IDisposable
    {
        private unsafe global::PvGenEnumEntry* mThis;

        internal unsafe PvGenEnumEntry(global::PvGenEnumEntry* aThis)
        {
            mThis = aThis;
        }

        private void dtor()
        {
        }

        internal unsafe global::PvGenEnumEntry* GetThis()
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
