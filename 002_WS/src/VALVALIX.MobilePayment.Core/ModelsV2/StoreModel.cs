/*
 * Wraps the FindStores web service call in an ExecuteResult, so callers get a status object
 * instead of an exception. ExecuteFindStores builds the request from coordinates and a range in
 * miles, awaits the service, and copies the response's error ID and message into the result.
 */
using System;

using VALVALIX.MobilePayment.Core.ModelsV2.Common;
using VALVALIX.MobilePayment.Core.WebServicesV2.FindStores;

using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.ModelsV2
{
    public class StoreModel
    {
        public StoreModel()
        {
            Logger.Trace("[StoreModel:StoreModel]");
        }


        public async System.Threading.Tasks.Task<ExecuteResult<FindStoresResponse>> ExecuteFindStores(float fLatitude, float fLongitude, float fRange = 30f)
        {
            ExecuteResult<FindStoresResponse> oResult = new ExecuteResult<FindStoresResponse>();
            Logger.Trace("[StoreModel:ExecuteFindStores]");

            try
            {
                FindStoresService oService = new FindStoresService(new FindStoresRequest { SourceLatitude = fLatitude, SourceLongitude = fLongitude, RangeMiles = fRange });

                var oResponse = await oService.ExecuteAsync<FindStoresResponse>();

                if (oResponse != null)
                {
                    Logger.Trace("[StoreModel:ExecuteFindStores] oResponse=" + oResponse);

                    // Success holds only when the returned error ID equals the Success enum value.
                    // The full response is attached either way, so callers can still inspect it on
                    // failure.
                    oResult.Success = (oResponse.Error.ID == (int)WebServicesV2.Common.Error.ErrorIDEnum.Success);
                    oResult.ErrorCode = oResponse.Error.ID;
                    oResult.ErrorMessage = oResponse.Error.Message;

                    oResult.Result = oResponse;
                }
                else
                {
                    // -10 marks a communication failure for a null response and for any exception
                    // thrown in the try block, including one raised while reading oResponse.Error.
                    oResult.ErrorCode = -10;
                    oResult.ErrorMessage = "Communication Error";
                }
            }
            catch (Exception exE)
            {
                Logger.Trace("[StoreModel:ExecuteFindStores] EXCEPTION E=" + exE);
                oResult.ErrorCode = -10;
                oResult.ErrorMessage = exE.Message;
            }

            Logger.Trace("[StoreModel:ExecuteFindStores] oResult=" + oResult);

            return oResult;
        }
    }
}
