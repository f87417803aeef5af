using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class CancelCardTransactionService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_CANCEL_CARD_TRANSACTION = "CancelCardTransaction";

        //--------------------------------------------------------------------------------------------------------------------------------
        public CancelCardTransactionService(CancelCardTransactionRequest oRequest) : base(SERVICE_URL_CANCEL_CARD_TRANSACTION, oRequest)
        {
        }
    }
}
