/*
 * Gives callers a service-level API for the app event log. Each method resolves the registered
 * AppEventDataModel from the current TinyIoC container on every call and delegates to it. The
 * typed Add helpers turn their inputs into labelled text parameters and pass them through Add to
 * InsertAppEvent, which also trims the stored log.
 */
using System.Collections.Generic;
using System.Linq;

using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using VALVALIX.MobilePayment.Core.Database.AppEvents;

namespace VALVALIX.MobilePayment.Core.ModelsV2.AppEvents
{
    public class AppEventModel
    {
        public AppEventModel()
        {
        }

        public async System.Threading.Tasks.Task<List<AppEvent>> GetAll()
        {
            Logger.Trace("[AppEventModel:GetAll]");
            List<AppEvent> oAppEvents = null;

            AppEventDataModel oDataModel = TinyIoCContainer.Current.Resolve<AppEventDataModel>();

            if (oDataModel != null)
            {
                oAppEvents = await oDataModel.QueryAll();
            }

            // GetAll returns null rather than an empty list when the resolved data model is null,
            // so callers must check for it.
            Logger.Trace("[AppEventModel:GetAll] oAppEvents=" + ((oAppEvents != null) ? string.Concat(oAppEvents.Select(o => o.ToString() + ", ")) : "NULL!!!"));
            return oAppEvents;
        }

        public async System.Threading.Tasks.Task<bool> AddWebServiceEvent(string sSummary, string sDetail, string sRequestJson, string sResponseJson, System.Exception oException = null)
        {
            // Null request or response JSON is written as the text NULL via ForceString. The third
            // parameter stays null unless an exception is given, in which case it holds the
            // exception type and message.
            return await Add(sSummary, sDetail, AppEventType.WebService, "Request = " + StringUtilities.ForceString(sRequestJson, "NULL"), "Response = " + StringUtilities.ForceString(sResponseJson, "NULL"), ((oException != null) ? "Exception = " + oException.GetType() + ": " + oException.Message : null));
        }

        public async System.Threading.Tasks.Task<bool> AddResultScreenEvent(string sSummary, string sDetail, string sMessage)
        {
            // Only the first parameter slot is used for result screens; the other two are stored
            // as null.
            return await Add(sSummary, sDetail, AppEventType.ResultScreen, "Message = " + StringUtilities.ForceString(sMessage, "NULL"), null, null);
        }

        public async System.Threading.Tasks.Task<bool> Add(string sSummary, string sDetail, AppEventType eType, string sParameter1 = null, string sParameter2 = null, string sParameter3 = null)
        {
            bool bSuccess = false;
            Logger.Trace("[AppEventModel:Add]");

            AppEventDataModel oDataModel = TinyIoCContainer.Current.Resolve<AppEventDataModel>();

            if (oDataModel != null)
            {
                bSuccess = await oDataModel.InsertAppEvent(sSummary, sDetail, eType, sParameter1, sParameter2, sParameter3);
            }

            Logger.Trace("[AppEventModel:Add] bSuccess=" + bSuccess);
            return bSuccess;
        }
    }
}
