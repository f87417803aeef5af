/*
 * Request body for GetStoreAddressService, naming the store to look up by the configured merchant
 * and store code.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetStoreAddressRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string MerchantID { get; set; }
        public string StoreCode { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetStoreAddressRequest()
        {
            this.MerchantID = ServiceConfiguration.MerchantID;
            // Uses the chosen StoreCode, not StoreCodeGeolocated. Both default to "" until the app
            // sets them.
            this.StoreCode = ServiceConfiguration.StoreCode;
            // The debug block is stamped with the construction time of this request.
            this.DebugInfo = new DebugInfo();
        }
    }
}
