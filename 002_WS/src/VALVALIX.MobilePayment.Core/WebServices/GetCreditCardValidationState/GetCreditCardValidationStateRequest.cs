/*
 * Request body for GetCreditCardValidationState. It identifies the user by email and PIN, where
 * the ByToken variant uses a token instead. The constructor copies the email, PIN and merchant ID
 * from ServiceConfiguration and creates a new DebugInfo.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetCreditCardValidationStateRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Email { get; set; }
        public string PIN { get; set; }
        public string MerchantID { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetCreditCardValidationStateRequest()
        {
            // These are read at construction, so a request carries the values configured at the
            // moment it was created.
            this.Email = ServiceConfiguration.Email;
            this.PIN = ServiceConfiguration.PIN;
            this.MerchantID = ServiceConfiguration.MerchantID;
            this.DebugInfo = new DebugInfo();
        }
    }
}
