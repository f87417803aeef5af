/*
 * Reply to GetAuthTokenService, carrying the session token, the session ID, the merchant and
 * optional display cards.
 */
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetAuthTokenResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Token { get; set; }
        public long SessionID { get; set; }
        public string MerchantID { get; set; }
        public DisplayCard PseudoCardNumber { get; set; }
        public DisplayCard LoyaltyCardNumber { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetAuthTokenResponse()
        {
            // Only MerchantID starts as an empty string. Token and both cards start null, and
            // SessionID starts at 0, until they are filled from the reply.
            this.MerchantID = "";
        }
    }
}
