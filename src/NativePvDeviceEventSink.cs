/*
 * Ties a native event sink to six managed delegates and relays native callbacks to them. The
 * constructor puts a GCHandle into each 8-byte slot and sets its target to the delegate. Each On
 * method reads the handle back from its slot and invokes the target with the arguments unchanged,
 * and the destroy method frees the slots. Construction must therefore come before any callback,
 * and destruction after the last one. Three slots use their own typed helpers, and the other three
 * use the generic HandleSlot helpers with a cast.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The wrapper's own native event sink: the native device reports to it, and it forwards each
/// event to one of the six managed callbacks of a PvDevice, each kept in a GCHandle slot.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 104)]
internal struct NativePvDeviceEventSink
{
    /// <summary>
    /// The six slots fill 48 of the 104 bytes; their order and offsets must match the native
    /// object.
    /// </summary>
    internal LinkDisconnectedHandle mOnLinkDisconnected;
    internal LinkReconnectedHandle mOnLinkReconnected;
    internal EventHandlerHandle mOnEvent;
    internal HandleSlot mOnEventGenICam;
    internal HandleSlot mOnCmdLinkRead;
    internal HandleSlot mOnCmdLinkWrite;
}

internal partial class Module1
{
    internal static unsafe NativePvDeviceEventSink* NativePvDeviceEventSinkConstruct(NativePvDeviceEventSink* aThis, SellaVo.OnLinkDisconnectedManaged aOnLinkDisconnected, SellaVo.OnLinkReconnectedManaged aOnLinkReconnected, SellaVo.OnEventManaged aOnEvent, SellaVo.OnEventGenICamManaged aOnEventGenICam, SellaVo.OnCmdLinkReadManaged aOnCmdLinkRead, SellaVo.OnCmdLinkWriteManaged aOnCmdLinkWrite)
    {
        // Each slot is given a handle before its target is set, because SetHandleSlot only changes
        // the target of the handle that is already stored in the slot.
        SetLinkDisconnectedHandler(AllocLinkDisconnectedHandler(&aThis->mOnLinkDisconnected), aOnLinkDisconnected);
        SetLinkReconnectedHandler(AllocLinkReconnectedHandler(&aThis->mOnLinkReconnected), aOnLinkReconnected);
        SetEventHandler(AllocEventHandler(&aThis->mOnEvent), aOnEvent);
        SetHandleSlot(AllocHandleSlot(&aThis->mOnEventGenICam), aOnEventGenICam);
        SetHandleSlot(AllocHandleSlot(&aThis->mOnCmdLinkRead), aOnCmdLinkRead);
        SetHandleSlot(AllocHandleSlot(&aThis->mOnCmdLinkWrite), aOnCmdLinkWrite);
        return aThis;
    }

    /// <summary>
    /// Frees the six slots, so the callbacks no longer keep their PvDevice alive.
    /// </summary>
    internal static unsafe void DestroyNativePvDeviceEventSink(NativePvDeviceEventSink* aThis)
    {
        FreeLinkDisconnectedHandler(&aThis->mOnLinkDisconnected);
        FreeLinkReconnectedHandler(&aThis->mOnLinkReconnected);
        FreeEventHandler(&aThis->mOnEvent);
        ReleaseHandleSlot(&aThis->mOnEventGenICam);
        ReleaseHandleSlot(&aThis->mOnCmdLinkRead);
        ReleaseHandleSlot(&aThis->mOnCmdLinkWrite);
    }

    internal static unsafe void NativePvDeviceEventSinkOnLinkDisconnected(NativePvDeviceEventSink* aThis)
    {
        GetLinkDisconnectedHandler(&aThis->mOnLinkDisconnected)();
    }

    internal static unsafe void NativePvDeviceEventSinkOnLinkReconnected(NativePvDeviceEventSink* aThis)
    {
        GetLinkReconnectedHandler(&aThis->mOnLinkReconnected)();
    }

    internal static unsafe void NativePvDeviceEventSinkOnEvent(NativePvDeviceEventSink* aThis, ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte* aData, uint aDataLength)
    {
        GetEventHandler(&aThis->mOnEvent)(aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
    }

    /// <summary>
    /// GetHandleSlot returns object, so this cast throws InvalidCastException if the slot holds
    /// another type, and a null target throws NullReferenceException when invoked.
    /// </summary>
    internal static unsafe void NativePvDeviceEventSinkOnEventGenICam(NativePvDeviceEventSink* aThis, ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, PvGenParameterList* aData)
    {
        ((SellaVo.OnEventGenICamManaged)GetHandleSlot(&aThis->mOnEventGenICam))(aEventID, aChannel, aBlockID, aTimestamp, aData);
    }

    internal static unsafe void NativePvDeviceEventSinkOnCmdLinkRead(NativePvDeviceEventSink* aThis, byte* aBuffer, long aAddress, long aLength)
    {
        ((SellaVo.OnCmdLinkReadManaged)GetHandleSlot(&aThis->mOnCmdLinkRead))(aBuffer, aAddress, aLength);
    }

    internal static unsafe void NativePvDeviceEventSinkOnCmdLinkWrite(NativePvDeviceEventSink* aThis, byte* aBuffer, long aAddress, long aLength)
    {
        ((SellaVo.OnCmdLinkWriteManaged)GetHandleSlot(&aThis->mOnCmdLinkWrite))(aBuffer, aAddress, aLength);
    }

    /// <summary>
    /// The target of the GCHandle in a slot from AllocHandleSlot.
    /// </summary>
    internal static unsafe object GetHandleSlot(HandleSlot* pSlot)
    {
        // The slot's 8 bytes are read as a long and converted back into the GCHandle; this
        // conversion throws InvalidOperationException when the slot holds zero.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return handle.Target;
    }

    internal static unsafe HandleSlot* SetHandleSlot(HandleSlot* pDest, object pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        // Setting Target replaces the referenced object without allocating a new handle, so the
        // value stored in the slot stays the same.
        handle.Target = pSrc;
        return pDest;
    }
}
