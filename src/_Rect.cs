using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native rectangle of the display engine: 16 bytes, edges in pixels.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _Rect
{
	public int left;
	public int top;
	public int right;
	public int bottom;
}

/// <summary>
/// Native point of the display engine: 8 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _Point
{
	public int x;
	public int y;
}
