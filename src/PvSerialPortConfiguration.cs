using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size=16)]
[NativeCppClass]
internal struct PvSerialPortConfiguration
{
    /// <summary>
    /// Placeholder field; the declared Size of 16 sets the layout to match the native object.
    /// </summary>
    private int mData;

    [SpecialName]
    unsafe public static void Apply(PvSerialPortConfiguration* aThis)
    {
        // aThis must point to a live native configuration.
        Module1.PvSerialPortConfiguration_Apply(aThis);
    }
}
