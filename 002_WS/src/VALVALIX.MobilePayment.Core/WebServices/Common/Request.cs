using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServices.Common
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class Request : BaseRequest
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public Request()
        {
        }
    }
}
