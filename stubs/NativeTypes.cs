// Stand-in for the native C++ library that the wrapper in src/ is built over, which is not in this
// repository: the layouts of its objects. Each is opaque to the wrapper, which reaches it only
// through the functions on Module1; sizes are the ones the wrapper passes to Module1.delete.
// Objects that need managed state keep a GCHandle in their first 8 bytes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>Native pixel type: the same PFNC codes as SellaVo.PvPixelType.</summary>
internal enum PvPixelType
{
	Mono8 = 0x01080001,
	Mono16 = 0x01100007,
	RGB8 = 0x02180014,
	BGR8 = 0x02180015,
	RGBa8 = 0x02200016,
	BGRa8 = 0x02200017
}

/// <summary>Native result: a code (numbered as SellaVo.PvResultCode), two detail codes and a description.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct PvResult
{
	internal int mCode;
	internal uint mInternalCode;
	internal uint mOSCode;
	internal PvString mDescription;
}

/// <summary>Native image: geometry, pixel type and the pixel memory it owns (null when none).</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal unsafe struct PvImage
{
	internal uint mWidth;
	internal uint mHeight;
	internal PvPixelType mPixelType;
	internal byte* mData;
}

/// <summary>Native buffer: holds one image.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct PvBuffer
{
	internal PvImage mImage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvBufferConverter
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvStringList
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvSerialBridge
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvAcquisitionStateManager
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct PvConfigurationReader
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct PvConfigurationWriter
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvBraverelCompressed
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvChunkData
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvRawData
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvSerialPort
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvStatistics
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvStream
{
	private long mReserved;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PvStreamBase
{
	private long mReserved;
}
