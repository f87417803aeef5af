/*
 * Fuel-specific transaction detail that adds pump, fuel type, price, quantity and unit to the
 * shared TransactionDetail fields. TransactionResult formats FuelPrice to three decimals and joins
 * Quantity with UnitsOfMeasure for display.
 */
using BririDex.Shared.Core.WebServices;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class FuelTransactionDetail : TransactionDetail
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public uint PumpID { get; set; }
        public string FuelType { get; set; }
        public float FuelPrice { get; set; }
        /// <summary>
        /// Price and quantity are float, unlike the decimal Amount.
        /// </summary>
        public float Quantity { get; set; }
        public string UnitsOfMeasure { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public FuelTransactionDetail()
        {
        }
    }
}
