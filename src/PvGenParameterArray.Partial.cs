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

        internal PvGenParameterArray()
        {
            InitMaps();
        }

        /// <summary>
        /// Every cached wrapper drops its native pointer before the map goes, so none keeps a
        /// pointer into a released array.
        /// </summary>
        internal void FreeResources()
        {
            if (mParameterMap != null)
            {
                // ReleaseThis runs on every wrapper before the map is cleared, because afterwards
                // no reference to them is left.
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

        public PvGenParameter Get(uint aIndex)
        {
            throw new NotImplementedException();
        }

        public uint Count => throw new NotImplementedException();

        internal unsafe PvGenParameter GetParameterWrapper(global::PvGenParameter* aParameter)
        {
            throw new NotImplementedException();
        }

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

        /// <summary>
        /// The int index is cast to uint, so a negative index wraps to a large value.
        /// </summary>
        internal override PvGenParameter _GetItem(int aIndex)
        {
            return Get((uint)aIndex);
        }

        internal override int _GetSize()
        {
            return (int)Count;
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
