/*
 * Response to the transaction lookup: the error block plus the TransactionResult found.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.GetTransactionResultByToken
{
    public class GetTransactionResultExResponse : Response
    {
        public TransactionResult TransactionResult { get; set; }

        public GetTransactionResultExResponse()
        {
        }
    }
}
