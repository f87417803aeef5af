using VALVALIX.MobilePayment.Core.WebServices.Common;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class GetTransactionReportService : Service
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public const string SERVICE_URL_GET_TRANSACTION_REPORT = "GetTransactionReport";

        //--------------------------------------------------------------------------------------------------------------------------------
        public GetTransactionReportService(GetTransactionReportRequest oRequest)
            : base(SERVICE_URL_GET_TRANSACTION_REPORT, oRequest)
        {
        }
    }
}
