/*
 * Base for every V2 web service call. The constructor points the base service at the configured
 * base URL plus a method segment and sets Basic auth from ServiceConfiguration. LogTransaction
 * records each call as an app event when that is enabled. Before logging, the request and response
 * JSON pass through MaskJson, which replaces the string values of Token and MerchantID fields with
 * stars.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.WebServices;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class Service : BaseService
    {
        public Service(string sMethodUrlSegment, Request oRequest)
            : base(WebServices.ServiceConfiguration.BaseUrl, sMethodUrlSegment, oRequest) // pass BaseUrl from configuration 
        {
            Logger.Trace("[Service:Service]");

            // Callers can overwrite these afterwards, and PayModel replaces them with values from
            // settings.
            this.AuthenticationType = AuthenticationType.Basic;
            this.Username = WebServices.ServiceConfiguration.Username; // pass Username from configuration
            this.Password = WebServices.ServiceConfiguration.Password; // pass Password from configuration
        }

        protected override async Task LogTransaction(string sMethodUrl, string sFullUrl, string sJsonRequest, string sJsonResponse, HttpResponseMessage oHttpResponseMessage, System.Exception oException)
        {
            Logger.Trace("[Service:LogTransaction]");

            if (WebServices.ServiceConfiguration.AppEventEnabled)
            {
                Logger.Trace("[Service:LogTransaction] Log the transaction");
                string sRequestType = StringUtilities.ForceString(sMethodUrl);
                // Gives "NULL" when no HTTP response message was passed in.
                string sResponseCode = "Status Code = " + (oHttpResponseMessage != null ? StringUtilities.ForceString(oHttpResponseMessage.StatusCode) : "NULL");
                Core.ModelsV2.AppEvents.AppEventModel oModel = new Core.ModelsV2.AppEvents.AppEventModel();
                await oModel.AddWebServiceEvent(sRequestType, sResponseCode, MaskJson(sJsonRequest), MaskJson(sJsonResponse), oException);
            }
        }

        protected string MaskJson(string sJson)
        {
            // Masks every Token value first, then every MerchantID value. Each pass keeps the text
            // the same length.
            string sReturn = MaskJsonStringValue(sJson, "Token");

            sReturn = MaskJsonStringValue(sReturn, "MerchantID");

            return sReturn;
        }

        /// <summary>
        /// Finds each quoted field name, takes the next quote after it as the start of the value
        /// and the following quote as its end, and replaces the characters between them with stars.
        /// Example: {"Token":"abcd"} becomes {"Token":"****"}, and with iMaxDigitsToReplace 2 it
        /// becomes {"Token":"**cd"}. The default of -1 masks the whole value. On an exception, the
        /// partly masked text is returned.
        /// </summary>
        protected string MaskJsonStringValue(string sJson, string sFieldName, int iMaxDigitsToReplace = -1)
        {
            try
            {
                if (sJson != null && sJson.Length > 0)
                {
                    if (sFieldName != null && sFieldName.Length > 0)
                    {
                        // The quotes around the name keep it from matching inside a longer name
                        // such as SubMerchantID. The search is case-sensitive.
                        string sSearchString = "\"" + sFieldName + "\"";
                        int iFieldLoc = sJson.IndexOf(sSearchString);

                        Logger.Trace("[Service:MaskJsonStringValue] iFieldLoc=" + iFieldLoc);

                        while (iFieldLoc > 0)
                        {
                            int iValueStart = sJson.IndexOf("\"", iFieldLoc + sSearchString.Length);
                            int iValueEnd = sJson.IndexOf("\"", iValueStart + 1);
                            int iValueLength = iValueEnd - iValueStart - 1;

                            if (iMaxDigitsToReplace >= 0 && iMaxDigitsToReplace < iValueLength)
                            {
                                iValueLength = iMaxDigitsToReplace;
                            }

                            StringBuilder oBuilder = new StringBuilder(sJson);

                            oBuilder.Remove(iValueStart + 1, iValueLength);
                            oBuilder.Insert(iValueStart + 1, new string('*', iValueLength));

                            sJson = oBuilder.ToString();
                            // Resumes the search after the value just masked, so each occurrence
                            // is masked once.
                            iFieldLoc = sJson.IndexOf(sSearchString, iValueEnd);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[Service:MaskJsonStringValue] EXCEPTION E=" + e.ToString());
            }

            return sJson;
        }
    }
}
