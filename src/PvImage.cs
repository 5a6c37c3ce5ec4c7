namespace SellaVo;

/// <summary>
/// Holds a raw native pointer without owning it and never frees it; the native image must outlive
/// this wrapper.
/// </summary>
public class PvImage
{
    private unsafe global::PvImage* mThis;

    internal unsafe PvImage(global::PvImage* aThis)
    {
        mThis = aThis;
    }

    internal unsafe global::PvImage* GetThis()
    {
        return mThis;
    }

    public unsafe uint Width => Module1.PvImageGetWidth(mThis);

    public unsafe uint Height => Module1.PvImageGetHeight(mThis);

    /// <summary>
    /// Bytes of pixel data: width times height times the pixel type's bits, over 8.
    /// </summary>
    public unsafe uint ImageSize => Module1.PvImageGetImageSize(mThis);

    public unsafe PvPixelType PixelType => (PvPixelType)Module1.PvImageGetPixelType(mThis);

    public unsafe byte* DataPointer => Module1.PvImageGetDataPointer(mThis);

    /// <summary>
    /// Replaces the image's pixel memory with a zeroed block of the given geometry.
    /// </summary>
    public unsafe PvResult Alloc(uint aWidth, uint aHeight, PvPixelType aPixelType)
    {
        global::PvResult result;
        return new PvResult(Module1.PvImageAlloc(mThis, &result, aWidth, aHeight, (global::PvPixelType)aPixelType));
    }
}
