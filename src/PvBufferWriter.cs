/*
 * Wraps a native buffer-writer object behind an IDisposable managed class whose disposal calls
 * FreeResources whatever the disposing flag is.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace SellaVo
{
    public partial class PvBufferWriter : IDisposable
    {
        private unsafe global::PvBufferWriter* mThis;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                FreeResources();
            }
            else
            {
                FreeResources();
            }
        }
        public void Dispose()
        {
            // Frees native state first; SuppressFinalize then stops the runtime finalizing this
            // object, and KeepAlive holds it reachable until both calls finish.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
