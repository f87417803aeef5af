/*
 * Request body for the CancelCardTransaction call. The constructor fills the token and merchant ID
 * from ServiceConfiguration and creates a new Store and DebugInfo, so both are non-null on a new
 * request.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class CancelCardTransactionRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Token { get; set; }
        public Store Store { get; set; }
        public string MerchantID { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public CancelCardTransactionRequest()
        {
            // The configured values are copied when the request is built, so a later change to
            // ServiceConfiguration does not reach a request that already exists.
            this.Token = ServiceConfiguration.Token;
            this.Store = new Store();
            this.MerchantID = ServiceConfiguration.MerchantID;
            this.DebugInfo = new DebugInfo();
        }
    }
}
