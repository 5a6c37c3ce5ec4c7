// Stand-in for the image half of the native library: results, pixel types, buffers, images and
// the buffer converter, doing the real work on native memory.
using SellaVo;

internal partial class Module1
{
    internal static unsafe global::PvResult* PvResultConstruct(global::PvResult* aThis, PvResultCode aCode)
    {
        aThis->mCode = (int)aCode;
        aThis->mInternalCode = 0u;
        aThis->mOSCode = 0u;
        *(long*)&aThis->mDescription = 0L;
        return aThis;
    }

    internal static unsafe int PvResultGetCode(global::PvResult* aThis)
    {
        return aThis->mCode;
    }

    internal static unsafe uint PvResultGetInternalCode(global::PvResult* aThis)
    {
        return aThis->mInternalCode;
    }

    internal static unsafe uint PvResultGetOSCode(global::PvResult* aThis)
    {
        return aThis->mOSCode;
    }

    internal static unsafe PvString* PvResultGetDescription(global::PvResult* aThis)
    {
        return &aThis->mDescription;
    }

    /// <summary>Bits 16 to 23 of the PFNC code.</summary>
    internal static uint PvPixelTypeGetPixelBitCount(global::PvPixelType aPixelType)
    {
        return ((uint)aPixelType >> 16) & 0xFFu;
    }

    /// <summary>Bits 24 to 31 of the PFNC code are 0x02 for colour, 0x01 for mono.</summary>
    internal static bool PvPixelTypeIsPixelColor(global::PvPixelType aPixelType)
    {
        return ((uint)aPixelType >> 24) == 0x02u;
    }

    /// <summary>More than 8 bits a channel: more than 8 bits a mono pixel, 32 a colour one.</summary>
    internal static bool PvPixelTypeIsPixelHighRes(global::PvPixelType aPixelType)
    {
        return PvPixelTypeGetPixelBitCount(aPixelType) > (PvPixelTypeIsPixelColor(aPixelType) ? 32u : 8u);
    }

    internal static unsafe global::PvBuffer* PvBufferConstruct(global::PvBuffer* aThis)
    {
        aThis->mImage.mWidth = 0u;
        aThis->mImage.mHeight = 0u;
        aThis->mImage.mPixelType = 0;
        aThis->mImage.mData = null;
        return aThis;
    }

    internal static unsafe void DestroyBuffer(global::PvBuffer* aThis)
    {
        PvBufferFree(aThis);
    }

    internal static unsafe global::PvImage* PvBufferGetImage(global::PvBuffer* aThis)
    {
        return &aThis->mImage;
    }

    internal static unsafe byte* PvBufferGetDataPointer(global::PvBuffer* aThis)
    {
        return aThis->mImage.mData;
    }

    /// <summary>Frees the pixel memory; the image is then empty (0 by 0).</summary>
    internal static unsafe void PvBufferFree(global::PvBuffer* aThis)
    {
        if (aThis->mImage.mData != null)
        {
            delete(aThis->mImage.mData, PvImageGetImageSize(&aThis->mImage));
        }
        PvBufferConstruct(aThis);
    }

    internal static unsafe uint PvImageGetWidth(global::PvImage* aThis)
    {
        return aThis->mWidth;
    }

    internal static unsafe uint PvImageGetHeight(global::PvImage* aThis)
    {
        return aThis->mHeight;
    }

    internal static unsafe global::PvPixelType PvImageGetPixelType(global::PvImage* aThis)
    {
        return aThis->mPixelType;
    }

    internal static unsafe byte* PvImageGetDataPointer(global::PvImage* aThis)
    {
        return aThis->mData;
    }

    internal static unsafe uint PvImageGetImageSize(global::PvImage* aThis)
    {
        return aThis->mWidth * aThis->mHeight * PvPixelTypeGetPixelBitCount(aThis->mPixelType) / 8u;
    }

    /// <summary>Replaces the pixel memory with a new, zeroed block for the given geometry.</summary>
    internal static unsafe global::PvResult* PvImageAlloc(global::PvImage* aThis, global::PvResult* aResult, uint aWidth, uint aHeight, global::PvPixelType aPixelType)
    {
        if (aWidth == 0u || aHeight == 0u || PvPixelTypeGetPixelBitCount(aPixelType) == 0u)
        {
            return PvResultConstruct(aResult, PvResultCode.INVALID_PARAMETER);
        }
        if (aThis->mData != null)
        {
            delete(aThis->mData, PvImageGetImageSize(aThis));
        }
        aThis->mWidth = aWidth;
        aThis->mHeight = aHeight;
        aThis->mPixelType = aPixelType;
        uint size = PvImageGetImageSize(aThis);
        aThis->mData = (byte*)@new(size);
        for (uint i = 0u; i < size; i++)
        {
            aThis->mData[i] = 0;
        }
        return PvResultConstruct(aResult, PvResultCode.OK);
    }

    internal static unsafe global::PvBufferConverter* PvBufferConverterConstruct(global::PvBufferConverter* aThis)
    {
        *(long*)aThis = 0L;
        return aThis;
    }

    internal static unsafe void DestroyBufferConverter(global::PvBufferConverter* aThis)
    {
    }

    /// <summary>
    /// Where each channel of an 8-bit pixel type sits: bytes a pixel, then the offsets of red,
    /// green, blue and alpha (-1: none; mono has one byte read as all three colours).
    /// </summary>
    private static bool GetLayout(global::PvPixelType aPixelType, out int aBytes, out int aRed, out int aGreen, out int aBlue, out int aAlpha)
    {
        aAlpha = -1;
        switch (aPixelType)
        {
        case global::PvPixelType.Mono8:
            aBytes = 1; aRed = 0; aGreen = 0; aBlue = 0;
            return true;
        case global::PvPixelType.RGB8:
            aBytes = 3; aRed = 0; aGreen = 1; aBlue = 2;
            return true;
        case global::PvPixelType.BGR8:
            aBytes = 3; aRed = 2; aGreen = 1; aBlue = 0;
            return true;
        case global::PvPixelType.RGBa8:
            aBytes = 4; aRed = 0; aGreen = 1; aBlue = 2; aAlpha = 3;
            return true;
        case global::PvPixelType.BGRa8:
            aBytes = 4; aRed = 2; aGreen = 1; aBlue = 0; aAlpha = 3;
            return true;
        default:
            aBytes = 0; aRed = 0; aGreen = 0; aBlue = 0;
            return false;
        }
    }

    internal static bool PvBufferConverter_IsConversionSupported(global::PvPixelType aSource, global::PvPixelType aDestination)
    {
        return GetLayout(aSource, out _, out _, out _, out _, out _) && GetLayout(aDestination, out _, out _, out _, out _, out _);
    }

    /// <summary>
    /// Converts every pixel of the source into the destination's type: mono is spread to all
    /// colours, colours to mono by their luma, alpha is copied or set to 255. The destination must
    /// already hold an image of the source's size.
    /// </summary>
    internal static unsafe global::PvResult* PvBufferConverterConvert(global::PvBufferConverter* aThis, global::PvResult* aResult, global::PvBuffer* aSource, global::PvBuffer* aDestination)
    {
        global::PvImage* src = &aSource->mImage;
        global::PvImage* dst = &aDestination->mImage;
        if (src->mData == null || dst->mData == null || src->mWidth != dst->mWidth || src->mHeight != dst->mHeight)
        {
            return PvResultConstruct(aResult, PvResultCode.INVALID_PARAMETER);
        }
        if (!GetLayout(src->mPixelType, out int srcBytes, out int srcRed, out int srcGreen, out int srcBlue, out int srcAlpha)
            || !GetLayout(dst->mPixelType, out int dstBytes, out int dstRed, out int dstGreen, out int dstBlue, out int dstAlpha))
        {
            return PvResultConstruct(aResult, PvResultCode.INVALID_DATA_FORMAT);
        }
        long count = (long)src->mWidth * src->mHeight;
        byte* s = src->mData;
        byte* d = dst->mData;
        for (long i = 0; i < count; i++, s += srcBytes, d += dstBytes)
        {
            byte red = s[srcRed];
            byte green = s[srcGreen];
            byte blue = s[srcBlue];
            if (dstBytes == 1)
            {
                d[0] = (byte)((red * 299 + green * 587 + blue * 114) / 1000);
                continue;
            }
            d[dstRed] = red;
            d[dstGreen] = green;
            d[dstBlue] = blue;
            if (dstAlpha >= 0)
            {
                d[dstAlpha] = srcAlpha >= 0 ? s[srcAlpha] : (byte)255;
            }
        }
        return PvResultConstruct(aResult, PvResultCode.OK);
    }
}
