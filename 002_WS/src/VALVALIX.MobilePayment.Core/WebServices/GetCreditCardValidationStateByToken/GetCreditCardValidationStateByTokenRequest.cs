/*
 * Request body for GetCreditCardValidationStateByToken, which identifies the user by token. The
 * constructor copies the token and merchant ID from ServiceConfiguration and creates a new
 * DebugInfo.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetCreditCardValidationStateByTokenRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Token { get; set; }
        public string MerchantID { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetCreditCardValidationStateByTokenRequest()
        {
            // The token is copied at construction, so any token set in ServiceConfiguration
            // afterwards needs a new request.
            this.Token = ServiceConfiguration.Token;
            this.MerchantID = ServiceConfiguration.MerchantID;
            this.DebugInfo = new DebugInfo();
        }
    }
}
