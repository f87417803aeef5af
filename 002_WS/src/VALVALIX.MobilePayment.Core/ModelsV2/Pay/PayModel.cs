/*
 * Pays by token and, when the outcome is unknown, asks the server whether the transaction exists.
 * PayAndVerify runs three steps in order: a lookup with zero amount and empty token that serves as
 * a connectivity probe, the PayByToken call, and, only when that call got no response, a delayed
 * lookup by token, amount and timestamp. Both call helpers read the root URL and Basic credentials
 * from SettingsManager on each call and write the root URL into shared static configuration. Each
 * helper logs and swallows exceptions and returns a result object, so failures show up as fields
 * rather than throws.
 */
using VALVALIX.MobilePayment.Core.ModelsV2.Common;
using VALVALIX.MobilePayment.Core.WebServicesV2.GetTransactionResultByToken;
using VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Settings;
using BririDex.Shared.Core.Utilities;
using System;
using System.Threading.Tasks;

namespace VALVALIX.MobilePayment.Core.ModelsV2.Pay
{
    public class PayModel
    {
        /// <summary>
        /// Millisecond-precision format used for the payment's TransactionDate and for the lookup's
        /// TransactionDate, so a verification search carries exactly the same timestamp string as
        /// the payment it looks for.
        /// </summary>
        protected const string TRANSACTION_TIMESTAMP_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        public PayModel()
        {
            Logger.Trace("[PayModel:PayModel]");
        }
        //Exposed Methods/Interfaces
        public async Task<PayAndVerifyExecuteResult> PayAndVerify(decimal dTotalAmount, decimal dSaleAmount, decimal dTipAmount, string sToken, DateTime dTimestamp)
        {
            PayAndVerifyExecuteResult oResult = new PayAndVerifyExecuteResult();

            Logger.Trace("[PayModel:PayAndVerify] dTimestamp=" + dTimestamp.ToString(TRANSACTION_TIMESTAMP_DATETIME_FORMAT));

            Logger.Trace("[PayModel:PayAndVerify] STEP 1 - Connecivity");

            //Use search request to check connectivity
            ExecuteResult<GetTransactionResultExResponse> oConnectivityResult = await this.ExecuteGetTransactionResultByToken(0.00m, "", dTimestamp);

            // A null Result means the probe got no response object, either a null reply or an
            // exception, so no payment is attempted.
            if (oConnectivityResult.Result != null)
            {
                Logger.Trace("[PayModel:PayAndVerify] STEP 2 - Payment");

                //Make payment
                ExecuteResult<PaymentResponse> oPaymentResult = await this.ExecutePayByToken(dTotalAmount, dSaleAmount, dTipAmount, sToken, dTimestamp);

                // Copies the payment outcome as it is. Result stays null when the call threw or
                // returned nothing.
                oResult.Success = oPaymentResult.Success;
                oResult.ErrorCode = oPaymentResult.ErrorCode;
                oResult.ErrorMessage = oPaymentResult.ErrorMessage;
                oResult.Result = oPaymentResult.Result;

                // Verifies only when the outcome is unknown, meaning the payment failed without
                // any response. A failure the server reported (Result set) is treated as final and
                // skips verification, and so does a success.
                if (!oResult.Success && oResult.Result == null)
                {
                    Logger.Trace("[PayModel:PayAndVerify] STEP 3 - Verification");

                    //Validate payment
                    await Task.Delay(1500);

                    // Searches with the payment's own total, token and timestamp, not with the
                    // probe's zero and empty values.
                    ExecuteResult<GetTransactionResultExResponse> oTransactionResult = await this.ExecuteGetTransactionResultByToken(dTotalAmount, sToken, dTimestamp);

                    // Set whenever step 3 runs, whatever the lookup returns. ResultVerification is
                    // null if the lookup got no response.
                    oResult.Verified = true;
                    oResult.ResultVerification = oTransactionResult.Result;

                    if (oTransactionResult.Success && oTransactionResult.Result != null)
                    {
                        // Only a found transaction with error 0 turns the result into a success.
                        // Result keeps the null payment response, so callers must read
                        // ResultVerification for the details. Any other lookup outcome leaves the
                        // failed payment values in place.
                        if (oTransactionResult.ErrorCode == 0)
                        {
                            Logger.Trace("[PayModel:PayAndVerify] VERIFIED");

                            oResult.Success = oTransactionResult.Success;
                            oResult.ErrorCode = oTransactionResult.ErrorCode;
                            oResult.ErrorMessage = oTransactionResult.ErrorMessage;
                        }
                    }
                    else
                    {
                        Logger.Trace("[PayModel:PayAndVerify] Verification failed");
                    }
                }
                else
                {
                    Logger.Trace("[PayModel:PayAndVerify] Verification skipped");
                }
            }
            else
            {
                oResult.Success = false;
                // No payment was sent on this path. -1 is the same value as ErrorIDEnum.Unknown.
                oResult.ErrorCode = -1;
                oResult.ErrorMessage = "Please retry.  Could not connect to network.";
                oResult.Result = null;
            }

            Logger.Trace("[PayModel:PayAndVerify] oResult=" + StringUtilities.ForceString(oResult));

            return oResult;
        }


        //Internal Methods/Interfaces
        protected async Task<ExecuteResult<PaymentResponse>> ExecutePayByToken(decimal dTotalAmount, decimal dSaleAmount, decimal dTipAmount, string sToken, DateTime dTimestamp)
        {
            // Builds and sends one PayByToken request. A null or empty token skips the call and
            // returns this object as constructed. Any exception is logged and swallowed, which
            // leaves whatever fields were set before it.
            ExecuteResult<PaymentResponse> oResult = new ExecuteResult<PaymentResponse>();

            Logger.Trace("[PayModel:ExecutePayByToken]");
            Logger.Trace("[PayModel:ExecutePayByToken] dTotalAmount=" + dTotalAmount);
            Logger.Trace("[PayModel:ExecutePayByToken] dSaleAmount=" + dSaleAmount);
            Logger.Trace("[PayModel:ExecutePayByToken] dTipAmount=" + dTipAmount);
            // The token is logged only in masked form, as MaskToken produces it.
            Logger.Trace("[PayModel:ExecutePayByToken] sToken=" + MaskToken(sToken));
            Logger.Trace("[PayModel:ExecutePayByToken] dTimestamp=" + dTimestamp.ToString(TRANSACTION_TIMESTAMP_DATETIME_FORMAT));

            try
            {
                if (sToken != null && sToken.Length > 0)
                {
                    SettingsManager oSettingsManager = new SettingsManager();

                    Logger.Trace("[PayModel:ExecutePayByToken] Merchant=" + StringUtilities.ForceString(oSettingsManager.Get("pref_auth_merchantid")).Trim());
                    Logger.Trace("[PayModel:ExecutePayByToken] Store=" + StringUtilities.ForceString(oSettingsManager.Get("pref_auth_storeid")).Trim());
                    Logger.Trace("[PayModel:ExecutePayByToken] Terminal=" + StringUtilities.ForceString(oSettingsManager.Get("pref_auth_terminalid")).Trim());

                    PayByTokenRequest oRequest = new PayByTokenRequest();

                    oRequest.Token = sToken;

                    // Transaction.Amount carries the total and TipAmount the tip, while the single
                    // sales line below carries the sale amount. For example, total 25.00, tip 5.00
                    // and sale 20.00 go out as those three values. Nothing here derives one value
                    // from the others.
                    oRequest.Payment.Transaction.Amount = dTotalAmount;
                    oRequest.Payment.Transaction.TipAmount = dTipAmount;
                    oRequest.Payment.Transaction.AuthCode = "";
                    oRequest.Payment.Transaction.LaneID = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_terminalid").Trim());
                    oRequest.Payment.Transaction.MerchantID = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_merchantid").Trim());
                    oRequest.Payment.Transaction.OperatorID = "";
                    // The store is identified by StoreCode, read from the store-id setting.
                    // StoreID is always sent as 0.
                    oRequest.Payment.Transaction.StoreID = 0;
                    oRequest.Payment.Transaction.StoreCode = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_storeid")).Trim();
                    oRequest.Payment.Transaction.TransactionDate = dTimestamp.ToString(TRANSACTION_TIMESTAMP_DATETIME_FORMAT);
                    oRequest.Payment.Transaction.TransactionID = "";
                    oRequest.Payment.Transaction.TransactionType = WebServicesV2.Types.eTransactionPaymentType.InsideStore;

                    // One sales line of quantity 1, whose Amount (decimal) and Price (float) both
                    // hold the sale amount.
                    SalesInfo oSaleInfo = new SalesInfo();

                    oSaleInfo.Amount = dSaleAmount;
                    oSaleInfo.Price = (float)dSaleAmount;
                    oSaleInfo.ProductCode = "";
                    oSaleInfo.Quantity = 1.0f;

                    oRequest.Payment.SalesDetail.Add(oSaleInfo);

                    Logger.Trace("[PayModel:ExecutePayByToken] oRequest.Payment=" + StringUtilities.GetProperties(oRequest.Payment));

                    // Shared static configuration, rewritten from the setting before every call,
                    // so the most recent setting applies.
                    VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.RootUrl = StringUtilities.ForceString(oSettingsManager.Get("pref_webservice_root_url").Trim());

                    PayByTokenService oService = new PayByTokenService(oRequest);

                    // Credentials from settings replace the ones the Service constructor took from
                    // ServiceConfiguration.
                    oService.AuthenticationType = BririDex.Shared.Core.WebServices.AuthenticationType.Basic;
                    oService.Username = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_username"));
                    oService.Password = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_password"));

                    PaymentResponse oResponse = await oService.ExecuteAsync<PaymentResponse>();

                    if (oResponse != null)
                    {
                        Logger.Trace("[PayModel:ExecutePayByToken] oResponse=" + StringUtilities.GetProperties(oResponse));

                        // Success only when the server's error ID equals ErrorIDEnum.Success (0).
                        // A reply with any other ID still sets Result, and PayAndVerify treats
                        // that as a known, final failure.
                        oResult.Success = (oResponse.Error.ID == (int)WebServicesV2.Common.Error.ErrorIDEnum.Success);
                        oResult.ErrorCode = oResponse.Error.ID;
                        oResult.ErrorMessage = oResponse.Error.Message;
                        oResult.Result = oResponse;
                    }
                    else
                    {
                        // No reply object came back. Success and Result are not set here, so
                        // PayAndVerify goes on to verification.
                        oResult.ErrorMessage = "Communication Error";
                    }
                }
            }
            catch(Exception e)
            {
                Logger.Trace("[PayModel:ExecutePayByToken] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[PayModel:ExecutePayByToken] oResult=" + oResult);

            return oResult;
        }

        protected async Task<ExecuteResult<GetTransactionResultExResponse>> ExecuteGetTransactionResultByToken(decimal dAmount, string sToken, DateTime dTimestamp)
        {
            // Follows the same pattern as ExecutePayByToken for the transaction lookup. Unlike
            // that method, only a null token skips the call; an empty token is sent, and
            // PayAndVerify's connectivity probe relies on that.
            ExecuteResult<GetTransactionResultExResponse> oResult = new ExecuteResult<GetTransactionResultExResponse>();

            Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken]");
            Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] dAmount=" + dAmount);
            Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] sToken=" + MaskToken(sToken));
            Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] dTimestamp=" + dTimestamp.ToString(TRANSACTION_TIMESTAMP_DATETIME_FORMAT));

            try
            {
                if (sToken != null)
                {
                    SettingsManager oSettingsManager = new SettingsManager();

                    SearchRequestByToken oRequest = new SearchRequestByToken();

                    oRequest.Token = sToken;
                    oRequest.Amount = dAmount;
                    oRequest.TransactionDate = dTimestamp.ToString(TRANSACTION_TIMESTAMP_DATETIME_FORMAT);

                    Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] oRequest.Amount=" + oRequest.Amount + " oRequest.TransactionDate=" + oRequest.TransactionDate);

                    // Same static root URL refresh as in ExecutePayByToken.
                    VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.RootUrl = StringUtilities.ForceString(oSettingsManager.Get("pref_webservice_root_url").Trim());

                    GetTransactionResultByTokenService oService = new GetTransactionResultByTokenService(oRequest);

                    oService.AuthenticationType = BririDex.Shared.Core.WebServices.AuthenticationType.Basic;
                    oService.Username = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_username"));
                    oService.Password = StringUtilities.ForceString(oSettingsManager.Get("pref_auth_password"));

                    GetTransactionResultExResponse oResponse = await oService.ExecuteAsync<GetTransactionResultExResponse>();

                    if (oResponse != null)
                    {
                        Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] oResponse=" + StringUtilities.GetProperties(oResponse));

                        // Same success rule as the payment call. PayAndVerify's probe checks only
                        // that Result is set, so an error reply still counts as connected.
                        oResult.Success = (oResponse.Error.ID == (int)WebServicesV2.Common.Error.ErrorIDEnum.Success);
                        oResult.ErrorCode = oResponse.Error.ID;
                        oResult.ErrorMessage = oResponse.Error.Message;
                        oResult.Result = oResponse;
                    }
                    else
                    {
                        oResult.ErrorMessage = "Communication Error";
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[PayModel:ExecuteGetTransactionResultByToken] oResult=" + oResult);

            return oResult;
        }

        /// <summary>
        /// Keeps the last four characters and replaces the rest with stars, keeping the length:
        /// "1234567890" becomes "******7890". Four or fewer characters are all starred ("abc"
        /// becomes "***"), and null becomes an empty string.
        /// </summary>
        protected static string MaskToken(string sToken)
        {
            string sValue = sToken ?? "";

            if (sValue.Length > 4)
            {
                return new string('*', sValue.Length - 4) + sValue.Substring(sValue.Length - 4);
            }

            return new string('*', sValue.Length);
        }
    }

    /// <summary>
    /// Payment result plus verification state. Verified says that step 3 ran, and
    /// ResultVerification holds that step's lookup response.
    /// </summary>
    public class PayAndVerifyExecuteResult : ExecuteResult<PaymentResponse>
    {
        public bool Verified { get; set; }
        public GetTransactionResultExResponse ResultVerification { get; set; }

        public PayAndVerifyExecuteResult()
        {
            this.Verified = false;
        }
    }
}
