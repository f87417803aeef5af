using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionReceiptResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionReceipt TransactionReceipt { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionReceiptResponse()
        {
        }
    }
}
