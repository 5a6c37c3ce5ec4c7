/*
 * Exercises DisplayEngine on a real, shown form: drawing images into its internal BGRa8 buffer,
 * refusing unsupported or empty images, zoom and scroll ranges, the text overlay, and mapping
 * mouse positions to image pixels. Each test sizes the form so that the display area is 200 by
 * 150. Test images hold byte i equal to i % 251, so any pixel's expected value can be worked out
 * from its offset. The tests call Refresh before reading state, and the results they check are
 * read only after it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SellaVo.Tests;

public class DisplayEngineTests
{
    /// <summary>A shown form whose display area (client less the scroll bars) is 200 by 150.</summary>
    private static Form Shown(out DisplayEngine aEngine)
    {
        aEngine = new DisplayEngine { Dock = DockStyle.Fill };
        Form form = new Form();
        form.Controls.Add(aEngine);
        // The client is widened by the scroll bars' thickness so that, once they show, 200 by 150
        // is left for the image.
        form.ClientSize = new Size(200 + aEngine.VerticalScroll.Width, 150 + aEngine.HorizontalScroll.Height);
        form.Show();
        // Lets the form handle its pending messages, such as layout and the first paint, before
        // the test acts on the control.
        Application.DoEvents();
        return form;
    }

    private static unsafe PvBuffer Image(PvPixelType aPixelType, uint aWidth, uint aHeight)
    {
        PvBuffer buffer = new PvBuffer();
        buffer.Image.Alloc(aWidth, aHeight, aPixelType);
        for (uint i = 0; i < buffer.Image.ImageSize; i++)
        {
            // Values cycle from 0 to 250, e.g. byte 11 is 11 and byte 260 is 9.
            buffer.DataPointer[i] = (byte)(i % 251);
        }
        return buffer;
    }

    private static int Range(ScrollBar aBar)
    {
        // A scroll bar's Value can go up to Maximum minus LargeChange plus 1, so this is how far
        // it can scroll. A 500-pixel-wide image in a 200-pixel area at 1:1 gives 300.
        return aBar.Maximum - aBar.LargeChange + 1;
    }

    [Fact]
    public unsafe void Mono8LargerThanTheControlIsShownAsBGRa8Grey()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 500, 400))
        {
            Assert.Equal(PvResultCode.OK, engine.Display(image).Code);
            engine.Refresh();
            // A Mono8 image is kept at its own size, not the control's, and each pixel becomes
            // grey, with blue, green and red equal to the source byte and alpha 255.
            Assert.Equal(PvPixelType.BGRa8, engine.InternalBuffer.Image.PixelType);
            Assert.Equal(500u, engine.InternalBuffer.Image.Width);
            byte* pixels = engine.InternalBuffer.DataPointer;
            for (int i = 0; i < 500 * 400; i++)
            {
                byte grey = (byte)(i % 251);
                Assert.True(pixels[4 * i] == grey && pixels[4 * i + 1] == grey && pixels[4 * i + 2] == grey && pixels[4 * i + 3] == 255);
            }
        }
    }

    [Fact]
    public unsafe void Mono16IsRefusedAndTheLastImageStays()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 4, 3))
        using (PvBuffer deep = Image(PvPixelType.Mono16, 8, 8))
        {
            engine.Display(image);
            // Mono16 is refused with GENERIC_ERROR, and the buffer still holds the earlier 4 by 3
            // image: pixel 11's blue byte, at offset 44, is 11.
            Assert.Equal(PvResultCode.GENERIC_ERROR, engine.Display(deep).Code);
            Assert.Equal(4u, engine.InternalBuffer.Image.Width);
            Assert.Equal(11, engine.InternalBuffer.DataPointer[4 * 11]);
        }
    }

    [Fact]
    public void ImageOfZeroWidthIsAnInvalidDataFormat()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer empty = new PvBuffer())
        {
            // A PvBuffer that was never allocated has width 0.
            Assert.Equal(PvResultCode.INVALID_DATA_FORMAT, engine.Display(empty).Code);
        }
    }

    [Fact]
    public unsafe void ClearFreesTheInternalBuffer()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 4, 3))
        {
            engine.Display(image);
            engine.Clear();
            engine.Refresh();
            // After Clear and a repaint, the internal buffer no longer has pixel memory.
            Assert.True(engine.InternalBuffer.DataPointer == null);
        }
    }

    [Fact]
    public void OneToOneScrollsAndCentersWhileFitHasNoRange()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 500, 400))
        {
            engine.Display(image);
            engine.Zoom1To1();
            engine.Refresh();
            // At 1:1 the ranges are the image less the display area: 500 − 200 = 300 and 400 − 150
            // = 250.
            Assert.Equal(300, Range(engine.HorizontalScroll));
            Assert.Equal(250, Range(engine.VerticalScroll));
            // CenterHere centres on the client rectangle, scroll bars included: 216 by 166.
            engine.CenterHere(150, 125);
            Assert.Equal(150 - 108, engine.HorizontalScroll.Value);
            Assert.Equal(125 - 83, engine.VerticalScroll.Value);
            engine.ZoomFit();
            engine.Refresh();
            // ZoomFit scales the image into the display area, so neither bar can scroll.
            Assert.Equal(0, Range(engine.HorizontalScroll));
            Assert.Equal(0, Range(engine.VerticalScroll));
        }
    }

    /// <summary>Draws the control to a bitmap and counts the rows holding a pixel of the colour.</summary>
    private static int RowsIn(DisplayEngine aEngine, Color aColour)
    {
        aEngine.Refresh();
        // DrawToBitmap renders the control as it paints itself. Counting rows rather than pixels
        // measures how tall the drawn text is.
        using (Bitmap frame = new Bitmap(aEngine.Width, aEngine.Height))
        {
            aEngine.DrawToBitmap(frame, new Rectangle(Point.Empty, frame.Size));
            int rows = 0;
            for (int y = 0; y < frame.Height; y++)
            {
                for (int x = 0; x < frame.Width; x++)
                {
                    // ToArgb is compared because Color equality also compares how the colour was
                    // named, so Color.Red would not equal the same colour read back from a bitmap.
                    if (frame.GetPixel(x, y).ToArgb() == aColour.ToArgb())
                    {
                        rows++;
                        // One match is enough to count the row.
                        break;
                    }
                }
            }
            return rows;
        }
    }

    [Fact]
    public void OverlayTextIsDrawnInItsColour()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 200, 150))
        {
            engine.SetTextOverlay("WWW");
            engine.SetTextOverlayColor(Color.Red);
            engine.SetTextOverlaySize(24);
            engine.Display(image);
            // The grey image never has pure red, since its red, green and blue are always equal,
            // so every red row is overlay text.
            Assert.True(RowsIn(engine, Color.Red) > 10);
        }
    }

    [Fact]
    public void FontSizeZeroKeepsTheFont()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 200, 150))
        {
            engine.SetTextOverlay("WWW");
            engine.SetTextOverlayColor(Color.Red);
            engine.SetTextOverlaySize(30);
            engine.Display(image);
            int rows = RowsIn(engine, Color.Red);
            // Size 0 is accepted with OK but leaves the 30-point font as it was, so the same
            // number of red rows is drawn.
            Assert.Equal(PvResultCode.OK, engine.SetTextOverlaySize(0).Code);
            Assert.Equal(rows, RowsIn(engine, Color.Red));
        }
    }

    [Fact]
    public void DragAfterCreateROIGivesTheROIInImagePixels()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 400, 300))
        {
            Rectangle roi = Rectangle.Empty;
            engine.ROIChanged = r => roi = r;
            engine.Display(image);
            engine.Refresh();
            engine.CreateROI();
            // The handlers are called directly, with the drag running from (60, 50) up and left to
            // (10, 20). The 400 by 300 image in the 200 by 150 area doubles each point, and the
            // corners are put in order, giving 20, 40 to 120, 100.
            engine.OnMouseDown(engine, new MouseEventArgs(MouseButtons.Left, 1, 60, 50, 0));
            engine.OnMouseMove(engine, new MouseEventArgs(MouseButtons.Left, 0, 10, 20, 0));
            engine.OnMouseUp(engine, new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0));
            Assert.Equal(Rectangle.FromLTRB(20, 40, 120, 100), roi);
        }
    }

    [Fact]
    public void MouseOverPixelCountsTheScrollPosition()
    {
        using (Form form = Shown(out DisplayEngine engine))
        using (PvBuffer image = Image(PvPixelType.Mono8, 500, 400))
        {
            Point pixel = Point.Empty;
            engine.MouseOverPixel = (x, y) => pixel = new Point(x, y);
            engine.Display(image);
            engine.Zoom1To1();
            engine.Refresh();
            engine.CenterHere(150, 125);
            engine.Refresh();
            engine.OnMouseMove(engine, new MouseEventArgs(MouseButtons.None, 0, 10, 20, 0));
            // Scrolled by 42 on each axis at 1:1 (see CenterHere above), control point (10, 20)
            // lies over image pixel (52, 62).
            Assert.Equal(new Point(10 + 42, 20 + 42), pixel);
        }
    }
}
