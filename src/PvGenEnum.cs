/*
 * Enumeration parameter wrapper that lists its entries, read by index from the native enum, as
 * PvGenEnumEntry objects. GetEntryByIndex caches one entry wrapper per native entry pointer in
 * mEEMap. The nested Enumerator walks indices 0 to EntriesCount-1 through it, so enumeration and
 * direct lookup share wrappers. Disposal drops the cache and then runs the PvGenParameter base
 * disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
    public partial class PvGenEnum : PvGenParameter, IEnumerable<PvGenEnumEntry>
    {
        /// <summary>
        /// Keyed by the native entry's address.
        /// </summary>
        private Dictionary<nint, PvGenEnumEntry> mEEMap;

        /// <summary>
        /// Starts before the first entry, at index -1; each MoveNext asks the enum for its count
        /// again, so it follows the current count.
        /// </summary>
        internal class Enumerator : IEnumerator<PvGenEnumEntry>
        {
            public PvGenEnum mEnum;
            public int mCurrentIndex;

            public Enumerator(PvGenEnum aEnum)
            {
                mEnum = aEnum;
                mCurrentIndex = -1;
            }

            public virtual bool MoveNext()
            {
                // Zero entries give a last index of -1, so the first call returns false.
                var lastIndex = mEnum.EntriesCount - 1L;
                var index = mCurrentIndex;
                if (index < lastIndex)
                {
                    mCurrentIndex = index + 1;
                    return true;
                }

                return false;
            }

            public virtual PvGenEnumEntry Current
            {
                get
                {
                    // Each read goes back to GetEntryByIndex, which returns the cached wrapper for
                    // that index's entry.
                    var result = mEnum.GetEntryByIndex(mCurrentIndex);
                    GC.KeepAlive(this);
                    return result;
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    var result = mEnum.GetEntryByIndex(mCurrentIndex);
                    GC.KeepAlive(this);
                    return result;
                }
            }

            public virtual void Reset()
            {
                mCurrentIndex = -1;
            }

            private void dtor()
            {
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

        internal PvGenEnum()
        {
            mEEMap = new Dictionary<nint, PvGenEnumEntry>();
        }

        /// <summary>
        /// Asked of the native enum on every read, not cached.
        /// </summary>
        public unsafe long EntriesCount
        {
            get
            {
                var count = Module1.PvGenEnumGetEntriesCount(GetThis());
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// The entry's wrapper is made on first use and kept, so later calls give back the same
        /// object. An index with no entry throws PvException.
        /// </summary>
        public unsafe PvGenEnumEntry GetEntryByIndex(long aIndex)
        {
            global::PvResult result;
            global::PvGenEnumEntry* entry;
            var ret = new PvResult(Module1.PvGenEnumGetEntryByIndex(GetThis(), &result, aIndex, &entry));
            GC.KeepAlive(this);
            if (ret.Code != PvResultCode.OK) throw new PvException(ret);

            // Entries are matched by native address, so two indices that yield the same native
            // entry share one wrapper.
            if (!mEEMap.TryGetValue((nint)entry, out var wrapper))
            {
                wrapper = new PvGenEnumEntry(entry);
                mEEMap.Add((nint)entry, wrapper);
            }

            return wrapper;
        }

        private void dtor()
        {
            FreeResources();
        }

        private void finalizer()
        {
            FreeResources();
        }

        /// <summary>
        /// A fresh enumerator per call, so several enumerations can run at once, each with its own
        /// index.
        /// </summary>
        public virtual IEnumerator<PvGenEnumEntry> GetEnumerator()
        {
            return new Enumerator(this);
        }

        public virtual IEnumerator GetEnumerator2()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator2();
        }

        /// <summary>
        /// Drops the cache without disposing the entry wrappers it held; GetEntryByIndex needs the
        /// map, which is null after this.
        /// </summary>
        internal void FreeResources()
        {
            if (mEEMap != null)
            {
                if (mEEMap is IDisposable disposable) disposable.Dispose();

                mEEMap = null;
            }
        }


        protected override void Dispose(bool dispose)
        {
            if (dispose)
                try
                {
                    // The return inside try still runs the finally, so explicit disposal calls
                    // base.Dispose(true) once and never reaches the finalizer branch.
                    dtor();
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }

            try
            {
                finalizer();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
