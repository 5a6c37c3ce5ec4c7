/*
 * Wraps a native parameter array and hands out one managed wrapper per native parameter, keyed by
 * its address in mParameterMap. Get, indexed enumeration through _GetItem and _GetSize, and
 * PvDevice's GenICam events all go through GetParameterWrapper, so they return the same objects.
 * FreeResources, reached from either dispose path, calls ReleaseThis on every wrapper made and
 * drops both maps.
 */
using System;
using System.Collections.Generic;

namespace SellaVo
{
    public partial class PvGenParameterArray : AbstractEnumerator<PvGenParameter>, IDisposable
    {
        private Dictionary<nint, PvGenParameter> mParameterMap;
        private Dictionary<nint, PvGenCategory> mCategoryMap;
        private unsafe global::PvGenParameterArray* mThis;

        private void dtor()
        {
            FreeResources();
        }

        private void finalizer()
        {
            FreeResources();
        }

        internal unsafe PvGenParameterArray(global::PvGenParameterArray* aThis)
        {
            mThis = aThis;
            InitMaps();
        }

        /// <summary>
        /// mThis stays null until SetThis sets it.
        /// </summary>
        internal PvGenParameterArray()
        {
            InitMaps();
        }

        internal void FreeResources()
        {
            if (mParameterMap != null)
            {
                // Every wrapper handed out gets ReleaseThis before the map is dropped, since
                // callers may still hold those wrappers.
                foreach (var gParam in mParameterMap.Values) gParam.ReleaseThis();

                if (mParameterMap is IDisposable disposable) disposable.Dispose();

                mParameterMap = null;
            }

            if (mCategoryMap != null)
            {
                if (mCategoryMap is IDisposable disposable) disposable.Dispose();

                mCategoryMap = null;
            }
        }

        /// <summary>
        /// The wrapper of the parameter at aIndex, or null past the end.
        /// </summary>
        public unsafe PvGenParameter Get(uint aIndex)
        {
            var parameter = GetParameterWrapper(Module1.PvGenParameterArrayGet(mThis, aIndex));
            GC.KeepAlive(this);
            return parameter;
        }

        public unsafe uint Count
        {
            get
            {
                var count = Module1.PvGenParameterArrayGetCount(mThis);
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// The first call for a native parameter makes the wrapper of its type and keeps it, so later
        /// calls give back the same object. A null parameter, or one of no known type, has none.
        /// </summary>
        internal unsafe PvGenParameter GetParameterWrapper(global::PvGenParameter* aParameter)
        {
            if (aParameter == null) return null;

            if (mParameterMap.TryGetValue((nint)aParameter, out var wrapper)) return wrapper;

            // The native type picks the wrapper class; the default case returns null without
            // caching, so a parameter of unknown type is checked again on every call.
            switch ((PvGenType)Module1.PvGenParameterGetType(aParameter))
            {
                case PvGenType.Integer: wrapper = new PvGenInteger(); break;
                case PvGenType.Enum: wrapper = new PvGenEnum(); break;
                case PvGenType.Boolean: wrapper = new PvGenBoolean(); break;
                case PvGenType.String: wrapper = new PvGenString(); break;
                case PvGenType.Command: wrapper = new PvGenCommand(); break;
                case PvGenType.Float: wrapper = new PvGenFloat(); break;
                case PvGenType.Register: wrapper = new PvGenRegister(); break;
                default: return null;
            }

            // The wrapper gets its native pointer before it is cached and returned.
            wrapper.SetThis(aParameter);
            mParameterMap.Add((nint)aParameter, wrapper);
            return wrapper;
        }

        /// <summary>
        /// Fresh, empty maps; any wrappers already cached are forgotten, not released.
        /// </summary>
        internal void InitMaps()
        {
            mParameterMap = new Dictionary<nint, PvGenParameter>();
            mCategoryMap = new Dictionary<nint, PvGenCategory>();
        }

        internal unsafe global::PvGenParameterArray* GetThis()
        {
            return mThis;
        }

        internal unsafe void SetThis(global::PvGenParameterArray* aThis)
        {
            mThis = aThis;
        }

        internal override PvGenParameter _GetItem(int aIndex)
        {
            // The int index is cast to uint, so -1 becomes 4294967295.
            return Get((uint)aIndex);
        }

        internal override int _GetSize()
        {
            return (int)Count;
        }


        /// <summary>
        /// Both paths run FreeResources, the explicit one through dtor and the other through
        /// finalizer.
        /// </summary>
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
