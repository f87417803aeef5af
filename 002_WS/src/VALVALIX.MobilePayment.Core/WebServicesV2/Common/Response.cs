/*
 * Base for V2 responses. It adds the Error block that PayModel reads to decide success.
 */
using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class Response : BaseResponse
    {
        public Error Error { get; set; }

        public Response()
        {
        }
    }
}
