// Stand-in for the native C++ library: the layouts of its device and GenICam objects, and of the
// device information and interfaces that list the devices.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native device: the stand-in camera it is connected to (a GCHandle, null target when none), its
/// type (numbered as SellaVo.PvDeviceType), the event sink it reports to and its parameters.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal unsafe struct PvDevice
{
	internal HandleSlot mCamera;
	internal int mType;
	internal NativePvDeviceEventSink* mSink;
	internal PvGenParameterArray mParameters;
}

/// <summary>Native device information: its type (numbered as SellaVo.PvDeviceInfoType) and display ID.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct PvDeviceInfo
{
	internal int mType;
	internal PvString mDisplayID;
}

/// <summary>Native interface: its display ID and the information of the devices it reaches.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal unsafe struct PvInterface
{
	internal PvString mDisplayID;
	internal uint mDeviceCount;
	internal PvDeviceInfo* mDeviceInfos;
}

/// <summary>Native parameter array: its parameters, side by side.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct PvGenParameterArray
{
	internal uint mCount;
	internal PvGenParameter* mItems;
}

/// <summary>
/// Native GenICam parameter: its type (numbered as SellaVo.PvGenType), the id of the event that
/// carries it (-1: none), its name and, for an enumeration, its entries.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal unsafe struct PvGenParameter
{
	internal int mType;
	internal int mEventID;
	internal PvString mName;
	internal long mEntriesCount;
	internal PvGenEnumEntry* mEntries;
}

/// <summary>Native list of parameters, walked with GetFirst and GetNext.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct PvGenParameterList
{
	internal PvGenParameter** mItems;
	internal uint mSize;
	internal uint mNext;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct PvGenEnumEntry
{
	internal PvString mName;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenCategory
{
	internal long mHandle;
}
