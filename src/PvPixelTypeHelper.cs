/*
 * Static queries on pixel types. Each casts the managed enum to the native one by value and passes
 * it to a native helper, so both enums must use the same numbers.
 */
using System.Runtime.InteropServices;

namespace SellaVo;

public class PvPixelTypeHelper
{
    public static uint GetPixelBitCount(PvPixelType aPixelType)
    {
        return Module1.PvPixelTypeGetPixelBitCount((global::PvPixelType)aPixelType);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsPixelColor(PvPixelType aPixelType)
    {
        return Module1.PvPixelTypeIsPixelColor((global::PvPixelType)aPixelType);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsPixelHighRes(PvPixelType aPixelType)
    {
        return Module1.PvPixelTypeIsPixelHighRes((global::PvPixelType)aPixelType);
    }
}
