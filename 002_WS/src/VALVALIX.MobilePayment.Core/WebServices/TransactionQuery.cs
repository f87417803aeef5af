/*
 * Identifies which transaction a SearchRequest asks about, as a session ID and token pair chosen
 * at construction.
 */
using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class TransactionQuery : BaseJsonObject
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long SessionID { get; set; }
        public string Token { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionQuery()
        {
            // A selected history entry takes priority over the current session. For example, with
            // a history result of SessionID 42 selected, the query carries 42 and that result's
            // token, even if ServiceConfiguration.SessionID holds another value. Setting the
            // selection back to null targets the last transaction again.
            if (ServiceConfiguration.SelectedHistoryTransactionResult != null)
            {
                Logger.Trace("[TransactionQuery:TransactionQuery] Use HISTORY");
                this.SessionID = ServiceConfiguration.SelectedHistoryTransactionResult.SessionID;
                this.Token = ServiceConfiguration.SelectedHistoryTransactionResult.Token;
            }
            else
            {
                Logger.Trace("[TransactionQuery:TransactionQuery] Use LAST TRANSACTION");
                this.SessionID = ServiceConfiguration.SessionID;
                this.Token = ServiceConfiguration.Token;
            }
        }
    }
}
