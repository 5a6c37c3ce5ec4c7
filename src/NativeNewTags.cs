/*
 * Declares eleven field-less struct types, each named __clr_placement_new_t and nested in its own
 * outer struct. Because the names are nested, they don't clash, and each one is a separate type. A
 * value of one of these types carries nothing, so only its type matters when an overload is
 * chosen.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Tags that pick one PlacementNew overload of Module1; they carry no data.

internal struct NativeNewTagOne
{
	/// <summary>
	/// Size = 1 gives the empty struct the single byte that C++ requires of every complete object.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

/// <summary>
/// This has the same shape as NativeNewTagOne; only the enclosing struct differs, and that is what
/// makes the nested type distinct.
/// </summary>
internal struct NativeNewTagTwo
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagThree
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagFour
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagFive
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagSix
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagSeven
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagEight
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagNine
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

internal struct NativeNewTagTen
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}

/// <summary>
/// A further overload needs a new outer struct, because reusing an existing one would give two
/// overloads the same parameter type.
/// </summary>
internal struct NativeNewTagEleven
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t
	{
	}
}
