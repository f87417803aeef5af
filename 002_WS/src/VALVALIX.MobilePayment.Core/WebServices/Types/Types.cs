using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.WebServices.Types
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public enum eStorePosType
    {
        Unknown = 0,
        /// <summary>
        /// The members after Unknown are numbered implicitly as 1, 2 and 3. Inserting a member
        /// shifts every later value.
        /// </summary>
        Verifone_SFC, //Verifone_SFC requires BOTH StoreID (not StoreCode -repeat -NOT StoreCode) AND PumpID
        Verifone_Commander_AboveSite, //Commander store store above requires ONLY StoreCode (not storeID -repeat -NOT storeID)
        Verifone_Commander_SiteLevel, //Commander store site level requires ONLY StoreCode AND nozzle #
    }

    //--------------------------------------------------------------------------------------------------------------------------------
    public enum eBarCodeFormatType
    {
        /// <summary>
        /// The numbers come from declaration order, starting at 0. Reordering or inserting a member
        /// changes the values.
        /// </summary>
        AZTEC = 0,
        CODABAR,
        CODE_128,
        CODE_39,
        CODE_93,
        DATA_MATRIX,
        EAN_13,
        EAN_8,
        ITF,
        MAXICODE,
        PDF_417,
        QR_CODE,
        RSS_14,
        RSS_EXPANDED,
        UPC_A,
        UPC_E,
        UPC_EAN_EXTENSION
    }

    //--------------------------------------------------------------------------------------------------------------------------------
    public enum eCreditCardValidationStateType
    {
        Unknown = 0,
        CardRegistered = 1,
        InitialChargeIssued = 2,
        InitialChargeVerified = 3,
        VerificationAttemptFailed = 4,
        VerificationRetryLimitExceeded = 5
    }

    //--------------------------------------------------------------------------------------------------------------------------------
    public static class StorePosTypeExtensions
    {
        /// <summary>
        /// Any member added to eStorePosType returns false until it is listed here.
        /// </summary>
        public static bool IsReceiptSupported(this eStorePosType ePosType)
        {
            //Not currently working for SFC stores or unknown
            bool bReceiptSupported = (ePosType == eStorePosType.Verifone_Commander_AboveSite || ePosType == eStorePosType.Verifone_Commander_SiteLevel);

            Logger.Trace("[StorePosTypeExtensions:IsReceiptSupported] bReceiptSupported=" + bReceiptSupported.ToString());

            return bReceiptSupported;
        }
    }
}
