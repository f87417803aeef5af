/*
 * Gives callers a model-level handle on one BaseOutboxTask. Start creates the task with a new
 * BaseOutboxDataModel and starts its worker, Add forwards messages to it, and PleaseStop signals
 * the worker and drops the reference. The pending count and lookup queries go to the same task and
 * return empty results while no task exists, so callers need Start before any message is accepted.
 */
using System;
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Database.Outbox;

namespace BririDex.Shared.Core.Models.Outbox
{
    public class BaseOutboxBackgroundModel : BaseBackgroundModel
    {
        /// <summary>
        /// Null until Start and again after PleaseStop; every public method checks it before use.
        /// </summary>
        protected BaseOutboxTask m_oBackgroundTask;

        public BaseOutboxBackgroundModel():base()
        {
            Logger.Trace("[BaseOutboxBackgroundModel:BaseOutboxBackgroundModel]");
        }

        /// <summary>
        /// Creates and starts a task only when none exists, so a second Start returns false and
        /// keeps the running task. Start(false) skips the immediate first pass, so stored messages
        /// are first sent after the 90-second interval unless an Add wakes the worker sooner.
        /// </summary>
        protected virtual bool InitializeBackgroundTask()
        {
            bool bStarted = false;

            Logger.Trace("[BaseOutboxBackgroundModel:InitializeBackgroundTask]");

            if (m_oBackgroundTask == null)
            {
                m_oBackgroundTask = new BaseOutboxTask(new BaseOutboxDataModel());
                bStarted = m_oBackgroundTask.Start(false);
            }
            Logger.Trace("[BaseOutboxBackgroundModel:InitializeBackgroundTask] bSuccess=" + bStarted);
            return bStarted;
        }

        public virtual bool Add(object oMessage)
        {
            return Add(oMessage, null, null, null);
        }

        public virtual bool Add(object oMessage, object oContext)
        {
            return Add(oMessage, oContext, null, null);
        }

        /// <summary>
        /// Returns false for a null message or when Start has not been called; otherwise returns
        /// the task's result, which is also false when its worker is not running.
        /// </summary>
        public virtual bool Add(object oMessage, object oContext, string sLookupToken, object oLookup, OutboxMessagePriority ePriority=OutboxMessagePriority.Normal)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxBackgroundModel:Add]");
            if ((m_oBackgroundTask!=null) && (oMessage!=null))
            {
                Logger.Trace("[BaseOutboxBackgroundModel:Add] oMessage=" + oMessage);
                bSuccess = m_oBackgroundTask.Add(oMessage, oContext, sLookupToken, oLookup, ePriority);
            }

            return bSuccess;
        }

        public bool Start()
        {
            Logger.Trace("[BaseOutboxBackgroundModel:Start]");

            return InitializeBackgroundTask();
        }

        /// <summary>
        /// Drops the reference right after signalling, while the old worker may still be finishing
        /// its current pass, so a later Start builds a new task and data model rather than reusing
        /// this one.
        /// </summary>
        public bool PleaseStop()
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxBackgroundModel:PleaseStop]");

            if (m_oBackgroundTask != null)
            {
                bSuccess=m_oBackgroundTask.PleaseStop();
                m_oBackgroundTask = null;
            }
            Logger.Trace("[BaseOutboxBackgroundModel:PleaseStop] bSuccess=" + bSuccess);
            return bSuccess;
        }

        public async System.Threading.Tasks.Task<int> GetPendingCount()
        {
            int iPendingCount = 0;
            if (m_oBackgroundTask != null)
            {
                iPendingCount = await m_oBackgroundTask.GetPendingCount();
            }
            Logger.Trace("[BaseOutboxBackgroundModel:GetPendingCount] iPendingCount="+iPendingCount);
            return iPendingCount;
        }

        /// <summary>
        /// Never returns null: with no task, or a null result from the task, the caller gets an
        /// empty list.
        /// </summary>
        public async System.Threading.Tasks.Task<List<T>> LookupByToken<T>(string sLookupToken)
        {
            List<T> oResult = null;
            if (m_oBackgroundTask != null)
            {
                oResult = await m_oBackgroundTask.LookupByToken<T>(sLookupToken);
            }

            if (oResult==null)
            { 
                oResult = new List<T>();
            }
            Logger.Trace("[BaseOutboxBackgroundModel:LookupByToken] oResult.Count=" + oResult.Count);
            return oResult;
        }
    }
}
