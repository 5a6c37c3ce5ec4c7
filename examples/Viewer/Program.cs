/*
 * Opens a window filled by a DisplayEngine, maps keys to its zoom and region commands, and prints
 * its region and mouse callbacks to the console. It then tries to connect a PvDevice to the
 * address given as the first argument and shows either the parameter count or the error as a text
 * overlay. A generated pattern is displayed once the form appears, and both the pattern and the
 * device are disposed only after the message loop ends.
 */
using System;
using System.Windows.Forms;
using SellaVo;

namespace Viewer
{
    /// <summary>
    /// Shows a test pattern in a DisplayEngine and connects to the camera named on the command
    /// line. Keys: F fit, 1 one to one, O zoom out, R draw a region of interest.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] aArgs)
        {
            // KeyPreview lets the form's KeyDown handler see key presses even while the
            // DisplayEngine has the focus.
            Form form = new Form { Text = "Viewer", Width = 640, Height = 480, KeyPreview = true };
            DisplayEngine display = new DisplayEngine { Dock = DockStyle.Fill };
            form.Controls.Add(display);
            display.ROIChanged = aROI => Console.WriteLine("ROI changed: " + aROI);
            display.MouseOverPixel = (aX, aY) => Console.WriteLine("Mouse over pixel " + aX + ", " + aY);
            form.KeyDown += (aSender, aKey) =>
            {
                switch (aKey.KeyCode)
                {
                    case Keys.F: display.ZoomFit(); break;
                    case Keys.D1: display.Zoom1To1(); break;
                    case Keys.O: display.ZoomOut(); break;
                    case Keys.R: display.CreateROI(); break;
                }
            };

            PvDevice device = null;
            // With no argument the address is an empty string, and the connection is still
            // attempted.
            string address = aArgs.Length > 0 ? aArgs[0] : "";
            try
            {
                // If this throws, device stays null and the Dispose after the loop is skipped;
                // only PvException is caught here.
                device = PvDevice.CreateAndConnect(address);
                device.OnLinkDisconnected += aDevice => Console.WriteLine("Link disconnected");
                device.OnLinkReconnected += aDevice => Console.WriteLine("Link reconnected");
                display.SetTextOverlay(address + ": " + device.Parameters.Count + " parameters");
            }
            catch (PvException aException)
            {
                Console.WriteLine("Cannot connect to " + address + ": " + aException.Message);
                display.SetTextOverlay("Cannot connect to " + address + ": " + aException.Message);
            }

            using (PvBuffer pattern = CreatePattern(640, 480))
            {
                form.Shown += (aSender, aArgs2) => display.Display(pattern);
                Application.Run(form);
            }
            device?.Dispose();
        }

        /// <summary>
        /// An RGB8 test pattern: red grows to the right, green downwards, blue along the diagonal.
        /// </summary>
        private static unsafe PvBuffer CreatePattern(uint aWidth, uint aHeight)
        {
            PvBuffer buffer = new PvBuffer();
            buffer.Image.Alloc(aWidth, aHeight, PvPixelType.RGB8);
            byte* data = buffer.DataPointer;
            for (uint y = 0; y < aHeight; y++)
            {
                // Each RGB8 pixel takes three bytes and rows have no padding, so the pointer
                // simply runs on from one row to the next.
                for (uint x = 0; x < aWidth; x++, data += 3)
                {
                    // Red never reaches 255: for x = 639, 639 * 255 / 640 = 254.
                    data[0] = (byte)(x * 255 / aWidth);
                    data[1] = (byte)(y * 255 / aHeight);
                    // Blue forms diagonal stripes 32 pixels wide: for x = 10 and y = 30, 40 % 64 =
                    // 40, so blue is 0 there.
                    data[2] = (byte)((x + y) % 64 < 32 ? 255 : 0);
                }
            }
            return buffer;
        }
    }
}
