using System.Runtime.InteropServices;

namespace SellaVo;

public class PvPixelTypeHelper
{
    public static uint GetPixelBitCount(PvPixelType aPixelType)
    {
        return Module1.PvPixelTypeGetPixelBitCount((global::PvPixelType)aPixelType);
    }

    /// <summary>
    /// Converts the native bool result to a managed bool through an int step.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsPixelColor(PvPixelType aPixelType)
    {
        int num;
        if (!Module1.PvPixelTypeIsPixelColor((global::PvPixelType)aPixelType))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        bool isColor = num != 0;
        return isColor;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsPixelHighRes(PvPixelType aPixelType)
    {
        int num;
        if (!Module1.PvPixelTypeIsPixelHighRes((global::PvPixelType)aPixelType))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        bool isHighRes = num != 0;
        return isHighRes;
    }
}
