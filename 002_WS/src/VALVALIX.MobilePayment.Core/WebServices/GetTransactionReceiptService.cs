using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionReceiptService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_TRANSACTION_RECEIPT = "GetTransactionReceipt";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionReceiptService(SearchRequest oRequest)
            : base(SERVICE_URL_GET_TRANSACTION_RECEIPT, oRequest)
        {
        }
    }
}
