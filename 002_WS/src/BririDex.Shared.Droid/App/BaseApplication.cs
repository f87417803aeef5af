using System;
using System.Runtime;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Runtime;
using TinyMessenger;
using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.Diagnostics;

using BririDex.Shared.Core.Environment;
using BririDex.Shared.Droid.Environment;

using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Droid.DeviceServices;

using BririDex.Shared.Core.Settings;
using BririDex.Shared.Droid.Settings;

using BririDex.Shared.Core.Geolocation;

using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.UI.Alert;

namespace BririDex.Shared.Droid.App
{
	/// <summary>
	/// Registers itself for activity lifecycle callbacks so the counters below can tell whether the
	/// app is visible or in the foreground.
	/// </summary>
	public class BaseApplication : Application, Application.IActivityLifecycleCallbacks
    {
		#region PROPERTIES

		/// <summary>
		/// Flag used to indicate if the androidmainactivity is open
		/// </summary>
		public bool IsRootActivityInitialized { get; set; }

		/// <summary>
		/// Store the context of the currently executing activity here
		/// </summary>
		public Activity CurrentActivity { get; set; }

		/// <summary>
		/// These only ever increase; visibility and foreground state come from comparing each pair,
		/// never from their absolute values.
		/// </summary>
		protected int ResumedCount { get; set; }
		protected int PausedCount { get; set; }
		protected int StartedCount { get; set; }
		protected int StoppedCount { get; set; }

        #endregion

        public BaseApplication(IntPtr handle, JniHandleOwnership ownerShip)
			: base(handle, ownerShip)
        {
            Console.WriteLine("[BaseApplication:BaseApplication]");

			IsRootActivityInitialized = false;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            Console.WriteLine("[BaseApplication:OnCreate]");

			// Registered before any service setup so that no activity transition after creation is
			// missed by the counters.
			RegisterActivityLifecycleCallbacks(this);                                  

			// The logger is registered first because every later Register step calls Logger.Trace,
			// and the order of the rest follows from that.
			RegisterLogger();
			RegisterMessageBus();
			RegisterSystemInfo();
			RegisterApplicationInfo();
			RegisterGeolocationManager();
			RegisterDeviceServices();
            RegisterSettings();
            RegisterAlerts();
        }

		protected virtual void RegisterLogger()
		{
			TinyIoCContainer.Current.Register<IPlatformLogger>(new AndroidLogger());
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[BaseApplication:RegisterLogger] Logger initialized and registered");
		}

		/// <summary>
		/// Registers the message bus.
		/// </summary>
		protected virtual void RegisterMessageBus()
		{
			// Mobile Messenger
			TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[BaseApplication:RegisterMessageBus] Messenger initialized and registered");
		}

		/// <summary>
		/// Registers System Info
		/// <remarks>
		/// Generic syste info such as the operating system version, device manufacturer, etc
		/// </remarks>
		/// </summary>
		protected virtual void RegisterSystemInfo()
		{
			// Factory registration: each resolve builds a new AndroidSystemInfo bound to this
			// application as its context.
			TinyIoCContainer.Current.Register<IPlatformSystemInfo>((c, p) => new AndroidSystemInfo(this));
			// Used here only to log the registered system info at startup.
			SystemInfo oSystemInfo = new SystemInfo(null);
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[BaseApplication:RegisterSystemInfo] SystemInfo=" + oSystemInfo.ToString());
		}

		/// <summary>
		/// Registers Application Info
		/// <remarks>
		/// Information relating directly to this mobile application: name, version, etc.
		/// </remarks>
		/// </summary>
		protected virtual void RegisterApplicationInfo()
		{
			TinyIoCContainer.Current.Register<IPlatformApplicationInfo>((c, p) => new AndroidApplicationInfo(this));
			ApplicationInfo oApplicationInfo = new ApplicationInfo(null);
			Logger.Trace("[BaseApplication:RegisterApplicationInfo] ApplicationInfo=" + oApplicationInfo.ToString());
		}

		/// <summary>
		/// Registers the geolocation manager.
		/// </summary>
		protected virtual void RegisterGeolocationManager()
		{
			GeolocationManager oGeolocationManager = new GeolocationManager();
            // Setup happens before registration, so anything that resolves the manager gets one
            // already tied to this application.
            oGeolocationManager.AndroidSetup(this);
            TinyIoCContainer.Current.Register<GeolocationManager>(oGeolocationManager);
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[BaseApplication:RegisterGeolocationManager] GeolocationManager initialized and registered");
		}

        /// <summary>
        /// Registers Device Services
        /// <remarks>
        /// Devices services are mechanisms through which the app can interact with the native operatng system, 
        /// such as initiate a phone call, send email, display a link in a browser, etc.
        /// </remarks>
        /// </summary>
		protected virtual void RegisterDeviceServices()
		{
			Logger.Trace("[BaseApplication:RegisterDeviceServices]");

            TinyIoCContainer.Current.Register<IPlatformPhone, AndroidPhone>();
			TinyIoCContainer.Current.Register<IPlatformEmail, AndroidEmail>();
			TinyIoCContainer.Current.Register<IPlatformMap, AndroidMap>();
			TinyIoCContainer.Current.Register<IPlatformSMS, AndroidSMS>();
		}

		/// <summary>
		/// Registers Alerts
		/// <remarks>
		/// The audible alert task (one instance per resolve) and the alert manager (single instance).
		/// </remarks>
		/// </summary>
		protected virtual void RegisterAlerts()
		{
			Logger.Trace("[BaseApplication:RegisterAlerts]");

            TinyIoCContainer.Current.Register<IAudibleAlertTask, AndroidAudibleAlertTask>().AsMultiInstance();
			TinyIoCContainer.Current.Register<IAlertManager<int>, AndroidAlertManager<int>>().AsSingleton();
		}

        /// <summary>
        /// Override in child classes - return your preferences xml file here
        /// </summary>
        protected virtual int GetPreferencesXmlResourceId()
        {
            // 0 is not a valid Android resource id, so it stands for no preferences file unless a
            // subclass overrides this.
            return (0);
        }

		/// <summary>
		/// Registers Settings
		/// <remarks>
        /// (i.e. ip address, etc.) 
        /// Some settings detemrined by teh app (hidden settings), other determined by the user (visible settings).
		/// </remarks>
        /// </summary>
        protected virtual void RegisterSettings()
        {
			Logger.Trace("[BaseApplication:RegisterSettings]");

			int iPreferencesResourceId = GetPreferencesXmlResourceId();
			Logger.Trace("[BaseApplication:RegisterSettings] iPreferencesResourceId=" + iPreferencesResourceId);

			AndroidSettings oSettings = new AndroidSettings(this, iPreferencesResourceId);

			TinyIoCContainer.Current.Register<IPlatformSettings>(oSettings);

			Logger.Trace("[BaseApplication:RegisterSettings] Complete");
        }

		#region ApplicationLifecycle interface
		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
			PausedCount++;
		}

		public void OnActivityResumed(Activity activity)
		{
			ResumedCount++;

			// Keep the current foreground activity available to the rest of the app.
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[BaseApplication:OnActivityResumed] Update CurrentActivity");
			CurrentActivity = null;
			CurrentActivity = activity;
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
			StartedCount++;
		}

		public void OnActivityStopped(Activity activity)
		{
			StoppedCount++;
		}

		public bool IsApplicationVisible()
		{
			// Visible while more activities have started than stopped, e.g. A started, B started,
			// A stopped gives 2 > 1, so still visible.
			return(StartedCount > StoppedCount);
		}

		public bool IsApplicationInForeground()
		{
			// Same rule for resumed versus paused, e.g. 3 resumes against 2 pauses means one
			// activity is still in the foreground.
			return(ResumedCount > PausedCount);
		}
		#endregion
    }
}
