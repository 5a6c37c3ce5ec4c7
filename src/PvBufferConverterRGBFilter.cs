/*
 * Wraps a native RGB filter pointer for disposal. Both branches of Dispose(bool) call
 * FreeResources, so explicit disposal and finalization release it in the same way. Dispose() then
 * calls GC.SuppressFinalize.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace SellaVo;

public partial class PvBufferConverterRGBFilter : IDisposable
{
    private unsafe global::PvBufferConverterRGBFilter* mThis;

    private void OnDispose()
    {
        FreeResources();
    }

    private void OnFinalize()
    {
        FreeResources();
    }

    internal unsafe global::PvBufferConverterRGBFilter* GetThis()
    {
        return mThis;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing == true)
        {
            FreeResources();
            return;
        }

        FreeResources();
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        // Keeps this object reachable until the calls above have finished.
        GC.KeepAlive(this);
    }
}
