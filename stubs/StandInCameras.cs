// Stand-in for the cameras themselves, in process: the GigE Vision and USB3 Vision cameras that
// stubs/StandInDevices.xml, copied beside the assembly, lists with their addresses, their control
// register and their features. Tests unplug and plug a camera and make it send events through this
// internal API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SellaVo;

internal class StandInCamera
{
    /// <summary>
    /// The cameras of the file; its place is found from the assembly's own, not from a shadow copy.
    /// </summary>
    internal static readonly List<StandInCamera> All = XDocument.Load(Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInCamera).Assembly.CodeBase).LocalPath), "stubs", "StandInDevices.xml"))
        .Root.Elements().Select(aCamera => new StandInCamera(aCamera)).ToList();

    internal readonly PvDeviceType mType;
    internal readonly string mName;
    internal readonly string mIPAddress;
    internal readonly string mMACAddress;
    internal readonly string mGUID;
    internal readonly long mControlAddress;
    internal readonly byte[] mControlValue;

    /// <summary>What the control register holds: zeros until a device takes control.</summary>
    internal byte[] mControlRegister;

    /// <summary>The native devices connected to this camera.</summary>
    internal readonly List<IntPtr> mDevices = new List<IntPtr>();

    private StandInCamera(XElement aCamera)
    {
        mType = aCamera.Name == "USB3VisionCamera" ? PvDeviceType.DeviceU3V : PvDeviceType.DeviceGEV;
        mName = (string)aCamera.Attribute("Name");
        mIPAddress = (string)aCamera.Attribute("IPAddress");
        mMACAddress = (string)aCamera.Attribute("MACAddress");
        mGUID = (string)aCamera.Attribute("GUID");
        mControlAddress = Convert.ToInt64((string)aCamera.Attribute("ControlAddress"), 16);
        mControlValue = BitConverter.GetBytes(Convert.ToUInt32((string)aCamera.Attribute("ControlValue"), 16));
        mControlRegister = new byte[mControlValue.Length];
    }

    /// <summary>
    /// The camera of that device type whose IP address, MAC address, GUID or name is aInfo, or null.
    /// </summary>
    internal static StandInCamera Find(PvDeviceType aType, string aInfo)
    {
        return All.FirstOrDefault(aCamera => aCamera.mType == aType
            && (aInfo == aCamera.mIPAddress || aInfo == aCamera.mMACAddress || aInfo == aCamera.mGUID || aInfo == aCamera.mName));
    }

    /// <summary>
    /// The camera drops off its link and loses who had control; its devices report the link lost.
    /// </summary>
    internal unsafe void Unplug()
    {
        mControlRegister = new byte[mControlValue.Length];
        foreach (IntPtr device in mDevices)
        {
            Module1.PvDeviceLinkLost((global::PvDevice*)device);
        }
    }

    internal unsafe void Plug()
    {
        foreach (IntPtr device in mDevices)
        {
            Module1.PvDeviceLinkBack((global::PvDevice*)device);
        }
    }

    internal unsafe void SendEvent(ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte[] aData)
    {
        fixed (byte* data = aData)
        {
            foreach (IntPtr device in mDevices)
            {
                Module1.PvDeviceEventReceived((global::PvDevice*)device, aEventID, aChannel, aBlockID, aTimestamp, data, (uint)aData.Length);
            }
        }
    }
}
