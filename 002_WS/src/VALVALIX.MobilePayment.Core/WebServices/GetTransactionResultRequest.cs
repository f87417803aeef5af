/*
 * Asks GetTransactionResultService for the outcome of one session, identified only by the
 * SessionID copied from ServiceConfiguration.
 */
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionResultRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long SessionID { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionResultRequest()
        {
            // The static constructor never sets SessionID, so until a session is stored this sends
            // 0.
            this.SessionID = ServiceConfiguration.SessionID;
        }
    }
}
