/*
 * Keeps outgoing messages in a persistent SQLite queue. Enqueue stores each message as its full
 * type name plus JSON for the message, an optional context and an optional lookup object. Peek
 * returns the next row without removing it, ordered by priority and then insertion order. Dequeue
 * deletes a row after a send; SendFailed keeps the row and records another attempt.
 * QueryPendingCount and QueryByLookupToken report what is still stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Database.Outbox
{
    public class BaseOutboxDataModel : BaseDataModel
    {
        public BaseOutboxDataModel()
        {
            Logger.Trace("[BaseOutboxDataModel:BaseOutboxDataModel]");
        }


        #region "DataModel Overrides"

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseOutboxDataModel:CreateTables]");
            // CreateFlags.None takes the schema from the OutboxMessage attributes, including the
            // indexes on Priority and LookupToken.
            return await oConn.CreateTablesAsync(CreateFlags.None, typeof(OutboxMessage));
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseOutboxDataModel:DropTables]");
            return await oConn.DropTableAsync<OutboxMessage>();
        }

        #endregion


        /// <summary>
        /// Shorthand for a message with no context.
        /// </summary>
        public virtual async Task<bool> Enqueue(object oMessage)
        {
            return await this.Enqueue(oMessage, null);
        }

        /// <summary>
        /// Uses Normal priority and no lookup token or lookup object.
        /// </summary>
        public virtual async Task<bool> Enqueue(object oMessage, object oContext)
        {
            return await this.Enqueue(oMessage, oContext, OutboxMessagePriority.Normal, null, null);
        }

        /// <summary>
        /// Returns false without touching the database when oMessage is null or initialization
        /// fails; returns true only when exactly one row is inserted.
        /// </summary>
        public virtual async Task<bool> Enqueue(object oMessage, object oContext, OutboxMessagePriority ePriority, string sLookupToken, object oLookup)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:Enqueue] ePriority=" + ePriority);
            if (oMessage != null)
            {
                SQLiteAsyncConnection oConn = GetConnection();
                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseOutboxDataModel:Enqueue] Initialized");
                    Logger.Trace("[BaseOutboxDataModel:Enqueue] oMessage.GetType().FullName=" + oMessage.GetType().FullName);

                    // A new row starts with zero attempts and DateTime.MinValue as its last
                    // attempt, marking it as never tried; CreatedDate is local time. Null context
                    // or lookup objects are written by Json.NET as the text "null".
                    OutboxMessage oOutboxMessage = new OutboxMessage()
                    {
                        Priority = ePriority,
                        CreatedDate = DateTime.Now,
                        LastAttemptedDate = DateTime.MinValue,
                        TotalAttempts = 0,
                        MessageTypeName = oMessage.GetType().FullName,
                        MessageJson = JsonConvert.SerializeObject(oMessage),
                        ContextJson = JsonConvert.SerializeObject(oContext),
                        LookupToken = sLookupToken,
                        LookupJson = JsonConvert.SerializeObject(oLookup)
                    };
                    iResult = await oConn.InsertAsync(oOutboxMessage);
                    bSuccess = iResult == 1;
                }
            }

            Logger.Trace("[BaseOutboxDataModel:Enqueue] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Deletes by primary key, so any OutboxMessage carrying the same OutboxMessageId removes
        /// the row, including one from Peek or a copy; returns false when the row is already gone.
        /// </summary>
        public virtual async Task<bool> Dequeue(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:Dequeue]");
            SQLiteAsyncConnection oConn = GetConnection();
            if (await this.Initialize(oConn))
            {
                Logger.Trace("[BaseOutboxDataModel:Dequeue] Initialized");
                iResult = await oConn.DeleteAsync(oOutboxMessage);
                bSuccess = iResult == 1;
            }

            Logger.Trace("[BaseOutboxDataModel:Dequeue] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Re-reads the row by id and does not write back the passed object, so only
        /// LastAttemptedDate and TotalAttempts change; for example, a row at 2 attempts goes to 3.
        /// Returns false if the row no longer exists.
        /// </summary>
        public virtual async Task<bool> SendFailed(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:SendFailed]");
            SQLiteAsyncConnection oConn = GetConnection();
            if (await this.Initialize(oConn))
            {
                Logger.Trace("[BaseOutboxDataModel:SendFailed] Initialized");

                Expression<Func<OutboxMessage, bool>> oFind = (s => s.OutboxMessageId == oOutboxMessage.OutboxMessageId);
                OutboxMessage oQueryResult = await this.QueryFirst<OutboxMessage>(oFind, oConn);
                if (oQueryResult != null)
                {
                    oQueryResult.LastAttemptedDate = DateTime.Now;
                    oQueryResult.TotalAttempts += 1;
                    Logger.Trace("[BaseOutboxDataModel:SendFailed] Updating oQueryResult=" + oQueryResult);
                    iResult = await oConn.UpdateAsync(oQueryResult);
                    Logger.Trace("[BaseOutboxDataModel:SendFailed] iResult=" + iResult);
                    bSuccess = iResult == 1;
                }
            }

            Logger.Trace("[BaseOutboxDataModel:SendFailed] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Sorts by the numeric Priority value and then by OutboxMessageId, both ascending, over
        /// all rows. Among equal priorities, the row inserted first comes back first. Returns null
        /// when the queue is empty; the row stays queued until Dequeue.
        /// </summary>
        public virtual async Task<OutboxMessage> Peek()
        {
            OutboxMessage oResult = null;
            Logger.Trace("[BaseOutboxDataModel:Peek]");

            Expression<Func<OutboxMessage, int>> orderPriority = (s => (int)s.Priority);
            Expression<Func<OutboxMessage, int>> orderPrimaryKey = (s => s.OutboxMessageId);
            var orderExpressions = new List<Expression<Func<OutboxMessage, int>>>() { orderPriority, orderPrimaryKey };
            var sortAscending = new List<bool>() { true, true };

            OutboxMessage oQueryResult = await this.QueryFirst<OutboxMessage, int>(null, orderExpressions, sortAscending);
            if (oQueryResult != null)
            {
                Logger.Trace("[BaseOutboxDataModel:Peek] Found");
                oResult = oQueryResult;
            }

            Logger.Trace("[BaseOutboxDataModel:Peek] oResult=" + oResult.ForceString());
            Logger.Trace("[BaseOutboxDataModel:Peek] Complete");
            return oResult;
        }

        /// <summary>
        /// Counts every stored row, including ones with failed attempts; -1 means initialization
        /// failed, not an empty queue.
        /// </summary>
        public async Task<int> QueryPendingCount()
        {
            int iResult = -1;
            Logger.Trace("[BaseOutboxDataModel:QueryPendingCount]");

            SQLiteAsyncConnection oConn = GetConnection();
            if (await this.Initialize(oConn))
            {
                iResult = await oConn.ExecuteScalarAsync<int>("select count(*) from OutboxMessage");
            }

            Logger.Trace("[BaseOutboxDataModel:QueryPendingCount] iResult=" + iResult);
            return iResult;
        }

        /// <summary>
        /// Returns rows whose LookupToken equals sLookupToken, ordered by CreatedDate; never null,
        /// and an empty list when none match.
        /// </summary>
        public async Task<List<OutboxMessage>> QueryByLookupToken(string sLookupToken)
        {
            List<OutboxMessage> oResult = null;
            Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken]");

            var oQueryResult = await this.Query<OutboxMessage, DateTime>(f => f.LookupToken.Equals(sLookupToken), order => order.CreatedDate);
            if (oQueryResult != null && oQueryResult.Count > 0)
            {
                Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken] oQueryResult.Count=" + oQueryResult.Count);
                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<OutboxMessage>();
            }

            Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken] Complete");
            return oResult;
        }
    }
}
