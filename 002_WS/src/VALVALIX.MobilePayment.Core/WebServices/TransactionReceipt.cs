/*
 * Receipt payload of GetTransactionReceiptResponse: the session it belongs to and the receipt
 * text. The constructor sets nothing, so SessionID starts at 0 and Receipt starts null.
 */
using BririDex.Shared.Core.WebServices;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class TransactionReceipt : BaseJsonObject
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long SessionID { get; set; }
        public string Receipt { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionReceipt()
        {
        }
    }
}
