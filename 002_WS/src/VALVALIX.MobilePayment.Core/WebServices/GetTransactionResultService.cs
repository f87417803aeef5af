using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionResultService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_TRANSACTION_RESULT = "GetTransactionResult";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionResultService(GetTransactionResultRequest oRequest)
            : base(SERVICE_URL_GET_TRANSACTION_RESULT, oRequest)
        {
        }
    }
}
