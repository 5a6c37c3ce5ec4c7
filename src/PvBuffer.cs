using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace SellaVo;

public partial class PvBuffer : IDisposable
{
    private bool mAllocated;

    private unsafe global::PvBuffer* mThis;

    internal unsafe PvBuffer(global::PvBuffer* aThis)
    {
        mThis = aThis;
    }

    private void OnDispose()
    {
        FreeResources();
    }

    private void OnFinalize()
    {
        FreeResources();
    }

    internal unsafe global::PvBuffer* GetThis()
    {
        return mThis;
    }

    /// <summary>
    /// Both paths call FreeResources, so FreeResources must cope with being called from the
    /// finalizer thread, where other managed objects may already be finalized.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing == true)
        {
            OnDispose();
            return;
        }

        OnFinalize();
    }

    /// <summary>
    /// SuppressFinalize stops FreeResources from running a second time from the finalizer.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
