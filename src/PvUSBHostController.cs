/*
 * Wraps a native interface pointer as a USB host controller, handing it to the base interface
 * class and leaving all disposal to that base.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;

namespace SellaVo
{
    public class PvUSBHostController : PvInterface
    {
        unsafe internal PvUSBHostController(global::PvInterface* aInterface) : base(aInterface)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool aDisposing)
        {
            if (aDisposing)
            {
                base.Dispose(aDisposing);

                // Returning here means base disposal runs only once per call.
                return; 
            }

            base.Dispose(aDisposing);
        }
    }
}
