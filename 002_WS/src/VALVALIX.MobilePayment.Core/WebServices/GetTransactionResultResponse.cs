using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionResultResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionResult TransactionResult { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionResultResponse()
        {
        }
    }
}
