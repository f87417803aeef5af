/*
 * Outcome of one payment session, as returned by the transaction result responses and as stored in
 * ServiceConfiguration for history selection. TransactionStatus decides which of the two detail
 * objects is read. The Result properties turn the fuel or inside-store detail into display
 * strings, and GetPOSType returns its point-of-sale type. Each display property starts from an
 * empty string, fills it only for a complete status, and swallows any exception, so unfinished,
 * unknown or incomplete results show as "".
 */
using System;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.WebServices.Types;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class TransactionResult : BaseJsonObject
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public long SessionID { get; set; }
        /// <summary>
        /// TransactionQuery copies this session and token when this result is the selected history
        /// entry.
        /// </summary>
        public string Token { get; set; }
        public eTransactionStatusType TransactionStatus { get; set; }
        /// <summary>
        /// Only the detail that matches TransactionStatus is read, and the other is ignored.
        /// </summary>
        public FuelTransactionDetail FuelTransactionResult { get; set; }
        public InsideStoreTransactionDetail InsideStoreTransactionResult { get; set; }
        /// <summary>
        /// True only for the two complete statuses. InProgress, TransactionNotFound and the default
        /// 0 give false.
        /// </summary>
        public bool IsValidResult { get { return (TransactionStatus == eTransactionStatusType.FuelTransactionComplete || TransactionStatus == eTransactionStatusType.InsideStoreTransactionComplete); } }

        //--------------------------------------------------------------------------------------------------------------------------------
        public TransactionResult()
        {
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public enum eTransactionStatusType
        {
            /// <summary>
            /// TransactionNotFound is 0, so a result whose status was never set reads as not found.
            /// </summary>
            TransactionNotFound = 0,
            InProgress = 1,
            FuelTransactionComplete = 2,
            InsideStoreTransactionComplete = 3
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public string ResultAmount
        {
            get
            {
                string sResultAmount = "";

                try
                {
                    switch (TransactionStatus)
                    {
                        case eTransactionStatusType.FuelTransactionComplete:
                            // For example, Amount 1234.5 gives "$1,234.50", with group and decimal
                            // marks following the current culture. If the matching detail object
                            // is null, the NullReferenceException is caught below and "" is
                            // returned.
                            sResultAmount = "$" + FuelTransactionResult.Amount.ToString("#,##0.00");
                            break;
                            
                        case eTransactionStatusType.InsideStoreTransactionComplete:
                            sResultAmount = "$" + InsideStoreTransactionResult.Amount.ToString("#,##0.00");
                            break;
                    }
                }
                catch(Exception) { }

                return sResultAmount;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public string ResultUnitPrice
        {
            get
            {
                string sResultUnitPrice = "";

                try
                {
                    // Only the fuel case is handled, because inside-store details carry no price
                    // or unit.
                    switch (TransactionStatus)
                    {
                        case eTransactionStatusType.FuelTransactionComplete:
                            // For example, FuelPrice 3.4567 with unit "gallon" gives
                            // "$3.457/gallon", and a null unit leaves "$3.457/".
                            sResultUnitPrice = "$" + FuelTransactionResult.FuelPrice.ToString("#,##0.000") + "/" + Convert.ToString(FuelTransactionResult.UnitsOfMeasure);
                            break;
                    }
                }
                catch (Exception) { }

                return sResultUnitPrice;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public string ResultQuantity
        {
            get
            {
                string sResultQuantity = "";

                try
                {
                    switch (TransactionStatus)
                    {
                        case eTransactionStatusType.FuelTransactionComplete:
                            // Convert.ToString of the float uses the current culture, so 12.5 with
                            // "gallon" gives "12.5 gallon(s)" where the decimal mark is a period.
                            sResultQuantity = Convert.ToString(FuelTransactionResult.Quantity) + " " + Convert.ToString(FuelTransactionResult.UnitsOfMeasure) + "(s)";
                            break;
                    }
                }
                catch (Exception) { }

                return sResultQuantity;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public string ResultTransactionID
        {
            get
            {
                string sResultTransactionID = "";

                try
                {
                    // Both complete statuses carry an ID, and any other status leaves "".
                    switch (TransactionStatus)
                    {
                        case eTransactionStatusType.FuelTransactionComplete:
                            // The long ID becomes plain digits with no grouping, so 1001 gives
                            // "1001".
                            sResultTransactionID = Convert.ToString(FuelTransactionResult.TransactionID);
                            break;

                        case eTransactionStatusType.InsideStoreTransactionComplete:
                            sResultTransactionID = Convert.ToString(InsideStoreTransactionResult.TransactionID);
                            break;
                    }
                }
                catch (Exception) { }

                return sResultTransactionID;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public string ResultApprovalCode
        {
            get
            {
                string sResultApproval = "";

                try
                {
                    switch (TransactionStatus)
                    {
                        case eTransactionStatusType.FuelTransactionComplete:
                            // Convert.ToString returns a null string unchanged, so a missing
                            // approval code comes back as null, not "".
                            sResultApproval = Convert.ToString(FuelTransactionResult.NpcApprovalCode);
                            break;

                        case eTransactionStatusType.InsideStoreTransactionComplete:
                            sResultApproval = Convert.ToString(InsideStoreTransactionResult.NpcApprovalCode);
                            break;
                    }
                }
                catch (Exception) { }

                return sResultApproval;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public eStorePosType GetPOSType()
        {
            // Unknown is returned for any status that is not complete.
            eStorePosType ePOSType = eStorePosType.Unknown;

            // Unlike the display properties, this has no try/catch, so the detail object matching
            // a complete status must be non-null or the call throws.
            if (this.IsValidResult == true)
            {
                switch (this.TransactionStatus)
                {
                    case eTransactionStatusType.FuelTransactionComplete:
                        ePOSType = this.FuelTransactionResult.PosType;
                        break;

                    case eTransactionStatusType.InsideStoreTransactionComplete:
                        ePOSType = this.InsideStoreTransactionResult.PosType;
                        break;
                }
            }
            // The chosen type is traced on every call, including when it is Unknown.
            Logger.Trace("[TransactionResult:GetPOSType] ePOSType=" + ePOSType);

            return ePOSType;
        }
    }
}
