/*
 * Checks that ZXingManager decodes whatever barcode the device's camera image shows. CameraFrame
 * draws a code with ZXing.Net's writer and copies it pixel by pixel into a gray PNG in the temp
 * folder. Its path becomes Device.CameraImage before any scan runs.
 */
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using BigGustave;
using BririDex.Shared.Core.Integration.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using Xunit;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 32: ZXingManager reads the code in the camera's frame.
    [Collection("Device")]
    public class BarcodeScanTests : DeviceTest
    {
        // The camera sees the barcode that ZXing.Net draws, as a PNG file.
        static string CameraFrame(string sText, BarcodeFormat eFormat)
        {
            Bitmap oBitmap = new BarcodeWriter { Format = eFormat, Options = new EncodingOptions { Width = 280, Height = 280, Margin = 2 } }.Write(sText);
            PngBuilder oPng = PngBuilder.Create(oBitmap.Width, oBitmap.Height, false);
            for (int y = 0; y < oBitmap.Height; y++)
                for (int x = 0; x < oBitmap.Width; x++)
                {
                    // Each pixel is cast straight to a byte and used for all three channels, so
                    // the PNG is gray; the cast keeps only the low eight bits of the value
                    // GetPixel returns.
                    byte bGray = (byte)oBitmap.GetPixel(x, y);
                    oPng.SetPixel(bGray, bGray, bGray, x, y);
                }
            // The file name carries the format, so frames of different formats never overwrite
            // each other, while a second frame of the same format replaces the first.
            string sPath = Path.Combine(Path.GetTempPath(), "BarcodeScanTests-" + eFormat + ".png");
            using (FileStream oStream = File.Create(sPath)) oPng.Save(oStream);
            return sPath;
        }

        [Fact]
        public async Task ScanReadsAnyFormatUnlessOptionsNarrowIt()
        {
            Device.CameraImage = CameraFrame("4012345", BarcodeFormat.CODE_128);
            var oManager = new ZXingManager { AndroidApplication = m_oApplication };

            Assert.Equal("4012345", await oManager.Scan());
            // ScanQRCode yields null for the same CODE_128 frame that Scan reads, and a manager
            // with no AndroidApplication set also returns null instead of throwing.
            Assert.Null(await oManager.ScanQRCode());
            Assert.Null(await new ZXingManager().ScanQRCode());
        }
    }
}
