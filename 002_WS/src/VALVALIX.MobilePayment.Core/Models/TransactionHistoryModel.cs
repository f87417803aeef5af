/*
 * Loads the transaction report through the report web service and hands the response to the
 * caller. It also turns a single transaction result into up to five short display lines.
 * ExecuteService clears the stored MPay store location, then calls ExecuteGetTransactionReport.
 * That method builds a newly constructed report request, runs the service, traces every returned
 * result and passes the response up. ExecuteService's own delegate checks the error only for
 * logging before calling the caller's callback. HistoryListItemFormatter holds one
 * TransactionResult, and each FormatLine method branches on its TransactionStatus, reading either
 * the in-store or the fuel sub-result.
 */
using System;
using System.Text;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Network;
using BririDex.Shared.Core.Models;

namespace VALVALIX.MobilePayment.Core.Models
{
    /// <summary>
    /// Declares no fields of its own, and each call builds its own request and service objects, so
    /// overlapping calls do not share request state here.
    /// </summary>
    public class TransactionHistoryModel : BaseModel
    {
        #region Constructors ================================

        public TransactionHistoryModel()
        {
            Logger.Trace("[TransactionHistoryModel:TransactionHistoryModel]");
        }

        #endregion
        #region Public Methods ==============================
		
        /// <summary>
        /// Returns true as soon as the request has been handed to the service. The outcome arrives
        /// only through oCallback, which receives the response as returned, null included, so
        /// callers must test Error themselves.
        /// </summary>
        public bool ExecuteService<T>(Action<GetTransactionResultsResponse> oCallback) where T : new()
		{
            Logger.Trace("[TransactionHistoryModel:ExecuteService]");
			bool bExecutingService = false;

            ServiceConfiguration.MPayStoreLocation = null; // forget any store from running this model

            ExecuteGetTransactionReport<GetTransactionResultsResponse>(
                delegate(GetTransactionResultsResponse oGetTransactionResultsResponse)
                {
                    Logger.Trace("[TransactionHistoryModel:ExecuteService:anonymous] GET TRANSCTION HISTORY Complete");

                    // Success means a non-null response whose Error is present and validates as
                    // Success; a null response or a missing Error both count as failure. The flag
                    // is only traced, never passed on.
                    bool bServiceSuccess = false;
                    Error oError = null;

                    if (oGetTransactionResultsResponse != null)
                    {
                        oError = oGetTransactionResultsResponse.Error;
                        if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bServiceSuccess = true;
                        }
                    }
                    Logger.Trace("[TransactionHistoryModel:ExecuteService:anonymous] bServiceSuccess=" + bServiceSuccess);

                    // Called on success and failure alike, so the caller sees every completion,
                    // including a null response.
                    oCallback(oGetTransactionResultsResponse);
                }
            );
            // Set unconditionally once the call returns; it reports that the request was launched,
            // not how it ended.
            bExecutingService = true;

			return (bExecutingService);
		}

        #endregion
        #region Protected Methods ===========================
		
        /// <summary>
        /// Builds a fresh request and service for each call and forwards the response to oCallback
        /// after tracing it. The per-result trace loop runs only when both the response and its
        /// TransactionResults list are non-null, so a missing list just skips logging and a null
        /// response is still forwarded.
        /// </summary>
        protected void ExecuteGetTransactionReport<T>(Action<GetTransactionResultsResponse> oCallback) where T : new()
		{
            GetTransactionReportRequest oGetTransactionReportRequest = new GetTransactionReportRequest();
            GetTransactionReportService oGetTransactionReportService = new GetTransactionReportService(oGetTransactionReportRequest);
            oGetTransactionReportService.Execute<GetTransactionResultsResponse>(
                delegate (GetTransactionResultsResponse oGetTransactionResultsResponse) 
                {
                    Logger.Trace("[TransactionHistoryModel:ExecuteGetTransactionReport] GET TRANSACTION REPORT");

                    if (oGetTransactionResultsResponse != null)
                    {
                        Logger.Trace("[TransactionHistoryModel:ExecuteGetTransactionReport] oGetTransactionResultsResponse=" + oGetTransactionResultsResponse);
                        if (oGetTransactionResultsResponse.TransactionResults != null)
                        {
                            foreach (TransactionResult oTransactionResult in oGetTransactionResultsResponse.TransactionResults)
                            {
                                Logger.Trace("[TransactionHistoryModel:ExecuteGetTransactionReport] oTransactionResult=" + oTransactionResult);
                            }
                        }
                    }

                    oCallback(oGetTransactionResultsResponse);
                }
            );
		}

        #endregion
        #region Public Classes ==============================

        /// <summary>
        /// Formats one TransactionResult for a history list row, each line built independently.
        /// Only completed in-store and completed fuel results produce content. The stored result is
        /// dereferenced without a check, so a null result makes every FormatLine call throw.
        /// </summary>
        public class HistoryListItemFormatter
        {
            protected const string INDENT = "   ";

            protected TransactionResult m_oTransactionResult = null;

            public HistoryListItemFormatter(TransactionResult oTransactionResult)
            {
                m_oTransactionResult = oTransactionResult;
            }

            /// <summary>
            /// Produces the abbreviated month name and day, then ' at ', then the hour without a
            /// leading zero, the minutes, and the first letter of the AM/PM designator, with the
            /// time part lowercased; a 2:07 PM time becomes '2:07p'. Parsing and month names follow
            /// the current culture.
            /// </summary>
            protected string FormatDate(string sDateTime)
            {
                StringBuilder oStringBuilder = new StringBuilder();
                try
                {
                    DateTime dt = DateTime.Parse(sDateTime);
                    oStringBuilder.Append(dt.ToString("MMM d")).Append(" at ").Append(dt.ToString("h:mmt").ToLower());
                }
                catch (Exception)
                {
                    // silent, just return the string builder, which should be empty
                }
                // The builder is empty only when Parse or formatting threw, which includes a null
                // string, so any unparseable input reads 'Unknown Date'.
                if (oStringBuilder.Length == 0)
                {
                    oStringBuilder.Append("Unknown Date");
                }
                return (oStringBuilder.ToString());
            }

            /// <summary>
            /// First line: dollar amount and formatted date for the two completed kinds. The
            /// '#,##0.00' format groups thousands and always shows two decimals, so 1234.5 becomes
            /// '$1,234.50' and 0.5 becomes '$0.50'. Any other status, such as InProgress, gives
            /// 'Unknown transaction'.
            /// </summary>
            public string FormatLineOne()
            {
                StringBuilder oStringBuilder = new StringBuilder("");
                if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                    oStringBuilder.Append("$").Append(m_oTransactionResult.InsideStoreTransactionResult.Amount.ToString("#,##0.00"));
                    oStringBuilder.Append(" on ");
                    oStringBuilder.Append(FormatDate(m_oTransactionResult.InsideStoreTransactionResult.TransactionDate));
                }
                else if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.FuelTransactionComplete)
                {
                    oStringBuilder.Append("$").Append(m_oTransactionResult.FuelTransactionResult.Amount.ToString("#,##0.00"));
                    oStringBuilder.Append(" on ");
                    oStringBuilder.Append(FormatDate(m_oTransactionResult.FuelTransactionResult.TransactionDate));
                }
                else
                {
                    oStringBuilder.Append("Unknown transaction");
                }
                return (oStringBuilder.ToString());
            }

            public string FormatLineTwo()
            {
                StringBuilder oStringBuilder = new StringBuilder("");
                if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    string sCleanedStoreDescription = StringUtilities.ForceString(m_oTransactionResult.InsideStoreTransactionResult.StoreDescription);
                    // Caps the description at 40 characters: a 50-character description keeps its
                    // first 37 characters and gains '...', giving exactly 40.
                    if (sCleanedStoreDescription.Length > 40) // limit out of control store descriptions
                    {
                        sCleanedStoreDescription = sCleanedStoreDescription.Substring(0, 37) + "...";
                    }
                    sCleanedStoreDescription = ""; // Only display Store #, no description/address b/c we don't have that info
                    if (sCleanedStoreDescription.Length > 0)
                    {
                        oStringBuilder.Append(sCleanedStoreDescription);
                    }
                    else
                    {
                        // The description is blanked just above, so this branch is the one taken,
                        // giving '   Inside Store #' followed by the store code.
                        oStringBuilder.Append("Inside Store #").Append(m_oTransactionResult.InsideStoreTransactionResult.StoreCode);
                    }
                }
                else if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.FuelTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append("Pump #").Append(m_oTransactionResult.FuelTransactionResult.PumpID);
                    oStringBuilder.Append(" at ");
                    string sCleanedStoreDescription = StringUtilities.ForceString(m_oTransactionResult.FuelTransactionResult.StoreDescription);
                    // Fuel descriptions use a 25-character cap: anything longer keeps 22
                    // characters plus '...'.
                    if (sCleanedStoreDescription.Length > 25) // limit out of control store descriptions
                    {
                        sCleanedStoreDescription = sCleanedStoreDescription.Substring(0, 22) + "...";
                    }
                    sCleanedStoreDescription = ""; // Only display Store #, no description/address b/c we don't have that info
                    if (sCleanedStoreDescription.Length > 0)
                    {
                        oStringBuilder.Append(sCleanedStoreDescription);
                    }
                    else
                    {
                        // As in the in-store branch, the blanked description sends control here,
                        // so a fuel line reads '   Pump #', the pump ID, ' at Store #', then the
                        // store code. Any status other than the two completed kinds returns an
                        // empty string.
                        oStringBuilder.Append("Store #").Append(m_oTransactionResult.FuelTransactionResult.StoreCode);
                    }
                }
                return (oStringBuilder.ToString());
            }

            /// <summary>
            /// Third line carries fuel volume and unit price; in-store and other statuses give an
            /// empty string. With quantity 10.5, unit 'Gallon' and price 3.49 the line reads '
            /// 10.5 Gallon(s) at $3.49/Gallon'. Values are appended in their default string form,
            /// so the price is not reformatted to two decimals here.
            /// </summary>
            public string FormatLineThree()
            {
                StringBuilder oStringBuilder = new StringBuilder("");
                if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                }
                else if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.FuelTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append(m_oTransactionResult.FuelTransactionResult.Quantity).Append(" ");
                    oStringBuilder.Append(m_oTransactionResult.FuelTransactionResult.UnitsOfMeasure).Append("(s) at $");
                    oStringBuilder.Append(m_oTransactionResult.FuelTransactionResult.FuelPrice).Append("/");
                    oStringBuilder.Append(m_oTransactionResult.FuelTransactionResult.UnitsOfMeasure);
                }
                return (oStringBuilder.ToString());
            }

            /// <summary>
            /// Shows the transaction ID from whichever sub-result matches the status; the line is
            /// empty for any other status.
            /// </summary>
            public string FormatLineFour()
            {
                StringBuilder oStringBuilder = new StringBuilder("");
                if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append("Transaction ID: ").Append(m_oTransactionResult.InsideStoreTransactionResult.TransactionID);
                }
                else if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.FuelTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append("Transaction ID: ").Append(m_oTransactionResult.FuelTransactionResult.TransactionID);
                }
                return (oStringBuilder.ToString());
            }

            /// <summary>
            /// Same branching as FormatLineFour. The approval code is appended as returned, with no
            /// fallback text when it is empty.
            /// </summary>
            public string FormatLineFive()
            {
                StringBuilder oStringBuilder = new StringBuilder("");
                if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append("Approval Code: ").Append(m_oTransactionResult.InsideStoreTransactionResult.NpcApprovalCode);
                }
                else if (m_oTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.FuelTransactionComplete)
                {
                    oStringBuilder.Append(INDENT); // indent
                    oStringBuilder.Append("Approval Code: ").Append(m_oTransactionResult.FuelTransactionResult.NpcApprovalCode);
                }
                return (oStringBuilder.ToString());
            }
        }

        #endregion
    }

}
