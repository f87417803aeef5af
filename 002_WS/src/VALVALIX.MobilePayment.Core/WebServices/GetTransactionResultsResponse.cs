using System.Collections.Generic;
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionResultsResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public List<TransactionResult> TransactionResults { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionResultsResponse()
        {
        }
    }
}
