/*
 * Store and pump pair embedded in ActivateStorePumpRequest. The constructor copies the chosen
 * StoreCode and PumpID from ServiceConfiguration, so both must be set before the request is built.
 */
using VALVALIX.MobilePayment.Core.Utilities;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class Store
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string StoreCode { get; set; }
        public uint PumpID { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public Store()
        {
            this.StoreCode = ServiceConfiguration.StoreCode;
            // Without a chosen pump, this is UNINITIALIZED, which is 0.
            this.PumpID = ServiceConfiguration.PumpID;
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            // Returns the result of the GetProperties extension for this instance.
            return this.GetProperties();
        }
    }
}
