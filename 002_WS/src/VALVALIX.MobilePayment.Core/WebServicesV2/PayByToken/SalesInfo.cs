/*
 * One sales line in a payment. PayModel sends a single line with quantity 1.
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class SalesInfo : BaseJsonObject
    {
        public string ProductCode { get; set; }
        public float Quantity { get; set; }
        public float Price { get; set; }
        public decimal Amount { get; set; }
    }
}
