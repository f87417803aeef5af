// Stand-in for ZXing.Net.Mobile's Android scanner (MobileBarcodeScanner and its options): a frame from the device camera, a PNG file, decoded by ZXing.Net.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using BigGustave;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
        public bool UseFrontCameraIfAvailable { get; set; }
    }

    public class MobileBarcodeScanner
    {
        static Application c_oApplication;

        public static void Initialize(Application application) { c_oApplication = application; }

        public Task<Result> Scan() => Scan(new MobileBarcodeScanningOptions());

        // The camera's frame, read for the wanted formats (any when none is given); null when the camera has no frame or no code is in it, as when a person backs out.
        public Task<Result> Scan(MobileBarcodeScanningOptions options) => Task.Run(() =>
        {
            if (Device.CameraImage == null) return null;
            Png oFrame;
            using (FileStream oStream = File.OpenRead(Device.CameraImage)) oFrame = Png.Open(oStream);

            byte[] aRgb = new byte[oFrame.Width * oFrame.Height * 3];
            for (int y = 0; y < oFrame.Height; y++)
                for (int x = 0; x < oFrame.Width; x++)
                {
                    Pixel oPixel = oFrame.GetPixel(x, y);
                    int i = (y * oFrame.Width + x) * 3;
                    aRgb[i] = oPixel.R; aRgb[i + 1] = oPixel.G; aRgb[i + 2] = oPixel.B;
                }

            var oReader = new BarcodeReaderGeneric();
            oReader.Options.TryHarder = true;
            if (options.PossibleFormats != null && options.PossibleFormats.Count > 0) oReader.Options.PossibleFormats = options.PossibleFormats;
            return oReader.Decode(aRgb, oFrame.Width, oFrame.Height, RGBLuminanceSource.BitmapFormat.RGB24);
        });
    }
}
