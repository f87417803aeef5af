/*
 * Service for the FindStores method. The constant is the URL segment passed to the base Service.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.FindStores
{
    public class FindStoresService : Service
    {
        public const string SERVICE_URL_FIND_STORES = "FindStores";

        public FindStoresService(FindStoresRequest oRequest)
            : base(SERVICE_URL_FIND_STORES, oRequest)
        {
        }
    }
}
