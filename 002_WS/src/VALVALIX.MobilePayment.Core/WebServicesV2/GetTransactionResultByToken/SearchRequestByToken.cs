/*
 * Lookup criteria: token, transaction date string and amount. The defaults, empty strings and
 * zero, match what PayModel sends for its connectivity probe.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.GetTransactionResultByToken
{
    public class SearchRequestByToken : Request
    {
        public string Token { get; set; }
        public string TransactionDate {get; set;}
        public decimal Amount { get; set; }

        public SearchRequestByToken()
        {
            this.Token = "";
            this.TransactionDate = "";
            this.Amount = 0.00m;
        }
    }
}
