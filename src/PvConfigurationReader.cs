/*
 * Wraps a native configuration reader created in the constructor and destroyed in FreeResources,
 * which runs from both Dispose and the finalizer. A helper native string list, when present,
 * carries error messages that UpdateErrorList copies into a managed list. FreeResources frees that
 * helper before the reader itself and clears each field it frees, so a second call does nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SellaVo
{
    public unsafe class PvConfigurationReader : IDisposable
    {
        #region Constructor

        public PvConfigurationReader()
        {
            mErrorPrefix = "";
            mThis = new PvConfigurationReader_ThisPtr();

            try
            {
                // The native object is created only after the wrapper exists, so mThis is never
                // null while the instance is usable.
                mThis.ptr = Utilities.SellaVo_PvConfigurationReader_new();
            }
            catch
            {
                Utilities.SellaVo_PvConfigurationReader_delete(mThis.ptr);
                throw;
            }
            finally
            {
                // KeepAlive keeps this object reachable until the native call has returned, so the
                // finalizer cannot run while the constructor is still working.
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region Destructors

        unsafe ~PvConfigurationReader()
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
            GC.SuppressFinalize(this);
        }

        internal unsafe void FreeResources()
        {
            PvConfigurationReader_ThisPtr reader;
            PvStringList_ThisPtr errorList;

            // The helper list is freed first and then deleted, and its field is cleared so later
            // calls skip this block.
            if ((errorList = mInternalErrorList) != null)
            {
                //Must free PvStringList, which is a helper
                Utilities.SellaVo_PvStringList_Free(errorList);
                Utilities.SellaVo_PvStringList_delete(errorList);
                mInternalErrorList = null;
            }

            if ((reader=mThis) != null)
            {
                // The reader is deleted last, and clearing mThis afterwards makes GetThis return
                // null from then on.
                Utilities.SellaVo_PvConfigurationReader_delete(reader);
                mThis = null;
            }
        }

        #endregion

        #region Description helpers

        internal unsafe void UpdateErrorList()
        {
            // Nothing is collected unless a managed destination list exists and the helper native
            // list has been set.
            if (mErrorList != null)
            {
                PvString_ThisPtr errorString;
                PvStringList_ThisPtr errorList = mInternalErrorList;

                if (errorList != null)
                {
                    errorString = Utilities.SellaVo_PvStringList_GetIterator(errorList);
                    if (errorString != null)
                    {
                        // The native list is walked with one GetIterator call followed by GetNext
                        // until it returns null, so a list of three errors adds three strings in
                        // native order.
                        do
                        {
                            mErrorList.Add(Marshal.ConvertPvStringPointer(errorString));
                            errorString = Utilities.SellaVo_PvStringList_GetNext(mInternalErrorList);
                        } while (errorString != null);
                    }
                }
            }

            GC.KeepAlive(this);
        }

        private List<string> mErrorList;
        private string mErrorPrefix;
        private PvStringList_ThisPtr mInternalErrorList; //helper pointer to interact with C API to get error list

        #endregion

        #region Member access methods

        /// <summary>
        /// Returns the native handle wrapper, which is null once FreeResources has run.
        /// </summary>
        internal unsafe PvConfigurationReader_ThisPtr GetThis()
        {
            return mThis;
        }

        private PvConfigurationReader_ThisPtr mThis;

        #endregion
    }
}
