// Stand-in for the device half of the native library: a GigE Vision or USB3 Vision device that
// connects to a stand-in camera of StandInCameras.cs by its address, exposes the camera's features
// as its GenICam parameters and reports what happens on the link to its event sink; the device
// information and interfaces that list the cameras; the stream's destructor.
using System;
using SellaVo;

internal partial class Module1
{
    internal static unsafe global::PvDevice* PvDeviceConstruct(global::PvDevice* aThis, PvDeviceType aType)
    {
        AllocHandleSlot(&aThis->mCamera);
        aThis->mType = (int)aType;
        aThis->mSink = null;
        aThis->mParameters.mCount = 0u;
        aThis->mParameters.mItems = null;
        return aThis;
    }

    internal static unsafe void DestroyDevice(global::PvDevice* aThis)
    {
        ReleaseHandleSlot(&aThis->mCamera);
    }

    internal static unsafe void PvDeviceRegisterEventSink(global::PvDevice* aThis, NativePvDeviceEventSink* aSink)
    {
        aThis->mSink = aSink;
    }

    /// <summary>
    /// Connects to the camera of the device's type that aInfo names (see StandInCamera.Find),
    /// leaving any camera it was connected to; NOT_FOUND when there is none.
    /// </summary>
    internal static unsafe global::PvResult* PvDeviceConnect(global::PvDevice* aThis, global::PvResult* aResult, PvString* aInfo)
    {
        StandInCamera camera = StandInCamera.Find((PvDeviceType)aThis->mType, new string(GetStringChars(aInfo)));
        if (camera == null)
        {
            return PvResultConstruct(aResult, PvResultCode.NOT_FOUND);
        }
        PvDeviceDisconnect(aThis);
        SetHandleSlot(&aThis->mCamera, camera);
        camera.mDevices.Add((IntPtr)aThis);
        aThis->mParameters = camera.mFeatures;
        return PvResultConstruct(aResult, PvResultCode.OK);
    }

    internal static unsafe void PvDeviceDisconnect(global::PvDevice* aThis)
    {
        ((StandInCamera)GetHandleSlot(&aThis->mCamera))?.mDevices.Remove((IntPtr)aThis);
        SetHandleSlot(&aThis->mCamera, null);
    }

    internal static unsafe global::PvGenParameterArray* PvDeviceGetParameters(global::PvDevice* aThis)
    {
        return &aThis->mParameters;
    }

    internal static unsafe void PvDeviceLinkLost(global::PvDevice* aThis)
    {
        NativePvDeviceEventSinkOnLinkDisconnected(aThis->mSink);
    }

    /// <summary>
    /// The link is back: the device takes control of the camera again by writing its control
    /// register and reading it back over the command link, then reports the link reconnected.
    /// </summary>
    internal static unsafe void PvDeviceLinkBack(global::PvDevice* aThis)
    {
        StandInCamera camera = (StandInCamera)GetHandleSlot(&aThis->mCamera);
        camera.mControlRegister = (byte[])camera.mControlValue.Clone();
        fixed (byte* written = camera.mControlValue)
        {
            NativePvDeviceEventSinkOnCmdLinkWrite(aThis->mSink, written, camera.mControlAddress, camera.mControlValue.Length);
        }
        fixed (byte* read = camera.mControlRegister)
        {
            NativePvDeviceEventSinkOnCmdLinkRead(aThis->mSink, read, camera.mControlAddress, camera.mControlRegister.Length);
        }
        NativePvDeviceEventSinkOnLinkReconnected(aThis->mSink);
    }

    /// <summary>
    /// An event from the camera: the sink gets it raw, then as GenICam parameters: the list of the
    /// parameters that this event's id carries, or no list when it carries none.
    /// </summary>
    internal static unsafe void PvDeviceEventReceived(global::PvDevice* aThis, ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte* aData, uint aDataLength)
    {
        NativePvDeviceEventSinkOnEvent(aThis->mSink, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
        global::PvGenParameter** items = stackalloc global::PvGenParameter*[(int)aThis->mParameters.mCount];
        PvGenParameterList list = new PvGenParameterList { mItems = items };
        for (uint i = 0u; i < aThis->mParameters.mCount; i++)
        {
            if (aThis->mParameters.mItems[i].mEventID == aEventID)
            {
                items[list.mSize++] = &aThis->mParameters.mItems[i];
            }
        }
        NativePvDeviceEventSinkOnEventGenICam(aThis->mSink, aEventID, aChannel, aBlockID, aTimestamp, list.mSize == 0u ? null : &list);
    }

    internal static unsafe uint PvGenParameterArrayGetCount(global::PvGenParameterArray* aThis)
    {
        return aThis->mCount;
    }

    /// <summary>
    /// The parameter at aIndex, or null past the end.
    /// </summary>
    internal static unsafe global::PvGenParameter* PvGenParameterArrayGet(global::PvGenParameterArray* aThis, uint aIndex)
    {
        return aIndex < aThis->mCount ? &aThis->mItems[aIndex] : null;
    }

    internal static unsafe int PvGenParameterGetType(global::PvGenParameter* aThis)
    {
        return aThis->mType;
    }

    internal static unsafe long PvGenEnumGetEntriesCount(global::PvGenParameter* aThis)
    {
        return aThis->mEntriesCount;
    }

    /// <summary>
    /// INVALID_PARAMETER for an index that has no entry.
    /// </summary>
    internal static unsafe global::PvResult* PvGenEnumGetEntryByIndex(global::PvGenParameter* aThis, global::PvResult* aResult, long aIndex, global::PvGenEnumEntry** aEntry)
    {
        if (aIndex < 0L || aIndex >= aThis->mEntriesCount)
        {
            return PvResultConstruct(aResult, PvResultCode.INVALID_PARAMETER);
        }
        *aEntry = &aThis->mEntries[aIndex];
        return PvResultConstruct(aResult, PvResultCode.OK);
    }

    internal static unsafe uint PvGenParameterListGetSize(PvGenParameterList* aThis)
    {
        return aThis->mSize;
    }

    internal static unsafe global::PvGenParameter* PvGenParameterListGetFirst(PvGenParameterList* aThis)
    {
        aThis->mNext = 0u;
        return PvGenParameterListGetNext(aThis);
    }

    /// <summary>
    /// The next parameter, or null past the end.
    /// </summary>
    internal static unsafe global::PvGenParameter* PvGenParameterListGetNext(PvGenParameterList* aThis)
    {
        return aThis->mNext < aThis->mSize ? aThis->mItems[aThis->mNext++] : null;
    }

    internal static unsafe int PvDeviceInfoGetType(global::PvDeviceInfo* aThis)
    {
        return aThis->mType;
    }

    internal static unsafe PvString* PvDeviceInfoGetDisplayID(global::PvDeviceInfo* aThis)
    {
        return &aThis->mDisplayID;
    }

    internal static unsafe PvString* PvInterfaceGetDisplayID(global::PvInterface* aThis)
    {
        return &aThis->mDisplayID;
    }

    internal static unsafe uint PvInterfaceGetDeviceCount(global::PvInterface* aThis)
    {
        return aThis->mDeviceCount;
    }

    /// <summary>
    /// The information of the device at aIndex, or null past the end.
    /// </summary>
    internal static unsafe global::PvDeviceInfo* PvInterfaceGetDeviceInfo(global::PvInterface* aThis, uint aIndex)
    {
        return aIndex < aThis->mDeviceCount ? &aThis->mDeviceInfos[aIndex] : null;
    }

    /// <summary>
    /// A native stream holds nothing here.
    /// </summary>
    internal static unsafe void DestroyStream(global::PvStream* aThis)
    {
    }
}
