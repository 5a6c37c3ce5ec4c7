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

    /// <summary>
    /// Allocates a native buffer of its own, which FreeResources frees again.
    /// </summary>
    public unsafe PvBuffer()
    {
        mAllocated = true;
        mThis = Module1.PvBufferConstruct((global::PvBuffer*)Module1.@new(24uL));
        GC.KeepAlive(this);
    }

    ~PvBuffer()
    {
        Dispose(false);
    }

    /// <summary>
    /// The image held by the buffer; the wrapper is new on each read but the image is the same.
    /// </summary>
    public unsafe PvImage Image
    {
        get
        {
            PvImage image = new PvImage(Module1.PvBufferGetImage(mThis));
            GC.KeepAlive(this);
            return image;
        }
    }

    /// <summary>
    /// The pixel memory, or null when nothing is allocated.
    /// </summary>
    public unsafe byte* DataPointer
    {
        get
        {
            byte* data = Module1.PvBufferGetDataPointer(mThis);
            GC.KeepAlive(this);
            return data;
        }
    }

    /// <summary>
    /// Frees the pixel memory; the image is then empty.
    /// </summary>
    public unsafe void Free()
    {
        Module1.PvBufferFree(mThis);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Frees the native buffer only when this wrapper allocated it, and only once.
    /// </summary>
    internal unsafe void FreeResources()
    {
        if (mAllocated && mThis != null)
        {
            Module1.DestroyBuffer(mThis);
            Module1.delete(mThis, 24uL);
            mThis = null;
        }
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
