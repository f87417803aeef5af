/*
 * Body for PayByToken: the customer token plus a Payment, created in the constructor so callers
 * can fill its nested fields directly.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class PayByTokenRequest : Request
    {
        public string Token { get; set; }
        public Payment Payment { get; set; }

        public PayByTokenRequest()
        {
            this.Payment = new Payment();
        }
    }
}
