/*
 * Where a transaction was paid; zero, the enum default, is Unknown.
 */
namespace VALVALIX.MobilePayment.Core.WebServicesV2.Types
{
    public enum eTransactionPaymentType
    {
        Unknown = 0,
        InsideStore = 1
    }
}
