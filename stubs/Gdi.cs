// Stand-in for Windows GDI, which does not exist under Mono: the device context and rectangle
// types that the display engine hands to it, and the GDI calls it makes, drawing with
// System.Drawing on the HDC it is given (an HDC from Graphics.GetHdc). A font handle is a GCHandle
// to a System.Drawing.Font. One text state (selected font, text colour) serves every DC: the
// display engine sets it right before each DrawTextW.
using System;
using System.Drawing;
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
	private static ulong s_selectedFont;

	private static uint s_textColor;

	/// <summary>
	/// Draws as DT_LEFT | DT_TOP | DT_NOCLIP, the format the display engine passes: from the
	/// rectangle's top left, unclipped, transparent. Returns the text's height.
	/// </summary>
	internal static unsafe int DrawTextW(HDC__* hdc, char* lpchText, int cchText, tagRECT* lprc, uint format)
	{
		Font font = (Font)GCHandle.FromIntPtr(new IntPtr((long)s_selectedFont)).Target;
		string text = new string(lpchText, 0, cchText);
		using (Graphics graphics = Graphics.FromHdc(new IntPtr(hdc)))
		using (SolidBrush brush = new SolidBrush(ColorTranslator.FromWin32((int)s_textColor)))
		{
			graphics.DrawString(text, font, brush, lprc->left, lprc->top);
			return (int)Math.Ceiling(graphics.MeasureString(text, font).Height);
		}
	}

	/// <summary>A font of the default sans-serif family; the height is in pixels, its sign ignored.</summary>
	internal static ulong CreateFontW(int cHeight)
	{
		return (ulong)(long)GCHandle.ToIntPtr(GCHandle.Alloc(new Font(FontFamily.GenericSansSerif, Math.Abs(cHeight), GraphicsUnit.Pixel)));
	}

	/// <summary>Returns the font selected before.</summary>
	internal static unsafe ulong SelectObject(HDC__* hdc, ulong h)
	{
		ulong previous = s_selectedFont;
		s_selectedFont = h;
		return previous;
	}

	/// <summary>The colour is a COLORREF (0x00BBGGRR); returns the one set before.</summary>
	internal static unsafe uint SetTextColor(HDC__* hdc, uint color)
	{
		uint previous = s_textColor;
		s_textColor = color;
		return previous;
	}

	internal static int DeleteObject(ulong ho)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr((long)ho));
		((Font)handle.Target).Dispose();
		handle.Free();
		return 1;
	}
}
