/*
 * Polls the transaction-result web service until a result is final, a time limit passes or a stop
 * is requested, reporting each retry. ExecuteService stores the listeners and calls
 * TryExecuteService(true), which resets the start time and attempt count and queues work on the
 * thread pool. DelayedExecuteService waits the poll interval in one-second steps, skipping the
 * wait on the first round, then sends a request. Its callback either re-enters
 * TryExecuteService(false), allowed only while the overall timeout has not elapsed, or ends the
 * run through the final callback.
 */
using System;
using System.Threading;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Network;
using BririDex.Shared.Core.Models;

namespace VALVALIX.MobilePayment.Core.Models
{
    public class TransactionResultModel : BaseModel
    {
        #region Protected Members ===========================

        /// <summary>
        /// The fields below are shared by the thread-pool work items and service callbacks of one
        /// run, so a second ExecuteService call overwrites the callbacks and counters the running
        /// loop reads. This counter counts retries, not requests: reset to 0 when a run starts and
        /// incremented only when another poll is scheduled, so the first progress report says 1.
        /// </summary>
        protected int m_iCommunicationAttempts = 0;
        protected Action<int> m_oProgressListener = null;
        protected Action<GetTransactionResultResponse> m_oCallback = null;
        /// <summary>
        /// Reset by TryExecuteService(true), so the timeout is measured from the first query, not
        /// from the latest one.
        /// </summary>
        protected DateTime m_dFirstQuery = DateTime.Now;
        /// <summary>
        /// The constructor overwrites both of these values.
        /// </summary>
        protected int m_iResultOverallTimeout = 2; // minutes
        protected int m_iResultPollInterval = 15; // seconds
        protected bool m_bPleaseStop = false;

        #endregion
        #region Constructors ================================

        /// <summary>
        /// A zero or negative timeout allows no retries, because elapsed minutes are never below
        /// it. A zero or negative interval makes PauseThread return at once, so retries follow
        /// immediately.
        /// </summary>
        public TransactionResultModel(int iOverallTimeout, int iPollInterval)
        {
            m_iResultOverallTimeout = iOverallTimeout;
            m_iResultPollInterval = iPollInterval;
        }
        #endregion
        #region Public Methods ==============================

        /// <summary>
        /// Only raises a flag. A pending request still completes, and its callback then skips
        /// retrying and delivers that response to the final callback.
        /// </summary>
        public void PleaseStop()
        {
            m_bPleaseStop = true;
        }
		
        public bool ExecuteService<T>(Action<int> oProgressListener, Action<GetTransactionResultResponse> oCallback) where T : new()
		{
            Logger.Trace("[TransactionResultModel:ExecuteService]");

            // Cleared first so a stop from an earlier run does not end this one at once.
            m_bPleaseStop = false;
            m_oProgressListener = oProgressListener;
            m_oCallback = oCallback;
			bool bStarted = TryExecuteService(true);
            Logger.Trace("[TransactionResultModel:ExecuteService] bStarted=" + bStarted);
			return (bStarted);
		}

        #endregion
        #region Protected Methods ===========================

        /// <summary>
        /// Decides whether another poll may start and, if so, queues it on the thread pool so the
        /// calling thread is not held during the wait. The return value tells the response callback
        /// whether a retry was scheduled.
        /// </summary>
        protected bool TryExecuteService(bool bFirstTime)
        {
            Logger.Trace("[TransactionResultModel:TryExecuteService]");

            bool bExecuteService = false;

            Logger.Trace("[TransactionResultModel:TryExecuteService] bFirstTime=" + bFirstTime);
            Logger.Trace("[TransactionResultModel:TryExecuteService] m_iResultOverallTimeout=" + m_iResultOverallTimeout);

            // make sure this isn't an infinite query, the overall timeout is in minutes
            if (bFirstTime)
            {
                m_dFirstQuery = DateTime.Now;
                m_iCommunicationAttempts = 0;
                bExecuteService = true;
            }
            Logger.Trace("[TransactionResultModel:TryExecuteService] m_dFirstQuery=" + m_dFirstQuery);
            if (bFirstTime == false)
            {
                // With a 2-minute timeout and a 15-second interval, a check at 1.9 minutes still
                // passes, so one more request goes out after a further 15-second wait, past the
                // 2-minute mark. The limit bounds when polls are scheduled, not when the last one
                // returns.
                TimeSpan oTimeSpan = DateTime.Now - m_dFirstQuery;
                Logger.Trace("[TransactionResultModel:TryExecuteService] oTimeSpan.TotalMinutes=" + oTimeSpan.TotalMinutes);
                if (oTimeSpan.TotalMinutes < m_iResultOverallTimeout)
                {
                    bExecuteService = true;
                }
            }
            Logger.Trace("[TransactionResultModel:TryExecuteService] bExecuteService=" + bExecuteService);

            if (bExecuteService)
            {
                ThreadPool.QueueUserWorkItem(
                    delegate(object o)
                    {
                        // bFirstTime doubles as the skip-delay flag, so only the first query runs
                        // without waiting.
                        DelayedExecuteService(bFirstTime);
                    }
                );
            }

            return (bExecuteService);
        }

        protected void DelayedExecuteService(bool bSkipDelay)
        {
            Logger.Trace("[TransactionResultModel:DelayedExecuteService]");

            Logger.Trace("[TransactionResultModel:DelayedExecuteService] m_iResultPollInterval=" + m_iResultPollInterval);
            Logger.Trace("[TransactionResultModel:DelayedExecuteService] Going to sleep.  Now=" + DateTime.Now);
            if (bSkipDelay == false)
            {
                this.PauseThread(m_iResultPollInterval);
            }
            Logger.Trace("[TransactionResultModel:DelayedExecuteService] Awake!  Now=" + DateTime.Now);

            ExecuteService();
        }

        /// <summary>
        /// Sleeps in one-second slices on a ManualResetEvent that is never signalled, so each
        /// WaitOne simply times out. Checking m_bPleaseStop between slices lets a stop end the wait
        /// within about a second; a 15-second interval means up to 15 slices.
        /// </summary>
        protected void PauseThread(int iSeconds)
        {
            Logger.Trace("[TransactionResultModel:PauseThread] Pausing Now=" + DateTime.Now);
            if (iSeconds > 0)
            {
                int iSecondsRemaining = iSeconds;
                while (iSecondsRemaining > 0 && m_bPleaseStop == false)
                {
                    Logger.Trace("[TransactionResultModel:PauseThread] iSecondsRemaining=" + iSecondsRemaining);
                    using (EventWaitHandle waitHandle = new ManualResetEvent(false))
                    {
                        waitHandle.WaitOne(TimeSpan.FromSeconds(1));
                    }
                    iSecondsRemaining--;
                }
            }
            Logger.Trace("[TransactionResultModel:PauseThread] Awake!  Now=" + DateTime.Now);
        }
            
        /// <summary>
        /// Sends one request and, in its callback, picks between retry and finish. It retries when
        /// not stopped and the response either failed (null, missing Error or non-Success) or
        /// succeeded with status InProgress, but only if TryExecuteService(false) accepts.
        /// Otherwise that response, even a null or failed one, goes to the final callback.
        /// </summary>
        protected bool ExecuteService()
        {
            bool bExecutingService = false;

            Logger.Trace("[TransactionResultModel:ExecuteService]");
            ExecuteGetTransactionResult<GetTransactionResultResponse>(
                delegate(GetTransactionResultResponse oGetTransactionResultResponse)
                {
                    Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] GET TRANSACTION RESULT Complete");

                    bool bServiceSuccess = false;
                    Error oError = null;

                    if (oGetTransactionResultResponse != null)
                    {
                        oError = oGetTransactionResultResponse.Error;
                        if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bServiceSuccess = true;
                        }
                    }
                    Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] oError=" + StringUtilities.ForceString(oError));
                    Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] bServiceSuccess=" + bServiceSuccess);

                    bool bInProgress = false;
                    if (oGetTransactionResultResponse != null)
                    {
                        bInProgress = oGetTransactionResultResponse.TransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InProgress;
                    }
                    Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] bInProgress=" + bInProgress);

                    bool bRetry = false;
                    if ((m_bPleaseStop == false) &&
                        ((bServiceSuccess == false) || (bInProgress == true)) )
                    {
                        Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] Retry!");
                        bRetry = TryExecuteService(false);
                    }
                    Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] bRetry=" + bRetry);

                    // Progress is reported only when a retry was actually queued, after the
                    // counter is incremented.
                    if (bRetry)
                    {
                        m_iCommunicationAttempts++;
                        if (m_oProgressListener != null)
                        {
                            m_oProgressListener(m_iCommunicationAttempts);
                        }
                    }
                    else
                    {
                        Logger.Trace("[TransactionResultModel:ExecuteService:oGetTransactionResultResponse] Final iteration");
                        if (m_oCallback != null)
                        {
                            m_oCallback(oGetTransactionResultResponse);
                        }
                    }
                }
            );
 			return (bExecutingService);
		}
		
        /// <summary>
        /// Sends a newly constructed result request and forwards the response, null included, after
        /// tracing it. The polling loop calls this once per attempt.
        /// </summary>
        public void ExecuteGetTransactionResult<T>(Action<GetTransactionResultResponse> oCallback) where T : new()
		{
            GetTransactionResultService oGetTransactionResultService = new GetTransactionResultService(new GetTransactionResultRequest());
            oGetTransactionResultService.Execute<GetTransactionResultResponse>(
                delegate (GetTransactionResultResponse oGetTransactionResultResponse) 
                {
                    Logger.Trace("[TransactionResultModel:ExecuteGetTransactionResult] GET TRANSACTION RESULT");

                    if (oGetTransactionResultResponse != null)
                    {
                        Logger.Trace("[TransactionResultModel:ExecuteGetTransactionResult] oGetTransactionResultResponse=" + oGetTransactionResultResponse);
                    }

                    oCallback(oGetTransactionResultResponse);
                }
            );
		}
       
        /// <summary>
        /// A separate one-shot call to the receipt service, built from a newly constructed
        /// SearchRequest. It takes no part in the polling loop and forwards whatever response
        /// arrives.
        /// </summary>
        public void ExecuteGetTransactionReceipt<T>(Action<GetTransactionReceiptResponse> oCallback) where T : new()
		{
            SearchRequest oSearchRequest = new SearchRequest();
            Logger.Trace("[TransactionResultModel:ExecuteGetTransactionReceipt] oSearchRequest=" + oSearchRequest);
            GetTransactionReceiptService oGetTransactionReceiptService = new GetTransactionReceiptService(oSearchRequest);
            oGetTransactionReceiptService.Execute<GetTransactionReceiptResponse>(
                delegate (GetTransactionReceiptResponse oGetTransactionReceiptResponse) 
                {
                    Logger.Trace("[TransactionResultModel:ExecuteGetTransactionReceipt] GET TRANSACTION RECEIPT");

                    if (oGetTransactionReceiptResponse != null)
                    {
                        Logger.Trace("[TransactionResultModel:ExecuteGetTransactionReceipt] oGetTransactionReceiptResponse=" + oGetTransactionReceiptResponse);
                    }

                    oCallback(oGetTransactionReceiptResponse);
                }
            );
		}

        #endregion
    }

}
