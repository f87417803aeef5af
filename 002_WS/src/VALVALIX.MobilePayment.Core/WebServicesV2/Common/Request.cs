/*
 * Common base for V2 request bodies. It adds nothing to BaseRequest.
 */
using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class Request : BaseRequest
    {
        public Request()
        {
        }
    }
}
