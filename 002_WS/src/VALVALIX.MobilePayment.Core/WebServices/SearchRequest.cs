/*
 * Request body for GetTransactionReceiptService. Its only field is a TransactionQuery, which
 * targets either the selected history transaction or the current session at the time this request
 * is built.
 */
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Utilities;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class SearchRequest : Common.Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionQuery Query { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public SearchRequest()
        {
            // The query is built here, so SelectedHistoryTransactionResult must be set or cleared
            // before the SearchRequest is created.
            this.Query = new TransactionQuery();
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            return this.GetProperties();
        }
    }
}
