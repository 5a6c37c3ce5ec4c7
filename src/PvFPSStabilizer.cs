/*
 * Owns a native stabilizer object that the constructor allocates and constructs in place, and that
 * FreeResources destructs and frees once, reached from both Dispose and the finalizer.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public class PvFPSStabilizer : IDisposable
    {
        unsafe private global::PvFPSStabilizer* mThis;

        unsafe public PvFPSStabilizer()
        {
            this.mThis = null;
            global::PvFPSStabilizer* memory = (global::PvFPSStabilizer*) NativeMethods.OperatorNew(8ul);
            // Records whether the allocation was handed off: if the in-place constructor throws,
            // the flag stays false and the finally block deletes the raw 8 bytes so they do not
            // leak.
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    global::PvFPSStabilizer* instance = NativeMethods.PvFPSStabilizer_Construct(memory);
                    constructed = true;
                    this.mThis = instance;
                }
                else
                {
                    // A null allocation leaves mThis null and counts as constructed, so there is
                    // nothing to delete here and FreeResources later skips it.
                    this.mThis = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!(constructed))
                {
                    NativeMethods.OperatorDelete(memory, 8ul);
                }
            }
            GC.KeepAlive(this);
        }

        ~PvFPSStabilizer()
        {
            this.Dispose(false);
        }

        private void OnDispose()
        {
            this.FreeResources();
        }

        private void OnFinalize()
        {
            this.FreeResources();
        }

        unsafe internal void FreeResources()
        {
            global::PvFPSStabilizer* instance = this.mThis;
            if (instance != null)
            {
                // Destruct runs before the delete because the object still lives in that memory
                // while it is torn down; clearing mThis afterwards turns a second call into a
                // no-op.
                NativeMethods.PvFPSStabilizer_Destruct(instance);
                NativeMethods.OperatorDelete(instance, 8ul);
                this.mThis = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.FreeResources();
            }
            else
            {
                this.FreeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
