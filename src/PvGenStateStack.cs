/*
 * Wraps a native generic state-stack object as a disposable class whose disposal calls
 * FreeResources whatever the disposing flag is.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace SellaVo
{
    public partial class PvGenStateStack : IDisposable
    {
        private unsafe global::PvGenStateStack* mThis;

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
            // Dispose(true) releases native state; SuppressFinalize then stops the runtime
            // finalizing this object, and KeepAlive keeps it reachable until that has happened.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
