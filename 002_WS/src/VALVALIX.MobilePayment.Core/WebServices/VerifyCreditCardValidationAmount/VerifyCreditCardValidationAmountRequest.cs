/*
 * Request body for VerifyCreditCardValidationAmount. The constructor copies the token and merchant
 * ID from ServiceConfiguration, sets Amount to zero and creates a new DebugInfo.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class VerifyCreditCardValidationAmountRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Token { get; set; }
        public string MerchantID { get; set; }
        public decimal Amount { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public VerifyCreditCardValidationAmountRequest()
        {
            this.Token = ServiceConfiguration.Token;
            this.MerchantID = ServiceConfiguration.MerchantID;
            // Amount stays at zero unless the caller sets it, so a request sent without setting it
            // sends 0.0.
            this.Amount = 0.0m;
            this.DebugInfo = new DebugInfo();
        }
    }
}
