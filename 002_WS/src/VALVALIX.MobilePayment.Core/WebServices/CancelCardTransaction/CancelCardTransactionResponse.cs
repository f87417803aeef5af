using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class CancelCardTransactionResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string DisplayMessage { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public CancelCardTransactionResponse()
        {
        }
    }
}
