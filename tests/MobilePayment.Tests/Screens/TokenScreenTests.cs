using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;
using ZXing;

namespace MobilePayment.Tests.Screens
{
    public class TokenScreenTests : TransactionScreenTest
    {
        public TokenScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        /// <summary>
        /// The digit's value is its index here. The names are the image names the screen reports.
        /// </summary>
        static readonly string[] c_asDigits = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

        // The barcode as a scanner at the till reads it off the screen.
        static Result Scan()
        {
            // The low byte of each pixel is taken as its gray level. For a black-and-white barcode
            // every channel agrees.
            Bitmap oBitmap = ((BitmapDrawable)Device.View<ImageView>(Id("token_image")).Drawable).Bitmap;
            byte[] abGray = new byte[oBitmap.Width * oBitmap.Height];
            for (int y = 0; y < oBitmap.Height; y++)
                for (int x = 0; x < oBitmap.Width; x++)
                    abGray[y * oBitmap.Width + x] = (byte)(oBitmap.GetPixel(x, y) & 0xFF);
            BarcodeReaderGeneric oReader = new BarcodeReaderGeneric();
            // TryHarder spends more time decoding, which helps with an image rendered rather than
            // photographed.
            oReader.Options.TryHarder = true;
            return oReader.Decode(new RGBLuminanceSource(abGray, oBitmap.Width, oBitmap.Height, RGBLuminanceSource.BitmapFormat.Gray8));
        }

        // The token's seven digits: the first three black on white, the last four white on black; the barcode is a QR code of the prefix and
        // the token, or with the Display Card setting the card the host returns, in its own format. Done goes to the start; the menu opens History.
        [Fact]
        public void TheTokenShowsAsDigitImagesAndABarcodeThenDoneOrHistory()
        {
            Start();
            Settings().PutString("pref_barcode_prefix", "MP").Commit();
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is TokenActivity);
            string sToken = Text("token_cardnumber_textview");
            Assert.Matches("^[0-9]{7}$", sToken);
            // The first three digits use plain images and the rest the "WOB" ones. For example,
            // "1234567" gives One, Two, Three, FourWOB, FiveWOB, SixWOB, SevenWOB.
            string[] asImages = Enumerable.Range(0, 7).Select(i => c_asDigits[sToken[i] - '0'] + (i >= 3 ? "WOB" : "")).ToArray();
            // The views are numbered backwards: digit 0 shows in image_view_7, digit 6 in
            // image_view_1. TrimEnd drops a '\r' from CRLF screen text.
            Assert.Equal(asImages.Select((s, i) => $"Image #image_view_{7 - i}: {s}"), Device.Screen().Split('\n').Select(s => s.TrimEnd('\r')).Where(s => s.StartsWith("Image #image_view_")));
            Result oScanned = Scan();
            Assert.Equal((BarcodeFormat.QR_CODE, "MP" + sToken), (oScanned.BarcodeFormat, oScanned.Text));
            Device.Tap(Id("token_done_button"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);

            Settings().PutString("pref_webservice_display_card_request", "1").Commit();
            try
            {
                LogIn("txtype_inside_button");
                WaitFor(() => Device.Current is TokenActivity);
                oScanned = Scan();
                Assert.Equal((BarcodeFormat.CODE_128, "7001000012345678"), (oScanned.BarcodeFormat, oScanned.Text));
                Device.ChooseMenuItem("History");
                Assert.IsType<TransactionHistoryActivity>(Device.Current);
            }
            finally { ServiceConfiguration.DisplayCardResponse = null; }
        }
    }
}
