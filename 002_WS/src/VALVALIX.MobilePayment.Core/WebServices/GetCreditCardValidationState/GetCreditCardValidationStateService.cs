using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetCreditCardValidationStateService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_CREDIT_CARD_VALIDATION_STATE = "GetCreditCardValidationState";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetCreditCardValidationStateService(GetCreditCardValidationStateRequest oRequest) : base(SERVICE_URL_GET_CREDIT_CARD_VALIDATION_STATE, oRequest)
        {
        }
    }
}
