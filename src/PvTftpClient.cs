/*
 * Owns a native PvTftpClient object that the constructor allocates and constructs in place, and
 * that FreeResources destructs and frees on dispose or finalization.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public class PvTftpClient : IDisposable
    {
        unsafe private global::PvTftpClient* mThis;

        unsafe public PvTftpClient()
        {
            this.mThis = null;
            global::PvTftpClient* memory = (global::PvTftpClient*) NativeMethods.OperatorNew(8ul);
            // Stays false only if PvTftpClient_Construct throws; the finally block then returns
            // the 8 bytes so the raw allocation is not leaked.
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    global::PvTftpClient* instance = NativeMethods.PvTftpClient_Construct(memory);
                    constructed = true;
                    this.mThis = instance;
                }
                else
                {
                    // When OperatorNew yields null, no object exists and mThis stays null; the
                    // flag is set so the finally block does not delete a null block.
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
            // Keeps the wrapper from being finalized before construction has completed.
            GC.KeepAlive(this);
        }

        ~PvTftpClient()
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
            global::PvTftpClient* instance = this.mThis;
            if (instance != null)
            {
                NativeMethods.PvTftpClient_Destruct(instance);
                // Deleting with the same size as the allocation and then nulling mThis means a
                // second FreeResources call does nothing.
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
