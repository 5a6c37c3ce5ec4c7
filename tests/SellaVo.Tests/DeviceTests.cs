using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SellaVo.Tests;

/// <summary>
/// The tests that use the stand-in cameras run one at a time: a camera's events reach every
/// device connected to it.
/// </summary>
[CollectionDefinition("Stand-in cameras")]
public class StandInCameras
{
    /// <summary>
    /// The first camera of each type in StandInDevices.xml, in file order; First throws if the file
    /// lists none.
    /// </summary>
    internal static StandInCamera GigE => StandInCamera.All.First(aCamera => aCamera.mType == PvDeviceType.DeviceGEV);

    internal static StandInCamera USB3 => StandInCamera.All.First(aCamera => aCamera.mType == PvDeviceType.DeviceU3V);

    internal static unsafe bool IsConnected(PvDevice aDevice, StandInCamera aCamera)
    {
        // GetThis gives the native PvDevice pointer, which is what the camera stores in mDevices
        // while the device is connected.
        return aCamera.mDevices.Contains((IntPtr)aDevice.GetThis());
    }

    internal static unsafe string Text(byte* aBuffer, long aLength)
    {
        // Copies aLength bytes out of native memory and formats them as BitConverter formats the
        // safe handlers' arrays, e.g. 4, 5, 6 gives "04-05-06", so raw and safe events compare as
        // equal strings.
        byte[] bytes = new byte[aLength];
        for (long i = 0; i < aLength; i++)
        {
            bytes[i] = aBuffer[i];
        }
        return BitConverter.ToString(bytes);
    }
}

[Collection("Stand-in cameras")]
public class DeviceTests
{
    [Fact]
    public void IPAndMACAddressEachConnectAGigEDevice()
    {
        // Both the IP and the MAC address of the same GigE camera must give a PvDeviceGEV.
        foreach (string address in new[] { StandInCameras.GigE.mIPAddress, StandInCameras.GigE.mMACAddress })
        {
            using (PvDevice device = PvDevice.CreateAndConnect(address))
            {
                Assert.IsType<PvDeviceGEV>(device);
                Assert.True(StandInCameras.IsConnected(device, StandInCameras.GigE));
            }
        }
    }

    [Fact]
    public void GUIDConnectsAU3VDevice()
    {
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.USB3.mGUID))
        {
            Assert.IsType<PvDeviceU3V>(device);
            Assert.True(StandInCameras.IsConnected(device, StandInCameras.USB3));
        }
    }

    [Fact]
    public void USB3NameFallsThroughGigEToU3V()
    {
        // Find matches on the device type as well as the text, so the USB3 camera's name finds no
        // GigE camera and the connection is made as U3V.
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.USB3.mName))
        {
            Assert.IsType<PvDeviceU3V>(device);
            Assert.True(StandInCameras.IsConnected(device, StandInCameras.USB3));
        }
    }

    [Fact]
    public void UnknownAddressIsNotFound()
    {
        PvException exception = Assert.Throws<PvException>(() => PvDevice.CreateAndConnect("NoSuchCamera"));
        // An address that no camera has is thrown as a PvException with NOT_FOUND, not returned as
        // null.
        Assert.Equal(PvResultCode.NOT_FOUND, exception.Result.Code);
    }

    [Fact]
    public unsafe void UnplugThenPlugReportsTheLinkAndTheControlRegisterInOrder()
    {
        StandInCamera camera = StandInCameras.GigE;
        List<string> events = new List<string>();
        using (PvDevice device = PvDevice.CreateAndConnect(camera.mName))
        {
            device.OnLinkDisconnected += aDevice => events.Add("disconnected");
            device.OnCmdLinkWrite += (aDevice, aBuffer, aAddress, aLength) => events.Add("write " + StandInCameras.Text(aBuffer, aLength) + " @" + aAddress);
            device.OnCmdLinkWriteSafe += (aDevice, aBuffer, aAddress) => events.Add("write safe " + BitConverter.ToString(aBuffer) + " @" + aAddress);
            device.OnCmdLinkRead += (aDevice, aBuffer, aAddress, aLength) => events.Add("read " + StandInCameras.Text(aBuffer, aLength) + " @" + aAddress);
            device.OnCmdLinkReadSafe += (aDevice, aBuffer, aAddress) => events.Add("read safe " + BitConverter.ToString(aBuffer) + " @" + aAddress);
            device.OnLinkReconnected += aDevice => events.Add("reconnected");
            // Unplug zeroes the control register and reports the link lost. Plug has the device
            // take control again, writing mControlValue at mControlAddress and reading it back,
            // each raw handler before its safe twin.
            camera.Unplug();
            camera.Plug();
        }
        // mControlAddress is a long, so the address appears in decimal.
        string control = BitConverter.ToString(camera.mControlValue) + " @" + camera.mControlAddress;
        Assert.Equal(new[] { "disconnected", "write " + control, "write safe " + control, "read " + control, "read safe " + control, "reconnected" }, events);
    }

    [Fact]
    public unsafe void SendEventRaisesOnEventThenOnEventSafeWithTheSameBytes()
    {
        StandInCamera camera = StandInCameras.GigE;
        List<string> events = new List<string>();
        using (PvDevice device = PvDevice.CreateAndConnect(camera.mIPAddress))
        {
            device.OnEvent += (aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength) => events.Add($"raw {aEventID} {aChannel} {aBlockID} {aTimestamp} " + StandInCameras.Text(aData, aDataLength));
            device.OnEventSafe += (aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData) => events.Add($"safe {aEventID} {aChannel} {aBlockID} {aTimestamp} " + BitConverter.ToString(aData));
            // Event ID 7, channel 1, block ID 2 and timestamp 3 with data 4, 5, 6; the raw handler
            // runs before the safe one, and both must see the same bytes.
            camera.SendEvent(7, 1, 2, 3, new byte[] { 4, 5, 6 });
        }
        Assert.Equal(new[] { "raw 7 1 2 3 04-05-06", "safe 7 1 2 3 04-05-06" }, events);
    }

    [Fact]
    public void DisposeDisconnectsAndTwiceIsHarmless()
    {
        PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress);
        device.Dispose();
        // A second Dispose must not throw, and after it the camera must hold no devices.
        device.Dispose();
        Assert.Empty(StandInCameras.GigE.mDevices);
    }
}
