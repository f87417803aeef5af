/*
 * Transaction detail records: a base with date, merchant, store, amount and approval fields, a
 * fuel variant that adds pump, fuel type, price and quantity, and an inside-store variant that
 * adds nothing.
 */
using VALVALIX.MobilePayment.Core.WebServices.Types;
using BririDex.Shared.Core.WebServices;
using System;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class FuelTransactionDetail : TransactionDetail
    {
        public uint PumpID { get; set; }

        public string FuelType { get; set; }
        public float FuelPrice { get; set; }

        public float Quantity { get; set; }
        public string UnitsOfMeasure { get; set; }
    }

    public class InsideStoreTransactionDetail : TransactionDetail
    {
    }

    public class TransactionDetail : BaseJsonObject
    {
        public string TransactionDate { get; set; }

        public string MerchantID { get; set; }

        /// <summary>
        /// Marked obsolete as a warning only (error flag false), so existing uses still compile.
        /// StoreCode identifies the store instead.
        /// </summary>
        [Obsolete("StoreID is obsolete; Use StoreCode instead", false)]
        public uint StoreID { get; set; }
        public string StoreCode { get; set; }
        public string StoreDescription { get; set; }
        public eStorePosType PosType { get; set; }

        public decimal Amount { get; set; }
        public string CurrencyType { get; set; }

        public long TransactionID { get; set; }
        public string NpcApprovalCode { get; set; }
    }
}
