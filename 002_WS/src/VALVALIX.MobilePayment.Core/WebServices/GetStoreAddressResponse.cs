using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetStoreAddressResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public MPayStoreLocation Store { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetStoreAddressResponse()
        {
        }
    }
}
