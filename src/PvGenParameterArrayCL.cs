/*
 * Extends the parameter-array wrapper so that disposing first releases this class's own native
 * resources and then hands off to the base class's disposal.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace SellaVo
{
    public partial class PvGenParameterArrayCL : PvGenParameterArray
    {
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool aDisposing)
        {
            if (aDisposing)
            {

                // The finally block makes base disposal run even when FreeResources throws.
                try
                {
                    FreeResources();
                }
                finally
                {
                    base.Dispose(aDisposing);
                }

                // Returning here keeps the second try block from freeing and disposing a second
                // time.
                return; 
            }

            try
            {
                FreeResources();
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }
    }
}
