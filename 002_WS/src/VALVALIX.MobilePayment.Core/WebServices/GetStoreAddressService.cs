using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetStoreAddressService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_STORE_ADDRESS = "GetStoreAddress";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetStoreAddressService(GetStoreAddressRequest oRequest) : base(SERVICE_URL_GET_STORE_ADDRESS, oRequest)
        {
        }
    }
}
