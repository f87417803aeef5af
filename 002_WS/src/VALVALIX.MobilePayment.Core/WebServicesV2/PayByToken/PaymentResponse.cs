/*
 * Response to PayByToken: the error block plus a display message and a transaction id.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;
using BririDex.Shared.Core.Utilities;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class PaymentResponse : Response
    {
        public string DisplayMessage { get; set; }
        public string TransID { get; set; }
    }
}
