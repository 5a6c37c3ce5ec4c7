using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Each slot is the 8-byte field of a native object that holds a GCHandle (see Module1).

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct HandleSlot
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ErrorMessageHandle
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct EventHandlerHandle
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LinkReconnectedHandle
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LinkDisconnectedHandle
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DeviceFoundHandle
{
	private long mHandle;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AcquisitionStateHandle
{
	private long mHandle;
}

/// <summary>
/// The start-up state of the native side of the module.
/// </summary>
internal enum __scrt_native_startup_state
{
	uninitialized = 0,
	initializing = 1,
	initialized = 2
}

/// <summary>
/// Holds the native device information that a managed PvDeviceInfo wraps.
/// </summary>
internal unsafe class PvDeviceInfo_ThisPtr
{
	internal global::PvDeviceInfo* ptr;

	internal PvDeviceInfo_ThisPtr(global::PvDeviceInfo* aPtr)
	{
		ptr = aPtr;
	}
}
