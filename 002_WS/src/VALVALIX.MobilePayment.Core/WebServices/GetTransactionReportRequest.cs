/*
 * Transaction history request for GetTransactionReportService. It identifies the user by session,
 * token and email, all copied from ServiceConfiguration at construction.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionReportRequest : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long SessionID { get; set; }
        public string Token { get; set; }
        public string Email { get; set; }
        public int MaxRows { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionReportRequest()
        {
            this.SessionID = ServiceConfiguration.SessionID;
            this.Token = ServiceConfiguration.Token;
            this.Email = ServiceConfiguration.Email;
            // At most 15 rows by default, and callers can change this before sending.
            this.MaxRows = 15;
            // The date bounds start as empty strings and are filled only if the caller sets them
            // after construction.
            this.StartDate = "";
            this.EndDate = "";
        }
    }
}
