/*
 * Store search request sent by FindStoresService. The constructor centers the search on the
 * coordinates held in ServiceConfiguration and uses the configured merchant.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class FindStoresRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public float SourceLatitude { get; set; }
        public float SourceLongitude { get; set; }
        public float RangeMiles { get; set; }
        public string MerchantID { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public FindStoresRequest()
        {
            // With no location set, these stay at the static default of 0.0, so the search centers
            // on latitude 0, longitude 0.
            this.SourceLatitude = ServiceConfiguration.UserLocationLatitude;
            this.SourceLongitude = ServiceConfiguration.UserLocationLongitude;
            // Fixed default radius, which a caller can change after construction.
            this.RangeMiles = 30.00F;
            this.MerchantID = ServiceConfiguration.MerchantID;
        }
    }
}
