/*
 * Request for stores near the user. The constructor fills every field from static
 * ServiceConfiguration.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.FindStores
{
    public class FindStoresRequest : Request
    {
        public float SourceLatitude { get; set; }
        public float SourceLongitude { get; set; }
        public float RangeMiles { get; set; }
        public string MerchantID { get; set; }

        public FindStoresRequest()
        {
            // Copied once at construction, so later changes to the configured location don't reach
            // an existing request.
            this.SourceLatitude = WebServices.ServiceConfiguration.UserLocationLatitude;
            this.SourceLongitude = WebServices.ServiceConfiguration.UserLocationLongitude;

            // Default search radius of 30 miles, which the public setter can change before
            // sending.
            this.RangeMiles = 30.0f;

            this.MerchantID = WebServices.ServiceConfiguration.MerchantID;
        }
    }
}
