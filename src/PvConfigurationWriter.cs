/*
 * Wraps a native configuration writer made in the constructor and destroyed in FreeResources,
 * reached from both Dispose and the finalizer. Errors reported by the native side through a helper
 * string list are copied into a managed list by UpdateErrorList. FreeResources releases the helper
 * list before the writer and clears every field it frees, so it can run more than once without
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SellaVo
{
    public unsafe class PvConfigurationWriter : IDisposable
    {
        #region Constructor

        public PvConfigurationWriter()
        {
            mErrorPrefix = "";
            mThis = new PvConfigurationWriter_ThisPtr();
            try
            {
                // The native writer is created after the wrapper object, so the handle has a
                // holder before any native call.
                mThis.ptr = Utilities.SellaVo_PvConfigurationWriter_new();
            }
            catch
            {
                Utilities.SellaVo_PvConfigurationWriter_delete(mThis.ptr);
                throw;
            }
            finally
            {
                // KeepAlive holds this object reachable until the native constructor call
                // completes, stopping the finalizer from running early.
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region Destructors

        unsafe ~PvConfigurationWriter()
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
            PvConfigurationWriter_ThisPtr writer;
            PvStringList_ThisPtr errorList;

            // Free followed by delete releases the helper list, and nulling the field keeps a
            // second call from touching it again.
            if ((errorList = mInternalErrorList) != null)
            {
                //Must free PvStringList, which is a helper
                Utilities.SellaVo_PvStringList_Free(errorList);
                Utilities.SellaVo_PvStringList_delete(errorList);
                mInternalErrorList = null;
            }

            if ((writer = mThis) != null)
            {
                // The writer is deleted after its error list, and mThis is set to null so GetThis
                // reports it gone.
                Utilities.SellaVo_PvConfigurationWriter_delete(writer);
                mThis = null;
            }
        }

        #endregion

        #region Description helpers

        internal unsafe void UpdateErrorList()
        {
            // When no managed list has been supplied or no helper list exists, the method only
            // keeps the object alive.
            if (mErrorList != null)
            {
                PvString_ThisPtr errorString;
                PvStringList_ThisPtr errorList = mInternalErrorList;

                if (errorList != null)
                {
                    errorString = Utilities.SellaVo_PvStringList_GetIterator(errorList);
                    if (errorString != null)
                    {
                        // Each string from the native iterator is converted and appended until
                        // GetNext returns null; an empty native list adds nothing.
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
        /// Hands out the native handle wrapper, or null after the writer has been freed.
        /// </summary>
        internal unsafe PvConfigurationWriter_ThisPtr GetThis()
        {
            return mThis;
        }

        private PvConfigurationWriter_ThisPtr mThis;

        #endregion
    }
}
