/*
 * Wraps the ZXing mobile scanner so callers get the scanned barcode text as a string, or null.
 * ScanQRCode builds options limited to QR codes, optionally on the front camera, and hands them to
 * Scan. Scan needs AndroidApplication set first; otherwise it returns null without opening the
 * scanner.
 */
using System.Threading.Tasks;

using Android.App;

using ZXing;
using ZXing.Mobile;

using BririDex.Shared.Core.Utilities;
using Logger = BririDex.Shared.Core.Diagnostics.Logger;

namespace BririDex.Shared.Core.Integration.Imaging
{
    public class ZXingManager
    {
		public Application AndroidApplication { get; set; }

        public ZXingManager()
        {
			Logger.Trace("[ZXingManager:ZXingManager]");
        }

        public async Task<string> ScanQRCode(bool bFrontCamera = false)
		{
			Logger.Trace("[ZXingManager:ScanQRCode]");

			var oOptions = new MobileBarcodeScanningOptions();
            oOptions.PossibleFormats.Add(BarcodeFormat.QR_CODE);
            oOptions.UseFrontCameraIfAvailable = bFrontCamera;

            return (await Scan(oOptions));
		}

		public async Task<string> Scan(MobileBarcodeScanningOptions oScanOptions = null)
		{
            string sResult = null;

			Logger.Trace("[ZXingManager:Scan]");

			if (AndroidApplication != null)
			{
                // Register with the ZXing scanner
                MobileBarcodeScanner.Initialize(AndroidApplication);

				// Create an instance of the scanner.
				var oScanner = new MobileBarcodeScanner();

                // Go ahead and kick off the scan using the provided options if any.
				Logger.Trace("[ZXingManager:Scan] Initiating scan...");
				ZXing.Result oResult = null;
				// Null options leave the formats and camera choice to the scanner's own
				// parameterless Scan overload.
				if (oScanOptions != null)
				{
					oResult = await oScanner.Scan(oScanOptions);
				}
				else
				{
					oResult = await oScanner.Scan();
				}
                Logger.Trace("[ZXingManager:Scan] ...scan complete");

                // A null result leaves sResult null, so callers must treat null as nothing
                // scanned.
                if(oResult != null)
                {
                    sResult = oResult.Text;
                }
			}
			else
			{
				Logger.Trace("[ZXingManager:Scan] Failed validation");
			}

			Logger.Trace("[ZXingManager:Scan] sResult=" + StringUtilities.ForceString(sResult));

			return (sResult);
		}
    }
}
