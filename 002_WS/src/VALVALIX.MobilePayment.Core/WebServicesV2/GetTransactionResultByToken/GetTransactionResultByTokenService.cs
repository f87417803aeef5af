/*
 * Service for the GetTransactionResultByToken method, taking a SearchRequestByToken. PayModel uses
 * it both as a connectivity probe and to verify a payment.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.GetTransactionResultByToken
{
    public class GetTransactionResultByTokenService : Service
    {
        public const string SERVICE_URL_GET_TRANSACTION_RESULT_BY_TOKEN = "GetTransactionResultByToken";

        public GetTransactionResultByTokenService(SearchRequestByToken oRequest)
            : base(SERVICE_URL_GET_TRANSACTION_RESULT_BY_TOKEN, oRequest)
        {
        }
    }
}
