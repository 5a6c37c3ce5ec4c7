// Stand-in for the cameras themselves, in process: the GigE Vision and USB3 Vision cameras that
// stubs/StandInDevices.xml, copied beside the assembly, lists with their addresses, their control
// register and their features. Tests unplug and plug a camera and make it send events through this
// internal API. The cameras' features, and the network adapter and USB host controller that list
// the cameras, are built once in native memory and live as long as the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SellaVo;

internal class StandInCamera
{
    /// <summary>
    /// The feature elements' names, numbered as SellaVo.PvGenType; set before the cameras are made.
    /// </summary>
    private static readonly string[] sTypes = { "Integer", "Enumeration", "Boolean", "String", "Command", "Float", "Register" };

    /// <summary>
    /// The file's place is found from the assembly's own, not from a shadow copy of it.
    /// </summary>
    internal static readonly string FilePath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInCamera).Assembly.CodeBase).LocalPath), "StandInDevices.xml");

    internal static readonly List<StandInCamera> All = XDocument.Load(FilePath).Root.Elements().Select(aCamera => new StandInCamera(aCamera)).ToList();

    internal static readonly unsafe global::PvInterface* NetworkAdapter = MakeInterface("Stand-in network adapter", PvDeviceType.DeviceGEV);

    internal static readonly unsafe global::PvInterface* USBHostController = MakeInterface("Stand-in USB host controller", PvDeviceType.DeviceU3V);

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

    internal global::PvGenParameterArray mFeatures;

    private unsafe StandInCamera(XElement aCamera)
    {
        mType = aCamera.Name == "USB3VisionCamera" ? PvDeviceType.DeviceU3V : PvDeviceType.DeviceGEV;
        mName = (string)aCamera.Attribute("Name");
        mIPAddress = (string)aCamera.Attribute("IPAddress");
        mMACAddress = (string)aCamera.Attribute("MACAddress");
        mGUID = (string)aCamera.Attribute("GUID");
        mControlAddress = Convert.ToInt64((string)aCamera.Attribute("ControlAddress"), 16);
        mControlValue = BitConverter.GetBytes(Convert.ToUInt32((string)aCamera.Attribute("ControlValue"), 16));
        mControlRegister = new byte[mControlValue.Length];
        XElement[] features = aCamera.Elements().ToArray();
        mFeatures.mCount = (uint)features.Length;
        mFeatures.mItems = (global::PvGenParameter*)Module1.@new((ulong)(features.Length * sizeof(global::PvGenParameter)));
        for (int i = 0; i < features.Length; i++)
        {
            global::PvGenParameter* feature = &mFeatures.mItems[i];
            feature->mType = Array.IndexOf(sTypes, features[i].Name.LocalName);
            feature->mEventID = (int?)features[i].Attribute("Event") ?? -1;
            ConstructString(&feature->mName, (string)features[i].Attribute("Name"));
            XElement[] entries = features[i].Elements("Entry").ToArray();
            feature->mEntriesCount = entries.Length;
            feature->mEntries = (global::PvGenEnumEntry*)Module1.@new((ulong)(entries.Length * sizeof(global::PvGenEnumEntry)));
            for (int j = 0; j < entries.Length; j++)
            {
                ConstructString(&feature->mEntries[j].mName, (string)entries[j].Attribute("Name"));
            }
        }
    }

    /// <summary>
    /// An interface that lists the cameras of that device type, each by its name.
    /// </summary>
    private static unsafe global::PvInterface* MakeInterface(string aDisplayID, PvDeviceType aType)
    {
        StandInCamera[] cameras = All.Where(aCamera => aCamera.mType == aType).ToArray();
        global::PvInterface* result = (global::PvInterface*)Module1.@new((ulong)sizeof(global::PvInterface));
        ConstructString(&result->mDisplayID, aDisplayID);
        result->mDeviceCount = (uint)cameras.Length;
        result->mDeviceInfos = (global::PvDeviceInfo*)Module1.@new((ulong)(cameras.Length * sizeof(global::PvDeviceInfo)));
        for (int i = 0; i < cameras.Length; i++)
        {
            result->mDeviceInfos[i].mType = (int)(aType == PvDeviceType.DeviceGEV ? PvDeviceInfoType.GEV : PvDeviceInfoType.U3V);
            ConstructString(&result->mDeviceInfos[i].mDisplayID, cameras[i].mName);
        }
        return result;
    }

    private static unsafe void ConstructString(PvString* aThis, string aText)
    {
        fixed (char* chars = aText)
        {
            Module1.PvStringConstruct(aThis, chars);
        }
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

    /// <summary>
    /// The camera is back on its link: each of its devices takes control of it again.
    /// </summary>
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
