/*
 * Shows the stored token as seven digit images and as a barcode, on one content view group with a
 * Done button and a transaction-history menu item. OnCreate sets the layout and calls
 * InitializeForm, which wires the view group and the button and builds the position-to-ImageView
 * and digit-to-drawable tables that PopulateForm reads. PopulateForm normalizes
 * ServiceConfiguration.Token to seven characters, sets each digit image, prepends the stored
 * barcode prefix and passes the result to SetBarcode. SetBarcode prefers the card number and
 * format from ServiceConfiguration.DisplayCardResponse when that response is present, and
 * GenerateBarcode narrows the format with ValidateBarcodeFormat before rendering a bitmap with
 * ZXing.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;

using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.Types;

using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
    /// <summary>
    /// Locked to portrait; AdjustPan makes Android pan the window instead of resizing it when the
    /// soft keyboard appears.
    /// </summary>
    [Activity(Label = "TokenActivity", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class TokenActivity : BaseActivity
    {
        #region Properties...

        /// <summary>
        /// Maps digit position 0 to 6, left to right in the normalized token, to an ImageView, with
        /// layout ids in reverse: position 0 is image_view_7 and position 6 is image_view_1.
        /// </summary>
        protected Dictionary<int, ImageView> m_oViews;
        /// <summary>
        /// Maps a one-character digit string to a drawable id; PopulateForm uses this table for
        /// positions 0 to 2.
        /// </summary>
        protected Dictionary<string, int> m_oImagesBlackOnWhite;
        /// <summary>
        /// Same digit keys as m_oImagesBlackOnWhite, used for positions 3 to 6.
        /// </summary>
        protected Dictionary<string, int> m_oImagesWhiteOnBlack;

        #endregion

        #region Methods...

        #region Activity Events...

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Logger.Trace("[TokenActivity:OnCreate]");

            // INITIALIZE ACTION BAR
            SupportActionBar.SetTitle(Resource.String.token_activity_title);

            // SET THE VIEW 
            SetContentView(Resource.Layout.TokenLayout);

            // Called after SetContentView because every FindViewById in InitializeForm searches
            // the inflated TokenLayout; before it, those lookups would find nothing and return
            // null.
            InitializeForm();
        }

        #endregion

        #region BaseActivity Overrides...

        /// <summary>
        /// Registers the single Content view group, shows it, wires the Done button and fills the
        /// three lookup tables; the tables must exist before PopulateForm indexes m_oViews and the
        /// image maps.
        /// </summary>
        protected override void InitializeForm()
        {
            Logger.Trace("[TokenActivity:InitializeForm]");
            AndroidView oContentAndroidView;

            // INITIALIZE THE PLATFORM VIEWS
            oContentAndroidView = new AndroidView() { View = FindViewById<View>(Resource.Id.token_content_view) };

            // BUILD THE VIEWS
            m_oViewManager.Add(VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup.Create(
                PlatformViewIdType.Content,
                new List<IPlatformView>() { oContentAndroidView },
                new List<IPlatformView>(),
                true)
            );

            // SHOW IT
            m_oViewManager.ShowGroup(PlatformViewIdType.Content);

            // DONE BUTTON CLICK...
            Button btnDone = FindViewById<Button>(Resource.Id.token_done_button);
            // Taps that m_oEventLimiter.EventTooSoon flags for this button are ignored; the rest
            // call NavigateUp with Start.
            btnDone.Click += (object sender, System.EventArgs e) =>
            {
                if (!m_oEventLimiter.EventTooSoon(btnDone))
                {
                    Logger.Trace("[TokenActivity:InitializeForm:anonymous] token_done_button clicked");
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // Also set as the activity's up-navigation type, matching what the Done button passes.
            NavigateUpType = NavigateUpTypeEnum.Start;

            // Each table is built only when null, so a repeated InitializeForm call keeps the
            // existing one instead of calling Dictionary.Add with keys already present, which
            // would throw ArgumentException.
            if (m_oViews == null)
            {
                m_oViews = new Dictionary<int, ImageView>();
                m_oViews.Add(0, FindViewById<ImageView>(Resource.Id.image_view_7));
                m_oViews.Add(1, FindViewById<ImageView>(Resource.Id.image_view_6));
                m_oViews.Add(2, FindViewById<ImageView>(Resource.Id.image_view_5));
                m_oViews.Add(3, FindViewById<ImageView>(Resource.Id.image_view_4));
                m_oViews.Add(4, FindViewById<ImageView>(Resource.Id.image_view_3));
                m_oViews.Add(5, FindViewById<ImageView>(Resource.Id.image_view_2));
                m_oViews.Add(6, FindViewById<ImageView>(Resource.Id.image_view_1));
            }

            if (m_oImagesBlackOnWhite == null)
            {
                m_oImagesBlackOnWhite = new Dictionary<string, int>();
                m_oImagesBlackOnWhite.Add("0", Resource.Drawable.Zero);
                m_oImagesBlackOnWhite.Add("1", Resource.Drawable.One);
                m_oImagesBlackOnWhite.Add("2", Resource.Drawable.Two);
                m_oImagesBlackOnWhite.Add("3", Resource.Drawable.Three);
                m_oImagesBlackOnWhite.Add("4", Resource.Drawable.Four);
                m_oImagesBlackOnWhite.Add("5", Resource.Drawable.Five);
                m_oImagesBlackOnWhite.Add("6", Resource.Drawable.Six);
                m_oImagesBlackOnWhite.Add("7", Resource.Drawable.Seven);
                m_oImagesBlackOnWhite.Add("8", Resource.Drawable.Eight);
                m_oImagesBlackOnWhite.Add("9", Resource.Drawable.Nine);
            }

            if (m_oImagesWhiteOnBlack == null)
            {
                m_oImagesWhiteOnBlack = new Dictionary<string, int>();
                m_oImagesWhiteOnBlack.Add("0", Resource.Drawable.ZeroWOB);
                m_oImagesWhiteOnBlack.Add("1", Resource.Drawable.OneWOB);
                m_oImagesWhiteOnBlack.Add("2", Resource.Drawable.TwoWOB);
                m_oImagesWhiteOnBlack.Add("3", Resource.Drawable.ThreeWOB);
                m_oImagesWhiteOnBlack.Add("4", Resource.Drawable.FourWOB);
                m_oImagesWhiteOnBlack.Add("5", Resource.Drawable.FiveWOB);
                m_oImagesWhiteOnBlack.Add("6", Resource.Drawable.SixWOB);
                m_oImagesWhiteOnBlack.Add("7", Resource.Drawable.SevenWOB);
                m_oImagesWhiteOnBlack.Add("8", Resource.Drawable.EightWOB);
                m_oImagesWhiteOnBlack.Add("9", Resource.Drawable.NineWOB);
            }
        }

        /// <summary>
        /// Fills the token text, the seven digit images and the barcode; ServiceConfiguration.Token
        /// must be non-null here, since PadLeft is called on it directly.
        /// </summary>
        protected override void PopulateForm()
        {
            Logger.Trace("[TokenActivity:PopulateForm]");

            TextView oTextView;

            // SET TOKEN
            oTextView = FindViewById<TextView>(Resource.Id.token_cardnumber_textview);
            oTextView.Text = ServiceConfiguration.Token;

            // PadLeft brings short tokens up to seven characters and Substring keeps only the last
            // seven of long ones: "123" becomes "0000123", while "123456789" stays nine long after
            // PadLeft and Substring(2) yields "3456789".
            string sValidatedToken = ServiceConfiguration.Token.PadLeft(7, '0');
            string sNewToken = sValidatedToken.Substring(Math.Max(0, sValidatedToken.Length - 7));
            Logger.Trace("[TokenActivity:PopulateForm] sValidatedToken=" + sNewToken);

            Dictionary<string, int> oImages = null;
            // Positions 0 to 2 take black-on-white images and 3 to 6 white-on-black; for "0000123"
            // the images are 0, 0, 0 black-on-white, then 0, 1, 2, 3 white-on-black.
            for (int i = 0; i < 7; i++)
            {
                // USE WHITE ON BLACK IMAGE
                oImages = m_oImagesBlackOnWhite;
                if (i >= 3) { oImages = m_oImagesWhiteOnBlack; }

                // A character with no entry in the map, such as a letter, raises
                // KeyNotFoundException; the empty catch skips it, so that ImageView keeps whatever
                // image it showed before.
                try
                {
                    m_oViews[i].SetImageResource(oImages[sNewToken.Substring(i, 1)]);
                }
                catch (Exception) { }
            }

            // APPEND PREFERENCE ID TO TOKEN FOR BARCODE
            string sBarcodePrefix = m_oPreferences.GetString(Resources.GetString(Resource.String.preference), "");
            // The prefix is read from preferences under the key named by the preference string
            // resource and defaults to empty; prefix "12" with "0000123" gives "120000123", and
            // with no stored prefix the value is just the seven digits.
            string sFormattedToken = string.Format("{0}{1}", sBarcodePrefix, sNewToken);
            Logger.Trace("[TokenActivity:PopulateForm] sFormattedToken=" + sFormattedToken.ForceString());
            SetBarcode(sFormattedToken);
        }

        /// <summary>
        /// Draws the barcode into token_image. By default it encodes sFormattedToken as a QR code;
        /// a non-null DisplayCardResponse replaces both the value and the format, and in that case
        /// the passed token is not used.
        /// </summary>
        public void SetBarcode(string sFormattedToken)
        {
            // FORMATTED TOKEN: PREFIX + 7 DIGIT EMPLOYEE TOKEN
            string sBarcodeValue = sFormattedToken;
            BarcodeFormat eBarcodeFormat = BarcodeFormat.QR_CODE; // Default

            // CHECK WEBSERVICE RESULTS 
            if (ServiceConfiguration.DisplayCardResponse != null)
            {
                // The card number replaces the formatted token entirely; it is not combined with
                // the prefix or the digits.
                sBarcodeValue = ServiceConfiguration.DisplayCardResponse.CardNumber;

                /// $$ZipLineDocumentation 2016-03-25_09-45-19_0477.pdf
                // 5.12 DISPLAY CARD REQUEST: DISPLAY CARD NODE > BARCORDE NUMBER
                eBarcodeFormat = Convert(ServiceConfiguration.DisplayCardResponse.BarCodeFormat);
            }

            // A null CardNumber becomes empty, which the length check below treats as nothing to
            // draw.
            sBarcodeValue = sBarcodeValue ?? "";

            Logger.Trace("[TokenActivity:SetBarcode] sBarcodeValue=" + sBarcodeValue);
            Logger.Trace("[TokenActivity:SetBarcode] eBarcodeFormat=" + eBarcodeFormat);

            ImageView barcodeView = FindViewById<ImageView>(Resource.Id.token_image);
            // When the view is absent or the value is empty, no bitmap is set and the ImageView
            // keeps its current content.
            if (barcodeView != null && sBarcodeValue.Length > 0)
            {
                barcodeView.SetScaleType(ImageView.ScaleType.FitCenter);
                barcodeView.SetImageBitmap(GenerateBarcode(sBarcodeValue, eBarcodeFormat));
            }
        }

        #region BaseActivity Overrides...

        /// <summary>
        /// Only the Content view id maps to the transaction history menu; any other current view id
        /// yields 0.
        /// </summary>
        protected override int ShowActionBarMenu()
        {
            int iMenu = 0;
            switch (m_oViewManager.CurrentPlatformViewId)
            {
                case PlatformViewIdType.Content:
                    iMenu = Resource.Menu.transaction_history_menu;
                    break;
            }

            Logger.Trace("[TokenActivity:ShowActionBarMenu] iMenu=" + iMenu);
            return iMenu;
        }

        /// <summary>
        /// Returns true only for menu_transactionhistory, after opening TransactionHistoryActivity;
        /// false leaves the item to the caller.
        /// </summary>
        protected override bool HandleActionBarMenu(int iItemId)
        {
            bool bHandled = false;

            if (iItemId == Resource.Id.menu_transactionhistory)
            {
                NavigateDown(typeof(TransactionHistoryActivity));
                bHandled = true;
            }

            Logger.Trace("[TokenActivity:HandleActionBarMenu] bHandled=" + bHandled);
            return bHandled;
        }

        /// <summary>
        /// Makes no service request; it logs and returns false.
        /// </summary>
        protected override bool ExecuteService()
        {
            bool bServiceSuccess = false;

            Logger.Trace("[TokenActivity:ExecuteService]");

            return bServiceSuccess;
        }
        #endregion

        #endregion

        #region Helpers...

        /// <summary>
        /// The format is narrowed first, so DATA_MATRIX and MAXICODE reach the switch already
        /// turned into QR_CODE. Two-dimensional formats get a 280 by 280 square with margin 2 and
        /// linear ones 420 by 260 with margin 20; for example, EAN_13 becomes CODE_128 and is drawn
        /// 420 by 260.
        /// </summary>
        protected Bitmap GenerateBarcode(string sText, BarcodeFormat eFormat = BarcodeFormat.QR_CODE)
        {
            eFormat = ValidateBarcodeFormat(eFormat);

            EncodingOptions oOptions;
            switch (eFormat)
            {
                case BarcodeFormat.DATA_MATRIX:
                case BarcodeFormat.MAXICODE:
                case BarcodeFormat.PDF_417:
                case BarcodeFormat.QR_CODE:
                    oOptions = new EncodingOptions { Width = 280, Height = 280, Margin = 2 };
                    break;

                default:
                    // BLACK AND WHITE BARCODES
                    oOptions = new EncodingOptions { Width = 420, Height = 260, Margin = 20 };
                    break;
            }

            var barcodeWriter = new BarcodeWriter();
            barcodeWriter.Format = eFormat;
            barcodeWriter.Options = oOptions;
            // ZXing.Mobile's Android BarcodeWriter returns a Bitmap; text that the chosen format
            // cannot encode makes Write throw, and there is no try/catch around this call here or
            // in SetBarcode.
            return barcodeWriter.Write(sText);
        }

        /// <summary>
        /// Any format without a case below passes through unchanged, including AZTEC, CODABAR,
        /// CODE_39, ITF, PDF_417, CODE_128 and QR_CODE; the two matrix formats listed fall back to
        /// QR_CODE and the listed linear formats to CODE_128, each logged as unsupported.
        /// </summary>
        protected BarcodeFormat ValidateBarcodeFormat(BarcodeFormat eFormat)
        {
            //  USE QR-CODE BY DEFAULT
            switch (eFormat)
            {
                case BarcodeFormat.DATA_MATRIX:
                case BarcodeFormat.MAXICODE:
                    Logger.Trace("[TokenActivity:ValidateBarcodeFormat] WARNING - UNSUPPORTED FORMAT");
                    Logger.Trace("[TokenActivity:ValidateBarcodeFormat] ORIGINAL eFormat=" + eFormat);
                    eFormat = BarcodeFormat.QR_CODE;
                    break;

                // Example: a DisplayCardResponse format of UPC_A reaches GenerateBarcode as
                // CODE_128.
                case BarcodeFormat.CODE_93:
                case BarcodeFormat.EAN_8:
                case BarcodeFormat.EAN_13:
                case BarcodeFormat.RSS_14:
                case BarcodeFormat.RSS_EXPANDED:
                case BarcodeFormat.UPC_A:
                case BarcodeFormat.UPC_E:
                case BarcodeFormat.UPC_EAN_EXTENSION:
                case BarcodeFormat.IMB:
                    Logger.Trace("[TokenActivity:ValidateBarcodeFormat] WARNING - UNSUPPORTED FORMAT");
                    Logger.Trace("[TokenActivity:ValidateBarcodeFormat] ORIGINAL eFormat=" + eFormat);
                    eFormat = BarcodeFormat.CODE_128;
                    break;
            }

            Logger.Trace("[TokenActivity:ValidateBarcodeFormat] Validated eFormat=" + eFormat);
            return eFormat;
        }

        /// <summary>
        /// Translates the web-service barcode enum to ZXing's by matching names case for case; any
        /// value without a case yields QR_CODE.
        /// </summary>
        protected BarcodeFormat Convert(eBarCodeFormatType eZipLineFormat)
        {
            Logger.Trace("[TokenActivity:Convert] eZipLineFormat=" + eZipLineFormat);

            // $$ZipLineDocumentation 2016-03-25_09-45-19_0477.pdf
            // 4.1.4 eBarcodeType
            BarcodeFormat eZXingFormat = BarcodeFormat.QR_CODE;
            switch (eZipLineFormat)
            {
                case eBarCodeFormatType.AZTEC:
                    eZXingFormat = BarcodeFormat.AZTEC;
                    break;

                case eBarCodeFormatType.CODABAR:
                    eZXingFormat = BarcodeFormat.CODABAR;
                    break;

                case eBarCodeFormatType.CODE_128:
                    eZXingFormat = BarcodeFormat.CODE_128;
                    break;

                case eBarCodeFormatType.CODE_39:
                    eZXingFormat = BarcodeFormat.CODE_39;
                    break;

                case eBarCodeFormatType.CODE_93:
                    eZXingFormat = BarcodeFormat.CODE_93;
                    break;

                case eBarCodeFormatType.DATA_MATRIX:
                    eZXingFormat = BarcodeFormat.DATA_MATRIX;
                    break;

                case eBarCodeFormatType.EAN_13:
                    eZXingFormat = BarcodeFormat.EAN_13;
                    break;

                case eBarCodeFormatType.EAN_8:
                    eZXingFormat = BarcodeFormat.EAN_8;
                    break;

                case eBarCodeFormatType.ITF:
                    eZXingFormat = BarcodeFormat.ITF;
                    break;

                case eBarCodeFormatType.MAXICODE:
                    eZXingFormat = BarcodeFormat.MAXICODE;
                    break;

                case eBarCodeFormatType.PDF_417:
                    eZXingFormat = BarcodeFormat.PDF_417;
                    break;

                case eBarCodeFormatType.QR_CODE:
                    eZXingFormat = BarcodeFormat.QR_CODE;
                    break;

                case eBarCodeFormatType.RSS_14:
                    eZXingFormat = BarcodeFormat.RSS_14;
                    break;

                case eBarCodeFormatType.RSS_EXPANDED:
                    eZXingFormat = BarcodeFormat.RSS_EXPANDED;
                    break;

                case eBarCodeFormatType.UPC_A:
                    eZXingFormat = BarcodeFormat.UPC_A;
                    break;

                case eBarCodeFormatType.UPC_E:
                    eZXingFormat = BarcodeFormat.UPC_E;
                    break;

                case eBarCodeFormatType.UPC_EAN_EXTENSION:
                    eZXingFormat = BarcodeFormat.UPC_EAN_EXTENSION;
                    break;

                default:
                    eZXingFormat = BarcodeFormat.QR_CODE;
                    break;
            }

            Logger.Trace("[TokenActivity:Convert] eZXingFormat=" + eZXingFormat);
            return eZXingFormat;
        }

        #endregion
        #endregion
    }
}
