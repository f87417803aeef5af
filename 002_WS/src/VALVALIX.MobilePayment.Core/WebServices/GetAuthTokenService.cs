using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetAuthTokenService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_AUTH_TOKEN = "GetAuthToken";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetAuthTokenService(Customer oCustomerRequest)
            : base(SERVICE_URL_GET_AUTH_TOKEN, oCustomerRequest)
        {
        }
    }
}
