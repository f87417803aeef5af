/*
 * Response to VerifyCreditCardValidationAmount: the user ID and the card's validation state after
 * the check. Until they are set, these read 0 and Unknown.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;
using VALVALIX.MobilePayment.Core.WebServices.Types;

namespace VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class VerifyCreditCardValidationAmountResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long UserID { get; set; }
        /// <summary>
        /// The value here can be any of eCreditCardValidationStateType's states, from
        /// CardRegistered to VerificationRetryLimitExceeded.
        /// </summary>
        public eCreditCardValidationStateType CreditCardValidationState { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public VerifyCreditCardValidationAmountResponse()
        {
        }
    }
}
