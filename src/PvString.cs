/*
 * An opaque 32-byte value for a native string. DestroyString passes it to native destruction code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct PvString
{
	private long mStorage;

	[SpecialName]
	public static unsafe void DestroyString(PvString* aThis)
	{
		Module1.DestroyNativeString(aThis);
	}
}
