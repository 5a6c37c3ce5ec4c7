/*
 * Wraps a native generic-file object as a disposable class, and asks native code, given a
 * parameter array's native pointer, whether file access is supported.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace SellaVo
{
    public partial class PvGenFile : IDisposable
    {
        private unsafe global::PvGenFile* mThis;

        /// <summary>
        /// The native result is marshalled as a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsSupported(PvGenParameterArray aArray)
        {
            return NativeMethods.PvGenFile_IsSupported(aArray.GetThis());
        }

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
            // Frees native state, then stops finalization; KeepAlive holds the object until both
            // calls end.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
