/*
 * Exercises PvBuffer, PvBufferConverter and PvPixelTypeHelper on images of one or two pixels, so
 * that each conversion can be checked byte for byte. Filled allocates an image and writes the
 * given bytes from its start; Bytes reads back ImageSize bytes. Converting refuses a destination
 * whose size or pixel type does not fit, and leaves its bytes unchanged.
 */
using Xunit;

namespace SellaVo.Tests;

public class ImageTests
{
    private static unsafe PvBuffer Filled(PvPixelType aPixelType, uint aWidth, uint aHeight, params byte[] aBytes)
    {
        PvBuffer buffer = new PvBuffer();
        buffer.Image.Alloc(aWidth, aHeight, aPixelType);
        for (int i = 0; i < aBytes.Length; i++)
        {
            // Only the bytes given are written; a destination built with none keeps whatever Alloc
            // left in it.
            buffer.DataPointer[i] = aBytes[i];
        }
        return buffer;
    }

    private static unsafe byte[] Bytes(PvBuffer aBuffer)
    {
        byte[] bytes = new byte[aBuffer.Image.ImageSize];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = aBuffer.DataPointer[i];
        }
        return bytes;
    }

    [Fact]
    public void RGB8ConvertsToBGRa8()
    {
        using (PvBuffer source = Filled(PvPixelType.RGB8, 2, 1, 10, 20, 30, 40, 50, 60))
        using (PvBuffer destination = Filled(PvPixelType.BGRa8, 2, 1))
        using (PvBufferConverter converter = new PvBufferConverter())
        {
            Assert.Equal(PvResultCode.OK, converter.Convert(source, destination).Code);
            // RGB8 to BGRa8 swaps red and blue and adds an alpha of 255: (10, 20, 30) becomes 30,
            // 20, 10, 255.
            Assert.Equal(new byte[] { 30, 20, 10, 255, 60, 50, 40, 255 }, Bytes(destination));
        }
    }

    [Fact]
    public void Mono8ConvertsToBGRa8AsGrey()
    {
        using (PvBuffer source = Filled(PvPixelType.Mono8, 1, 2, 7, 200))
        using (PvBuffer destination = Filled(PvPixelType.BGRa8, 1, 2))
        using (PvBufferConverter converter = new PvBufferConverter())
        {
            Assert.Equal(PvResultCode.OK, converter.Convert(source, destination).Code);
            // Each Mono8 byte fills blue, green and red alike, with alpha 255.
            Assert.Equal(new byte[] { 7, 7, 7, 255, 200, 200, 200, 255 }, Bytes(destination));
        }
    }

    [Fact]
    public void BGRa8ConvertsToMono8ByLumaAndRGBa8KeepsAlpha()
    {
        using (PvBuffer source = Filled(PvPixelType.BGRa8, 1, 1, 0, 0, 100, 9))
        using (PvBuffer mono = Filled(PvPixelType.Mono8, 1, 1))
        using (PvBuffer rgba = Filled(PvPixelType.RGBa8, 1, 1))
        using (PvBufferConverter converter = new PvBufferConverter())
        {
            Assert.Equal(PvResultCode.OK, converter.Convert(source, mono).Code);
            // Only red is non-zero (B 0, G 0, R 100), so the grey value 29 comes from red's weight
            // alone.
            Assert.Equal(new byte[] { 29 }, Bytes(mono));
            Assert.Equal(PvResultCode.OK, converter.Convert(source, rgba).Code);
            // To RGBa8 the colour bytes are reordered and the source alpha 9 is kept, not replaced
            // with 255.
            Assert.Equal(new byte[] { 100, 0, 0, 9 }, Bytes(rgba));
        }
    }

    [Fact]
    public void DestinationOfAnotherSizeOrTypeIsRefusedAndNotWritten()
    {
        using (PvBuffer source = Filled(PvPixelType.RGB8, 2, 1, 1, 2, 3, 4, 5, 6))
        using (PvBuffer smaller = Filled(PvPixelType.BGRa8, 1, 1, 9, 9, 9, 9))
        using (PvBuffer empty = new PvBuffer())
        using (PvBuffer deep = Filled(PvPixelType.Mono16, 2, 1))
        using (PvBufferConverter converter = new PvBufferConverter())
        {
            // A 1 by 1 destination for a 2 by 1 source is refused, and its bytes stay 9.
            Assert.Equal(PvResultCode.INVALID_PARAMETER, converter.Convert(source, smaller).Code);
            Assert.Equal(new byte[] { 9, 9, 9, 9 }, Bytes(smaller));
            // An unallocated buffer is refused as INVALID_PARAMETER. A Mono16 destination of the
            // right size is refused as INVALID_DATA_FORMAT instead.
            Assert.Equal(PvResultCode.INVALID_PARAMETER, converter.Convert(source, empty).Code);
            Assert.Equal(PvResultCode.INVALID_DATA_FORMAT, converter.Convert(source, deep).Code);
        }
    }

    [Fact]
    public void ConversionIsSupportedBetween8BitTypesOnly()
    {
        Assert.True(PvBufferConverter.IsConversionSupported(PvPixelType.RGB8, PvPixelType.BGRa8));
        // Mono16 is unsupported as a source or as a destination.
        Assert.False(PvBufferConverter.IsConversionSupported(PvPixelType.Mono16, PvPixelType.BGRa8));
        Assert.False(PvBufferConverter.IsConversionSupported(PvPixelType.RGB8, PvPixelType.Mono16));
    }

    [Fact]
    public unsafe void FreeEmptiesTheImage()
    {
        using (PvBuffer buffer = Filled(PvPixelType.RGB8, 4, 3))
        {
            // RGB8 takes 3 bytes per pixel, so 4 × 3 × 3 = 36.
            Assert.Equal(36u, buffer.Image.ImageSize);
            buffer.Free();
            Assert.True(buffer.DataPointer == null);
            Assert.Equal(0u, buffer.Image.Width);
            Assert.Equal(0u, buffer.Image.ImageSize);
        }
    }

    [Fact]
    public void PixelTypeHelperReadsThePixelTypeCode()
    {
        // The expected counts, 8, 16 and 24, match the second-highest byte of each code: 0x08,
        // 0x10 and 0x18.
        Assert.Equal(8u, PvPixelTypeHelper.GetPixelBitCount(PvPixelType.Mono8));
        Assert.False(PvPixelTypeHelper.IsPixelColor(PvPixelType.Mono8));
        Assert.False(PvPixelTypeHelper.IsPixelHighRes(PvPixelType.Mono8));
        Assert.Equal(16u, PvPixelTypeHelper.GetPixelBitCount(PvPixelType.Mono16));
        Assert.False(PvPixelTypeHelper.IsPixelColor(PvPixelType.Mono16));
        // Only the 16-bit type counts as high resolution.
        Assert.True(PvPixelTypeHelper.IsPixelHighRes(PvPixelType.Mono16));
        Assert.Equal(24u, PvPixelTypeHelper.GetPixelBitCount(PvPixelType.RGB8));
        Assert.True(PvPixelTypeHelper.IsPixelColor(PvPixelType.RGB8));
        Assert.False(PvPixelTypeHelper.IsPixelHighRes(PvPixelType.RGB8));
    }
}
