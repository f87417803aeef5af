/*
 * Transaction header sent with PayByToken. PayModel puts the total in Amount and the tip in
 * TipAmount, fills MerchantID, LaneID and StoreCode from settings, sends StoreID as 0, and formats
 * TransactionDate to milliseconds.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Types;
using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class Transaction : BaseJsonObject
    {
        public eTransactionPaymentType TransactionType { get; set; }
        public string TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public decimal TipAmount { get; set; }
        public string TransactionID { get; set; }
        public string MerchantID { get; set; }
        public uint StoreID { get; set; }
        public string StoreCode { get; set; }
        public string LaneID { get; set; }
        public string OperatorID { get; set; }
        public string AuthCode { get; set; }
    }
}
