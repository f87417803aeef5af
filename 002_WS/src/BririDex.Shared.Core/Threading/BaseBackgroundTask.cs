/*
 * Runs a repeating worker on the thread pool that drains a concurrent queue of T items into
 * PerformTask and then sleeps for DelayInterval milliseconds. Start clears the queue and launches
 * the loop; Tickle enqueues work and cancels the current CancellationTokenSource so the sleep ends
 * early; PleaseStop sets a flag and cancels the same token so the loop exits after its current
 * pass. When a sleep runs its full length, DelayParameter is enqueued so the timed pass still
 * reaches PerformTask. Subclasses override PerformTask and reach Start and PleaseStop through
 * their own wrappers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Threading
{
    public class BaseBackgroundTask<T>
    {
        /// <summary>
        /// Default sleep between passes: 120000 ms, two minutes.
        /// </summary>
        protected const int DEFAULT_DELAY = 120000;

        /// <summary>
        /// Held only by Start; Tickle, PleaseStop and the loop read and write the flags without it.
        /// </summary>
        protected readonly object m_oLock = new object();

        /// <summary>
        /// Filled by Tickle and by timed passes while the loop drains it, so callers and the worker
        /// can touch it at the same time.
        /// </summary>
        protected ConcurrentQueue<T> m_oTaskParameters = new ConcurrentQueue<T>();

        /// <summary>
        /// Cancelled to wake the loop from its sleep; a cancelled source cannot be reset, so the
        /// loop replaces it before sleeping again.
        /// </summary>
        protected CancellationTokenSource m_oCancellationTokenSource;

        /// <summary>
        /// m_bRunning is set by Start and cleared only when the loop exits; m_bPleaseStop ends the
        /// loop at its next check.
        /// </summary>
        protected bool m_bRunning;
        protected bool m_bPleaseStop;

        protected long m_lDelayInterval = DEFAULT_DELAY;
        /// <summary>
        /// Zero or negative values are ignored and the previous interval kept, so the sleep always
        /// has a positive length.
        /// </summary>
        protected long DelayInterval { set { if (value > 0) { m_lDelayInterval = value; } } get { return m_lDelayInterval; } }

        protected T m_oDelayParameter;
        /// <summary>
        /// Item enqueued when a sleep times out or when Start asks for immediate expiry; it stays
        /// default(T) unless a subclass sets it.
        /// </summary>
        protected T DelayParameter { set { m_oDelayParameter = value; } get { return m_oDelayParameter; } }

        protected string m_sFriendlyName = "Unknown";

        public BaseBackgroundTask(string sFriendlyName)
        {
            if (sFriendlyName!=null)
            {
                m_sFriendlyName = sFriendlyName;
            }
            Logger.Trace("[BaseBackgroundTask:BaseBackgroundTask:" + m_sFriendlyName+ "]");
        }
        
        /// <summary>
        /// Returns false and changes nothing if the loop is already running. Otherwise it clears
        /// the stop flag, forces a new token source, discards leftover queued items, and can
        /// enqueue DelayParameter so the first pass runs before the first sleep.
        /// </summary>
        protected bool Start(bool bImmediateDelayExpiration = true)
        {
            bool bSuccess = false;
            Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "]");
            lock (m_oLock)
            {
                if (m_bRunning == false)
                {
                    Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Starting...");

                    m_bRunning = true;
                    m_bPleaseStop = false;

                    CheckTokenSource(true);

                    T oDummy;
                    while (m_oTaskParameters.TryDequeue(out oDummy));

                    if (bImmediateDelayExpiration)
                    {
                        Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Immediate Delay Expiration");
                        m_oTaskParameters.Enqueue(DelayParameter);
                    }

                    // The loop is queued to a pool thread and not awaited, so Start returns as
                    // soon as it is scheduled.
                    ThreadPool.QueueUserWorkItem(o => BackgroundAsync());

                    Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] ...Started.  Now="+DateTime.Now.ToLongTimeString());
                    bSuccess = true;
                }
                else
                {
                    Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Already Running");
                }
            }
            Logger.Trace("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Only signals: the loop finishes its current CheckTasks, its sleep is cancelled, and it
        /// exits. m_bRunning stays true until then, so Start called in that window reports Already
        /// Running and returns false.
        /// </summary>
        protected bool PleaseStop()
        {
            bool bSuccess = false;
            Logger.Trace("[BaseBackgroundTask:PleaseStop:" + m_sFriendlyName + "]");
            try
            {
                m_bPleaseStop = true;

                CancelToken();

                bSuccess = true;
            }
            catch (Exception)
            {

            }
            Logger.Trace("[BaseBackgroundTask:PleaseStop:" + m_sFriendlyName + "] bSuccess=" + bSuccess);
            return bSuccess;
        }

        //
        //  A tickle message is one that does not require a parameter object to execute
        //
        protected virtual bool Tickle()
        {
            // Enqueues default(T) as a wake-up item for subclasses that need no parameter.
            return Tickle(new List<T> { default(T) });
        }

        protected virtual bool Tickle(T oParameter)
        {
            return Tickle(new List<T> { oParameter });
        }

        /// <summary>
        /// Does nothing and returns false while the loop is not running, so items added before
        /// Start or after the loop exits are dropped. Cancelling the token after enqueuing ends the
        /// current sleep so CheckTasks runs at once.
        /// </summary>
        protected virtual bool Tickle(List<T> oParameters)
        {
            bool bSuccess = false;
            Logger.Trace("[BaseBackgroundTask:Tickle:" + m_sFriendlyName + "]");
            if (m_bRunning == true)
            {
                try
                {
                    foreach (T oParameter in oParameters)
                    {
                        m_oTaskParameters.Enqueue(oParameter);
                    }
                    CancelToken();
                    bSuccess = true;
                }
                catch (Exception)
                {

                }
            }
            Logger.Trace("[BaseBackgroundTask:Tickle:" + m_sFriendlyName + "] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Makes a new source when forced, when none exists, or when the current one is cancelled,
        /// disposing the old one first; returns true when it made one. Example: after a Tickle
        /// cancels the source, the loop calls this with no argument and gets an uncancelled source
        /// for its next sleep.
        /// </summary>
        protected bool CheckTokenSource(bool bForceNew=false)
        {
            bool bGenerateToken = false;
            Logger.Trace("[BaseBackgroundTask:CheckToken:" + m_sFriendlyName + "]");
            if (bForceNew==true)
            {
                bGenerateToken = true;
            }
            else if (m_oCancellationTokenSource==null)
            {
                bGenerateToken = true;
            }
            else
            {
                if (m_oCancellationTokenSource.IsCancellationRequested==true)
                {
                    bGenerateToken = true;
                }
            }

            if (bGenerateToken==true)
            {
                if (m_oCancellationTokenSource!=null)
                {
                    m_oCancellationTokenSource.Dispose();
                    m_oCancellationTokenSource = null;
                }
                m_oCancellationTokenSource = new CancellationTokenSource();
            }
            Logger.Trace("[BaseBackgroundTask:CheckToken:" + m_sFriendlyName + "] bGenerateToken=" + bGenerateToken);
            return bGenerateToken;
        }

        /// <summary>
        /// With no source, the loop sleeps on CancellationToken.None and cannot be woken early.
        /// </summary>
        protected CancellationToken GetToken()
        {
            Logger.Trace("[BaseBackgroundTask:GetToken:" + m_sFriendlyName + "]");
            if (m_oCancellationTokenSource==null)
            {
                return CancellationToken.None;
            }
            return m_oCancellationTokenSource.Token;
        }

        protected bool CancelToken()
        {
            bool bSuccess = false;
            Logger.Trace("[BaseBackgroundTask:CancelToken:" + m_sFriendlyName + "]");
            if (m_oCancellationTokenSource!=null)
            {
                m_oCancellationTokenSource.Cancel();
                bSuccess = true;
            }
            Logger.Trace("[BaseBackgroundTask:CancelToken:" + m_sFriendlyName + "] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Each pass runs CheckTasks and then sleeps. A sleep that times out enqueues
        /// DelayParameter; a cancelled sleep throws and is caught, adding nothing, so the items
        /// Tickle queued are handled on the next pass. If the token is already cancelled when the
        /// wait starts, Task.Delay ends at once. Exceptions from CheckTasks are logged and the loop
        /// keeps running.
        /// </summary>
        protected async Task BackgroundAsync()
        {
            Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "]");

            while (m_bPleaseStop == false)
            {
                try
                {
                    Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] CheckTasks");
                    bool bSuccess = await CheckTasks();
                    Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] bSuccess=" + bSuccess);
                }
                catch (Exception oException)
                {
                    Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] EXCEPTION E=" + oException.ToString());
                }

                CancellationToken oCancellationToken = GetToken();
                Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] Wait...");
                try
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(DelayInterval), oCancellationToken);
                    m_oTaskParameters.Enqueue(DelayParameter);
                }
                catch (Exception oException)
                {
                    Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] DELAY CANCELLED E=" +oException.ToString());
                }
                Logger.Trace("[BaseBackgroundTask:BackgroundAsync:"+m_sFriendlyName+"] ...Wait Complete");

                // A new source is needed only for another sleep, so it is not made when the loop
                // is about to exit.
                if (m_bPleaseStop == false)
                {
                    CheckTokenSource();
                }
            }
            m_bRunning = false;
            Logger.Trace("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] Complete");
        }

        /// <summary>
        /// Drains the queue until TryDequeue fails, passing IsEmpty as read after each dequeue so
        /// PerformTask knows whether it holds the last item queued at that moment. Items enqueued
        /// during a PerformTask call are handled in the same pass. Returns false if any PerformTask
        /// returned false.
        /// </summary>
        protected virtual async Task<bool> CheckTasks()
        {
            bool bSuccess = true;
            Logger.Trace("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] Now="+DateTime.Now.ToLongTimeString());
            Logger.Trace("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] m_oTaskParameters.Count=" + m_oTaskParameters.Count);
            T oParameter;
            while (m_oTaskParameters.TryDequeue(out oParameter) == true)
            {
                bool bDone = await PerformTask(oParameter, m_oTaskParameters.IsEmpty);
                if (bDone == false)
                {
                    bSuccess = false;
                }
            }
            Logger.Trace("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] bSuccess="+bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// The default only logs the parameter; ToString on a null reference-type parameter throws
        /// and is caught here. It returns true in every case.
        /// </summary>
        protected virtual async Task<bool> PerformTask(T oParameter, bool bQueueEmpty)
        {
            Logger.Trace("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] bQueueEmpty=" + bQueueEmpty);
            try
            {
                Logger.Trace("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] oParameter=" + oParameter.ToString());
            }
            catch (Exception oException)
            {
                Logger.Trace("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] EXCEPTION E=" + oException.ToString());
            }
            return true;
        }
    }
}
