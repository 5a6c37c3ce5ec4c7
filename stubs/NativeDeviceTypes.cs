// Stand-in for the native C++ library: the layouts of its device and GenICam objects. Each keeps
// a GCHandle to its managed state in its first 8 bytes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native device: the stand-in camera it is connected to (a GCHandle, null target when none), its
/// type (numbered as SellaVo.PvDeviceType) and the event sink it reports to.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal unsafe struct PvDevice
{
	internal HandleSlot mCamera;
	internal int mType;
	internal NativePvDeviceEventSink* mSink;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvDeviceInfo
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvInterface
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenParameterArray
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenParameter
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenParameterList
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenEnumEntry
{
	internal long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvGenCategory
{
	internal long mHandle;
}

internal partial class Module1
{
	internal static unsafe uint PvGenParameterListGetSize(PvGenParameterList* aThis)
	{
		throw new System.NotImplementedException();
	}

	internal static unsafe PvGenParameter* PvGenParameterListGetFirst(PvGenParameterList* aThis)
	{
		throw new System.NotImplementedException();
	}

	internal static unsafe PvGenParameter* PvGenParameterListGetNext(PvGenParameterList* aThis)
	{
		throw new System.NotImplementedException();
	}
}
