/*
 * Pins the text of PvResult as the code name alone, or "CODE: description" when a description is
 * present, and checks that PvException uses that text as its message. It also checks that a result
 * returned by a native call keeps its code with an empty description, and that creating a PvBuffer
 * initializes Module1.
 */
using Xunit;

namespace SellaVo.Tests;

public class ResultTests
{
    [Fact]
    public void ResultTextIsTheCodeNameAndAnyDescription()
    {
        Assert.Equal("NOT_FOUND", new PvResult(PvResultCode.NOT_FOUND).ToString());
        // An empty description reads as no description, leaving no trailing colon.
        Assert.Equal("NOT_FOUND", new PvResult(PvResultCode.NOT_FOUND, "").ToString());
        Assert.Equal("GENERIC_ERROR: timeout", new PvResult(PvResultCode.GENERIC_ERROR, "timeout").ToString());
    }

    [Fact]
    public void ExceptionMessageIsTheResultText()
    {
        Assert.Equal("INVALID_PARAMETER", new PvException(PvResultCode.INVALID_PARAMETER).Message);
        PvException exception = new PvException(new PvResult(PvResultCode.NOT_FOUND, "no camera"));
        Assert.Equal("NOT_FOUND: no camera", exception.Message);
        Assert.Equal(PvResultCode.NOT_FOUND, exception.Result.Code);
    }

    [Fact]
    public unsafe void NativeResultIsCopied()
    {
        using (PvBuffer buffer = new PvBuffer())
        {
            // Allocating with a zero dimension returns INVALID_PARAMETER instead of throwing.
            PvResult result = buffer.Image.Alloc(0, 1, PvPixelType.Mono8);
            Assert.Equal(PvResultCode.INVALID_PARAMETER, result.Code);
            Assert.Equal("", result.Description);
        }
    }

    [Fact]
    public void ModuleIsLoadedOnFirstUse()
    {
        using (new PvBuffer())
        {
            // Creating the PvBuffer above must be enough to run the module's initialization.
            Assert.True(Module1.IsInitialized());
            Assert.True(Module1.HasLockObject());
        }
    }
}
