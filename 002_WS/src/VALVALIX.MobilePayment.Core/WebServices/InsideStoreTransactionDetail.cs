using BririDex.Shared.Core.WebServices;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class InsideStoreTransactionDetail : TransactionDetail
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public InsideStoreTransactionDetail()
        {
        }
    }
}
