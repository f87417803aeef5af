using VALVALIX.MobilePayment.Core.WebServicesV2.Common;
using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class PayByTokenService : Service
    {
        public const string METHOD_URL = "PayByToken";

        public PayByTokenService(PayByTokenRequest oRequest)
            : base(METHOD_URL, oRequest)
        {
        }
    }
}
