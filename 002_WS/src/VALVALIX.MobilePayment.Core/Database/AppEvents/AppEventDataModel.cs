/*
 * Keeps a size-bounded SQLite table of AppEvent records on top of the shared BaseDataModel.
 * CreateTables and DropTables manage the single AppEvent table, and QueryAll reads every row
 * sorted by CreatedDate. Both InsertAppEvent overloads funnel into the one that writes a row and
 * then calls TruncateIfNecessary. Because that trim runs after every insert attempt, rows added
 * one at a time through this path let the table reach one row past the upper threshold before it
 * is cut back to the lower one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using SQLite;

using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.ModelsV2.AppEvents;

namespace VALVALIX.MobilePayment.Core.Database.AppEvents
{
    public class AppEventDataModel : BririDex.Shared.Core.Database.BaseDataModel
    {
        /// <summary>
        /// The two limits form a band: nothing is deleted until the count exceeds 225, and a trim
        /// then removes rows down to 200, so a trim happens about once every 26 inserts rather than
        /// on each insert.
        /// </summary>
        protected const int TRUNCATE_LOWER_THRESHOLD = 200;
        protected const int TRUNCATE_UPPER_THRESHOLD = 225;


        public AppEventDataModel()
        {
        }

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppEventDataModel:CreateTables]");
            return await oConn.CreateTablesAsync(CreateFlags.None, typeof(AppEvent));
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppEventDataModel:DropTables]");

            var iResult1 = await oConn.DropTableAsync<AppEvent>();
            Logger.Trace("[AppEventDataModel:DropTables] FINAL iResult1=" + iResult1);

            return iResult1;
        }

        public async Task<List<AppEvent>> QueryAll()
        {
            List<AppEvent> oResult = null;
            Logger.Trace("[AppEventDataModel:QueryAll]");

            // A null result from the base query is replaced by an empty list, so this method hands
            // back a non-null list.
            var oAppEvents = await this.Query<AppEvent, DateTime>(null, s => s.CreatedDate, false);
            if (oAppEvents != null)
            {
                Logger.Trace("[AppEventDataModel:QueryAll] Found");
                oResult = oAppEvents;
            }
            else
            {
                Logger.Trace("[AppEventDataModel:QueryAll] Not Found");
                oResult = new List<AppEvent>();
            }

            Logger.Trace("[AppEventDataModel:QueryAll] Complete");

            return oResult;
        }

        public async Task<bool> InsertAppEvent(string sSummary, string sDetail, AppEventType eType, string sParameter1, string sParameter2, string sParameter3)
        {
            // CreatedDate is stamped with local DateTime.Now, and it is the value QueryAll sorts
            // on and truncation picks rows by.
            var oAppEvent = new AppEvent { Type = eType, CreatedDate = DateTime.Now, Summary = sSummary, Detail = sDetail, Parameter1 = sParameter1, Parameter2 = sParameter2, Parameter3 = sParameter3 };
            return await InsertAppEvent(oAppEvent);
        }

        public async Task<bool> InsertAppEvent(AppEvent oAppEvent)
        {
            bool bSuccess = false;
            Logger.Trace("[AppEventDataModel:InsertAppEvent]");

            if (oAppEvent != null)
            {
                bSuccess = await this.Insert(oAppEvent);
            }

            Logger.Trace("[AppEventDataModel:InsertAppEvent] bSuccess=" + bSuccess);
            // Truncation runs even when the event was null or the insert failed. Its count of
            // deleted rows is only logged, so the return value reflects the insert alone.
            var iTruncate = await TruncateIfNecessary(TRUNCATE_LOWER_THRESHOLD, TRUNCATE_UPPER_THRESHOLD);
            Logger.Trace("[AppEventDataModel:InsertAppEvent] iTruncate=" + iTruncate);

            return bSuccess;
        }


        public async Task<int> TruncateIfNecessary(int iLowerThreshold, int iUpperThreshold)
        {
            int iResult = 0;
            int iStartCount = 0;
            int iEndCount = 0;
            int iDeleteCount = 0;

            iStartCount = await QueryCount<AppEvent>();
            Logger.Trace("[AppEventDataModel:TruncateIfNecessary] iStartCount=" + iStartCount);

            if (iStartCount > iUpperThreshold)
            {
                // With the default band, 226 rows gives 226 - 200 = 26 IDs to delete, leaving 200.
                iDeleteCount = iStartCount - iLowerThreshold;

                // Rows are fetched in CreatedDate order with the flag set to true, the opposite of
                // QueryAll, and the first iDeleteCount of them are collected for deletion.
                var oCursor = await Query<AppEvent, DateTime>(null, s => s.CreatedDate, true);

                if (oCursor != null)
                {
                    var oDeleteIDs = new List<int>();
                    for (int iDelete = 0; iDelete < iDeleteCount; iDelete++)
                    {
                        if (oCursor.Count > 0 && oCursor[iDelete] != null)
                        {
                            Logger.Trace("[AppEventDataModel:TruncateIfNecessary] Delete=" + oCursor[iDelete]);
                            oDeleteIDs.Add(oCursor[iDelete].AppEventInternalID);
                        }
                    }

                    Logger.Trace("[AppEventModel:TruncateIfNecessary] oDeleteIDs=" + ((oDeleteIDs != null) ? String.Concat(oDeleteIDs.Select(o => o.ToString())) : "NULL!!!"));

                    // All collected IDs are removed in one Delete call through a Contains
                    // predicate rather than one delete per row.
                    var bDeleted = await Delete<AppEvent>(d => oDeleteIDs.Contains(d.AppEventInternalID));
                    Logger.Trace("[AppEventDataModel:TruncateIfNecessary] bDeleted=" + bDeleted);
                }
            }

            iEndCount = await QueryCount<AppEvent>();
            Logger.Trace("[AppEventDataModel:TruncateIfNecessary] iEndCount=" + iEndCount);

            Logger.Trace("[AppEventDataModel:TruncateIfNecessary] Deleted = " + (iStartCount - iEndCount));

            // The result comes from recounting rather than from iDeleteCount, so it reports the
            // rows actually removed, and 0 when no trim was needed.
            iResult = (iStartCount - iEndCount);

            return iResult;
        }
    }
}
