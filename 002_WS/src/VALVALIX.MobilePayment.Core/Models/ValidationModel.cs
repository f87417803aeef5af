/*
 * Wraps three credit-card validation web calls, each forwarding its response to a caller-supplied
 * callback. Every public method delegates to a protected Execute method that builds a new request,
 * runs the matching service, traces the response and passes it up. The public method's own
 * delegate then checks Error for success, which is only traced, before calling the caller. The two
 * validation-state lookups also copy the response's UserID into ServiceConfiguration.UserID
 * whenever a response arrives, while the amount check sends the given amount in its request.
 */
using System;
using VALVALIX.MobilePayment.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.Models
{
    /// <summary>
    /// Holds no state; each call builds its own request and service, so calls can overlap without
    /// sharing objects here.
    /// </summary>
    public class ValidationModel
    {
        public ValidationModel()
        {
        }



        /// <summary>
        /// Fetches the card validation state. The callback receives the raw response, null
        /// included, and the caller must re-check success, since bServiceSuccess is not passed on.
        /// </summary>
        public void DoGetCreditCardValidationState(Action<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse> oCallback)
        {
            this.ExecuteGetCreditCardValidationState<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse>(
                delegate(VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse oValidationStateResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:DoGetCreditCardValidationState] GET CREDIT CARD VALIDATION STATE Complete");

                    bool bServiceSuccess = false;
                    Error oError = null;

                    if (oValidationStateResponse != null)
                    {
                        // Copied before the error check, so a failure response also replaces the
                        // stored user ID with whatever UserID it carries; only a null response
                        // leaves it unchanged.
                        ServiceConfiguration.UserID = oValidationStateResponse.UserID;
                        oError = oValidationStateResponse.Error;
                        // Success needs a non-null Error whose ValidatedID is Success; a missing
                        // Error counts as failure.
                        if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bServiceSuccess = true;
                        }
                    }
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:DoGetCreditCardValidationState] bServiceSuccess=" + bServiceSuccess);

                    // Called for every completion, so the caller sees failures and null responses
                    // as well.
                    oCallback(oValidationStateResponse);
                }
            );
        }

        /// <summary>
        /// Same flow as DoGetCreditCardValidationState but against the by-token service, including
        /// the UserID copy.
        /// </summary>
        public void DoGetCreditCardValidationStateByToken(Action<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse> oCallback)
        {
            this.ExecuteGetCreditCardValidationStateByToken<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse>(
                delegate(VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse oValidationStateByTokenResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:DoGetCreditCardValidationStateByToken] GET CREDIT CARD VALIDATION STATE BY TOKEN Complete");

                    bool bServiceSuccess = false;
                    Error oError = null;

                    if (oValidationStateByTokenResponse != null)
                    {
                        // Runs for failure responses too, exactly as in the lookup above.
                        ServiceConfiguration.UserID = oValidationStateByTokenResponse.UserID;
                        oError = oValidationStateByTokenResponse.Error;
                        if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bServiceSuccess = true;
                        }
                    }
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:DoGetCreditCardValidationStateByToken] bServiceSuccess=" + bServiceSuccess);

                    oCallback(oValidationStateByTokenResponse);
                }
            );
        }

        /// <summary>
        /// Sends dAmount for verification. Unlike the two lookups it leaves
        /// ServiceConfiguration.UserID untouched, and the callback gets the response whether or not
        /// Error reports Success.
        /// </summary>
        public void ExecuteValidateAmount(decimal dAmount, Action<VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse> oCallback)
        {
            this.ExecuteVerifyCreditCardValidationAmountRequest<VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse>(
                dAmount,
                delegate(VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse oVerifyAmountResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteValidateAmount] VERIFY CREDIT CARD AMOUNT Complete");

                    bool bServiceSuccess = false;
                    Error oError = null;

                    if (oVerifyAmountResponse != null)
                    {
                        oError = oVerifyAmountResponse.Error;
                        if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bServiceSuccess = true;
                        }
                    }
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteValidateAmount] bServiceSuccess=" + bServiceSuccess);

                    oCallback(oVerifyAmountResponse);
                }
            );
        }

        /// <summary>
        /// Builds a newly constructed state request with no fields set in this method, runs the
        /// service and forwards its response after tracing it.
        /// </summary>
        protected void ExecuteGetCreditCardValidationState<T>(Action<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse> oCallback) where T : new()
		{
            VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateRequest oValidationStateRequest = new VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateRequest();
            VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateService oValidationStateService = new VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateService(oValidationStateRequest);
            oValidationStateService.Execute<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse>(
                delegate (VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse oValidationStateResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteGetCreditCardValidationState] GET CREDIT CARD VALIDATION STATE");

                    if (oValidationStateResponse != null)
                    {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteGetCreditCardValidationState] oValidationStateResponse=" + oValidationStateResponse);
                    }

                    oCallback(oValidationStateResponse);
                }
            );
		}

        /// <summary>
        /// Mirrors ExecuteGetCreditCardValidationState for the by-token request and service. A null
        /// response is forwarded without tracing its content.
        /// </summary>
        protected void ExecuteGetCreditCardValidationStateByToken<T>(Action<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse> oCallback) where T : new()
		{
            VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenRequest oValidationStateByTokenRequest = new VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenRequest();
            VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenService oValidationStateByTokenService = new VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenService(oValidationStateByTokenRequest);
            oValidationStateByTokenService.Execute<VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse>(
                delegate (VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken.GetCreditCardValidationStateByTokenResponse oValidationStateByTokenResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteGetCreditCardValidationStateByToken] GET CREDIT CARD VALIDATION STATE BY TOKEN");

                    if (oValidationStateByTokenResponse != null)
                    {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteGetCreditCardValidationStateByToken] oValidationStateByTokenResponse=" + oValidationStateByTokenResponse);
                    }

                    oCallback(oValidationStateByTokenResponse);
                }
            );
		}

        /// <summary>
        /// The only request here that carries caller data. Amount is set from dAmount as given,
        /// with no rounding or range check in this method, so 0.37 goes out as 0.37 and a negative
        /// value is sent unchanged.
        /// </summary>
        protected void ExecuteVerifyCreditCardValidationAmountRequest<T>(decimal dAmount, Action<VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse> oCallback) where T : new()
		{
            VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountRequest oVerifyAmountRequest = new VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountRequest();
            oVerifyAmountRequest.Amount = dAmount;
            VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountService oVerifyAmountService = new VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountService(oVerifyAmountRequest);
            oVerifyAmountService.Execute<VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse>(
                delegate (VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount.VerifyCreditCardValidationAmountResponse oValidationAmountResponse) 
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteVerifyCreditCardValidationAmountRequest] VERIFY CREDIT CARD VALIDATION AMOUNT REQUEST");

                    if (oValidationAmountResponse != null)
                    {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[ValidationModel:ExecuteVerifyCreditCardValidationAmountRequest] oValidationAmountResponse=" + oValidationAmountResponse);
                    }

                    // Called for null responses too, which ExecuteValidateAmount's delegate then
                    // treats as failure.
                    oCallback(oValidationAmountResponse);
                }
            );
		}
		

    }
}
