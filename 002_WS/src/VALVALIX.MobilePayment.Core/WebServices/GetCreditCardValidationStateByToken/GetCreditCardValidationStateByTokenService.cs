using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetCreditCardValidationStateByTokenService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_CREDIT_CARD_VALIDATION_STATE_BY_TOKEN = "GetCreditCardValidationStateByToken";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetCreditCardValidationStateByTokenService(GetCreditCardValidationStateByTokenRequest oRequest) : base(SERVICE_URL_GET_CREDIT_CARD_VALIDATION_STATE_BY_TOKEN, oRequest)
        {
        }
    }
}
