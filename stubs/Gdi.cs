// Stand-in for Windows GDI, which does not exist under Mono: the device context and rectangle
// types that the display engine hands to it.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>A device context; the HDC value itself is the pointer.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HDC__
{
	private int unused;
}

/// <summary>The Win32 RECT.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct tagRECT
{
	public int left;
	public int top;
	public int right;
	public int bottom;
}

internal partial class Module1
{
	internal static unsafe int DrawTextW(HDC__* hdc, char* lpchText, int cchText, tagRECT* lprc, uint format)
	{
		throw new System.NotImplementedException();
	}

	internal static int DeleteObject(ulong ho)
	{
		throw new System.NotImplementedException();
	}
}
