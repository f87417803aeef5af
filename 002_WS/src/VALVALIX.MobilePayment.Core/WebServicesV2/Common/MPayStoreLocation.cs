using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class MPayStoreLocation
    {
        /// <summary>
        /// Members after Unknown take 1, 2 and 3 implicitly, so reordering or inserting members
        /// changes their numeric values.
        /// </summary>
        public enum eStorePosType
        {
            /// <summary>
            /// Zero default, so an unset PosType reads as Unknown.
            /// </summary>
            Unknown = 0,
            Verifone_SFC, //Verifone_SFC requires BOTH StoreID (not StoreCode -repeat -NOT StoreCode) AND PumpID
            Verifone_Commander_AboveSite, //Commander store store above requires ONLY StoreCode (not storeID -repeat -NOT storeID)
            Verifone_Commander_SiteLevel, //Commander store site level requires ONLY StoreCode AND nozzle #
        }

        public string MerchantName { get; set; }
        public string MerchantID { get; set; }
        public string StoreName { get; set; }
        public string StoreCode { get; set; }
        public eStorePosType PosType { get; set; }

        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }

        /// <summary>
        /// These are float, so coordinates and distances keep only about seven significant digits.
        /// </summary>
        public float DistanceMiles { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }

        public MPayStoreLocation()
        {
        }

        /// <summary>
        /// Only the two Commander POS types return true; SFC, Unknown and any other value return
        /// false.
        /// </summary>
        public bool IsReceiptSupported()
        {
            bool bReceiptSupported = false;

            //Not currently working for SFC stores or unknown
            if (this.PosType == eStorePosType.Verifone_Commander_AboveSite || this.PosType == eStorePosType.Verifone_Commander_SiteLevel)
            {
                bReceiptSupported = true;
            }

            Logger.Trace("[MPayStoreLocation:IsReceiptSupported] bReceiptSupported=" + bReceiptSupported.ToString());

            return bReceiptSupported;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
