using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class VerifyCreditCardValidationAmountService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_VERIFY_CREDIT_CARD_VALIDATION_AMOUNT = "VerifyCreditCardValidationAmount";

        //--------------------------------------------------------------------------------------------------------------------------------
        public VerifyCreditCardValidationAmountService(VerifyCreditCardValidationAmountRequest oRequest) : base(SERVICE_URL_VERIFY_CREDIT_CARD_VALIDATION_AMOUNT, oRequest)
        {
        }
    }
}
