/*
 * Fields shared by fuel and inside-store transaction details. TransactionResult reads them for the
 * amount, transaction ID, approval code and point-of-sale type. The constructor sets nothing, so
 * strings start null and numbers start at 0.
 */
using System;
using BririDex.Shared.Core.WebServices;

using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.Types;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class TransactionDetail : BaseJsonObject
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string TransactionDate { get; set; }
        public string MerchantID { get; set; }
        /// <summary>
        /// Any use of StoreID raises an obsolete warning when built, and StoreCode carries the
        /// store identity instead.
        /// </summary>
        [Obsolete("StoreID is obsolete; Use StoreCode instead")]
        public uint StoreID { get; set; }
        public string StoreCode { get; set; }
        public string StoreDescription { get; set; }
        public eStorePosType PosType { get; set; }
        /// <summary>
        /// Amount is decimal, and TransactionResult formats it with two decimals and group
        /// separators.
        /// </summary>
        public decimal Amount { get; set; }
        public string CurrencyType { get; set; }
        public long TransactionID { get; set; }
        public string NpcApprovalCode { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionDetail()
        {
        }
    }
}
