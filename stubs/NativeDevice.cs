// Stand-in for the device half of the native library: a GigE Vision or USB3 Vision device that
// connects to a stand-in camera of StandInCameras.cs by its address and reports what happens on
// the link to its event sink.
using System;
using SellaVo;

internal partial class Module1
{
    internal static unsafe global::PvDevice* PvDeviceConstruct(global::PvDevice* aThis, PvDeviceType aType)
    {
        AllocHandleSlot(&aThis->mCamera);
        aThis->mType = (int)aType;
        aThis->mSink = null;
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
        return PvResultConstruct(aResult, PvResultCode.OK);
    }

    internal static unsafe void PvDeviceDisconnect(global::PvDevice* aThis)
    {
        ((StandInCamera)GetHandleSlot(&aThis->mCamera))?.mDevices.Remove((IntPtr)aThis);
        SetHandleSlot(&aThis->mCamera, null);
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
    /// An event from the camera: the sink gets it raw, then as GenICam parameters.
    /// </summary>
    internal static unsafe void PvDeviceEventReceived(global::PvDevice* aThis, ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte* aData, uint aDataLength)
    {
        NativePvDeviceEventSinkOnEvent(aThis->mSink, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
        NativePvDeviceEventSinkOnEventGenICam(aThis->mSink, aEventID, aChannel, aBlockID, aTimestamp, null);
    }
}
