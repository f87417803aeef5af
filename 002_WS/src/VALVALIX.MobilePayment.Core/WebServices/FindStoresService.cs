using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class FindStoresService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_FIND_STORES = "FindStores";

        //--------------------------------------------------------------------------------------------------------------------------------
        public FindStoresService(FindStoresRequest oRequest)
            : base(SERVICE_URL_FIND_STORES, oRequest)
        {
        }
    }
}
