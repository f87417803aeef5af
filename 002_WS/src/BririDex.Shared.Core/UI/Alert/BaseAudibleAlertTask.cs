using System;

using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Threading;

using TinyIoC;

namespace BririDex.Shared.Core.UI.Alert
{
    // Used to signify a background task that produces an audible alert until stopped...
    // and which can be easily turned on/off by a status change.
    // a work item for a given alert...
    public class BaseAudibleAlertTask : BaseBackgroundTask<int>, IAudibleAlertTask
    {
        /// <summary>
        /// iInterval is in seconds, so the default 15 becomes a DelayInterval of 15000 ms.
        /// DelayParameter 0 is the int work item handed to PerformTask.
        /// </summary>
        public BaseAudibleAlertTask(int iInterval = 15) : base("BaseAudibleAlertTask")
        {
            Logger.Trace("[BaseAudibleAlertTask:BaseAudibleAlertTask]");

            // Convert the given interval to milliseconds
            DelayInterval = (long)TimeSpan.FromSeconds(iInterval).TotalMilliseconds;

			// We don't have a special delay parameter, so ensure it defaults...
            DelayParameter = 0;
        }

        // We're going to expose this as a way to manage stuff...
        public bool Start()
        {
            // Defaults to immediate delay expiration.
            return Start(true);
        }

        /// <summary>
        /// Always returns true. Whatever base.Start reports is discarded.
        /// </summary>
        public bool Start(bool bImmediateDelayExpiration)
        {
            Logger.Trace("[BaseAudibleAlertTask:Start]");

            base.Start(bImmediateDelayExpiration);

            return true;
        }

        public bool PleaseStop()
        {
            Logger.Trace("[BaseAudibleAlertTask:PleaseStop]");
         
            return base.PleaseStop();
        }

        // NOTE:  A derived class can override this behavior if desired - but this handles our actions above....
        protected async override Task<bool> PerformTask(int iParameter, bool bQueueEmpty)
        {
            // This is never set to true, so PerformTask always reports false. PlayNotification's
            // result and any exception it throws are only traced.
            bool bSuccess = false;

            Logger.Trace("[BaseAudibleAlertTask:PerformTask] bQueueEmpty=" + bQueueEmpty);

            try
            {
                PlayNotification();
            }
            catch (Exception e) 
            {
                Logger.Trace("[BaseAudibleAlertTask:PerformTask] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[BaseAudibleAlertTask:PerformTask] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// The base versions of PlayNotification, Vibrate and Audible do nothing and return false.
        /// Derived classes override them to produce the alert.
        /// </summary>
        protected virtual bool PlayNotification()
        {
            bool bSuccess = false;

            Logger.Trace("[BaseAudibleAlertTask:PlayNotification] bSuccess=" + bSuccess);

            return bSuccess;
        }

		protected virtual bool Vibrate(long lMilliseconds)
		{
			bool bSuccess = false;

			Logger.Trace("[BaseAudibleAlertTask:Vibrate] bSuccess=" + bSuccess);

			return bSuccess;
		}

        protected virtual bool Audible()
		{
			bool bSuccess = false;

			Logger.Trace("[BaseAudibleAlertTask:Audible] bSuccess=" + bSuccess);

			return bSuccess;
		}
	}

	public class BaseAlertManager
	{
		protected IAudibleAlertTask m_IAudibleAlertTask { get; set; }

		public BaseAlertManager()
		{
		}

		protected bool StartAudible(int iAlertInterval = 15)
		{
            bool bSuccess = false;

			Logger.Trace("[BaseAlertManager:StartAudible]");

            // The task is resolved once and kept, so later Start calls and StopAudible act on the
            // same instance.
            if (m_IAudibleAlertTask == null)
            {
                m_IAudibleAlertTask = TinyIoCContainer.Current.Resolve<IAudibleAlertTask>();
            }
            
            if (m_IAudibleAlertTask != null )
			{
				m_IAudibleAlertTask.Start();
                bSuccess = true;
			}

			Logger.Trace("[BaseAlertManager:StartAudible] bSuccess=" + bSuccess);

            return bSuccess;
        }

		protected bool StopAudible()
		{
            bool bSuccess = false;

			Logger.Trace("[BaseAlertManager:StopAudible]");

			// Before any StartAudible call there is no task, and this returns false.
			if (m_IAudibleAlertTask != null)
			{
				m_IAudibleAlertTask.PleaseStop();
                bSuccess = true;
			}

			Logger.Trace("[BaseAlertManager:StopAudible] bSuccess=" + bSuccess);

            return bSuccess;
		}
	}
}
