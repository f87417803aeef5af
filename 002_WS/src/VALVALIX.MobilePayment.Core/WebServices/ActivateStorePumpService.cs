using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class ActivateStorePumpService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_ACTIVATE_STORE_PUMP = "ActivateStorePump";

        //--------------------------------------------------------------------------------------------------------------------------------
        public ActivateStorePumpService(ActivateStorePumpRequest oRequest)
            : base(SERVICE_URL_ACTIVATE_STORE_PUMP, oRequest)
        {
        }
    }
}
