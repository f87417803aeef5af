/*
 * Service for the PayByToken method. PayModel overrides the Basic credentials set by the base
 * Service with values from settings.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;
using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class PayByTokenService : Service
    {
        public const string SERVICE_URL_PAY_BY_TOKEN = "PayByToken";

        public PayByTokenService(PayByTokenRequest oRequest)
            : base(SERVICE_URL_PAY_BY_TOKEN, oRequest)
        {
        }
    }
}
