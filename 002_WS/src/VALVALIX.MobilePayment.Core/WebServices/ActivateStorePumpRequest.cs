/*
 * Request body sent by ActivateStorePumpService. Its constructor copies the current token and
 * merchant from ServiceConfiguration and builds a new Store and DebugInfo, so those static values
 * must be set before the request is built.
 */
namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class ActivateStorePumpRequest : Common.Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Token { get; set; }
        public Store Store { get; set; }
        public string MerchantID { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public ActivateStorePumpRequest()
        {
            this.Token = ServiceConfiguration.Token;
            // Store copies StoreCode and PumpID from ServiceConfiguration at this moment, so a
            // pump never chosen is sent as 0.
            this.Store = new Store();
            this.MerchantID = ServiceConfiguration.MerchantID;
            this.DebugInfo = new DebugInfo();
        }
    }
}
