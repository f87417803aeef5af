/*
 * Shows platform alerts for a shared alert manager on Android, with navigation values of type T.
 * Every Notify and Refresh call funnels into the six-argument Notify, which posts work to the main
 * looper and returns true at once, before anything is shown. On the main thread that work finds
 * the current activity through BaseApplication. With bRefresh set it only asks that activity to
 * refresh its screen; otherwise ShowAlert shows a dialog, may start the audible alert, and then
 * tries to bring the app to the foreground. Failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.App;

namespace BririDex.Shared.Droid.UI.Alert
{
	public class AndroidAlertManager<T> : BaseAlertManager, IAlertManager<T>
	{
		#region Public Constructors
		public AndroidAlertManager()
		{
			Logger.Trace("[AndroidAlertManager:AndroidAlertManager]");
		}
		#endregion
		#region Public Methods
		public bool Refresh()
		{
			// bRefresh is true here, so the posted work only refreshes the current screen and
			// never reads the null title, message or default(T) navigation.
			return this.Notify(null, null, null, default(T), false, true);
		}//Refresh
		public bool Notify(string sTitle, string sMessage, T eNavigation)
		{
			return this.Notify(sTitle, sMessage, null, eNavigation, true, false);
		}//Notify
		public bool Notify(string sTitle, string sMessage, T eNavigation, bool bAudible)
		{
			return this.Notify(sTitle, sMessage, null, eNavigation, bAudible, false);
		}//Notify
		public bool Notify(string sTitle, string sMessage, string sNotificationSummary, T eNavigation, bool bAudible, bool bRefresh)
		{
			Logger.Trace("[AndroidAlertManager:Notify]");
			// Dialogs and activity calls must run on the UI thread, so the work is posted to the
			// main looper; the true returned below only means the post was made, not that an alert
			// appeared.
			using (Handler oHandler = new Handler(Looper.MainLooper))
				oHandler.Post(async()=> 
				{
					Logger.Trace("[AndroidAlertManager:Notify] UI THREAD");
					try
					{
						// Only a BaseApplication exposes CurrentActivity; any other application
						// object, or no current activity, drops the notification with just a
						// trace.
						if (Android.App.Application.Context is BaseApplication)
						{
							Logger.Trace("[AndroidAlertManager:Notify] Have Application");
							BaseApplication oApp = (BaseApplication) Android.App.Application.Context;
							Activity oActivity = oApp.CurrentActivity;
							if (oActivity != null)
							{
								Logger.Trace("[AndroidAlertManager:Notify] Have Activity");
								if (bRefresh)
								{
									//2016.08.24 Add this to allow current screen to refresh if running
									await this.RefreshScreen(oActivity);
								}
								else
								{
									//Display the alert
									await ShowAlert(oApp, oActivity, sTitle, sMessage, eNavigation, bAudible);
								}
							}
							else
							{
								Logger.Trace("[AndroidAlertManager:Notify] ERROR - No Activity!");
							}
						}
						else
						{
							Logger.Trace("[AndroidAlertManager:Notify] ERROR - Application not a BaseApplication!");
						}
					}
					catch(Exception e)
					{
						Logger.Trace("[AndroidAlertManager:Notify] EXCEPTION E=" + e);
					}
				});
			return true;
		}//Notify
		#endregion
		#region Protected Methods
		#region Screen Refresh
		//Method to refresh the current screen with new data - override to set custom navigation
		protected virtual async Task RefreshScreen(Activity oActivity)
		{
			Logger.Trace("[AndroidAlertManager:RefreshScreen]");
			try
			{
				// Only activities derived from BaseFragmentActivity are refreshed; null or any
				// other activity is skipped, and exceptions from the refresh are logged and
				// swallowed.
				if (oActivity != null && oActivity is BaseFragmentActivity)
				{
					await ((BaseFragmentActivity)oActivity).UfRefreshScreen();
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidAlertManager:RefreshScreen] EXCEPTION E=" + e);
			}
		}//RefreshScreen
		#endregion
		#region Alert Handling
		/// <summary>
		/// Builds and shows the dialog on the calling thread, which Notify makes the main thread;
		/// it returns true once done, and any exception reaches Notify's catch instead.
		/// </summary>
		public virtual async Task<bool> ShowAlert(BaseApplication oApplication, Activity oActivity, string sTitle, string sMessage, T eNavigation, bool bAudible)
		{
			Logger.Trace("[AndroidAlertManager:ShowAlert]");
			//Display an alert
			AlertDialog.Builder alert = new AlertDialog.Builder(oActivity);
			alert.SetTitle(sTitle);
			alert.SetMessage(sMessage);
			// Back presses and outside taps cannot dismiss the dialog, so OK is the only way out;
			// OK is also where the audible alert stops and the screen refreshes.
			alert.SetCancelable(false);
			alert.SetPositiveButton("OK", async(senderAlert, args)=>
				{
					Logger.Trace("[AndroidAlertManager:ShowAlert:OK] OK Pressed");
					//Stop audible
					this.StopAudible();
					//2016.08.24 Add this to allow current screen to refresh if running
					await this.RefreshScreen(oActivity);
				});
			alert.Show();
			//Play an audible alert?
			Logger.Trace("[AndroidAlertManager:ShowAlert] bAudible=" + bAudible);
			// Show does not block, so the sound starts while the dialog is already visible.
			if (bAudible)
			{
				//Play an audible alert for 15 seconds
				this.StartAudible(15);
			}
			//Move the app to the foreground.
			Logger.Trace("[AndroidAlertManager:ShowAlert] Request foreground");
			this.BringAppToForegroundIfNotAlready(oApplication);
			Logger.Trace("[AndroidAlertManager:ShowAlert] Done");
			//Done
			return true;
		}//ShowAlert
		/// <summary>
		/// Returns true without touching the task stack when the app is already in front; otherwise
		/// it returns BringAppToForeground's result.
		/// </summary>
		protected bool BringAppToForegroundIfNotAlready(BaseApplication oApp)
		{
			bool bSuccess = false;
			//Is the app currently in the foreground?
			if (!oApp.IsApplicationInForeground())
			{
				//No - bring it to the foreground.
				Logger.Trace("[AndroidAlertManager:BringAppToForegroundIfNotAlready] App IS NOT in foreground.");
				bSuccess = this.BringAppToForeground(oApp);
			}
			else
			{
				Logger.Trace("[AndroidAlertManager:BringAppToForegroundIfNotAlready] App IS in foreground");
				bSuccess = true;
			}
			return bSuccess;
		}//BringAppToForegroundIfNotAlready
		protected bool BringAppToForeground(Context oContext)
		{
			bool bSuccess = false;
			Logger.Trace("[AndroidAlertManager:BringAppToForeground]");
			try
			{
				// Scans up to 100 running tasks for one whose top activity belongs to this package
				// and moves the first match to the front; no match, or any exception, leaves the
				// result false.
				ActivityManager oActivityManager = (ActivityManager)oContext.GetSystemService(Context.ActivityService);
				//List all acitivites
				//Android link:http://developer.android.com/reference/android/app/ActivityManager.html
				List<ActivityManager.RunningTaskInfo> myTasks = new List<ActivityManager.RunningTaskInfo>(oActivityManager.GetRunningTasks(100));
				if (myTasks != null)
				{
					//Get the current activity
					Logger.Trace("[AndroidAlertManager:BringAppToForeground] oContext.PackageName=" + oContext.PackageName);
					ActivityManager.RunningTaskInfo oMyTask = myTasks.FirstOrDefault( match => match.TopActivity.PackageName.Equals(oContext.PackageName));
					//MOVE IT - http://developer.android.com/reference/android/app/ActivityManager.RunningTaskInfo.html

					//Move to the front
					if (oMyTask != null)
					{
						Logger.Trace("[AndroidAlertManager:BringAppToForeground] oMyTask.Id=" + oMyTask.Id);

						//FORCE THE MOVE
						oActivityManager.MoveTaskToFront(oMyTask.Id, MoveTaskFlags.None);
						//Set success
						bSuccess = true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidAlertManager:BringAppToForeground2] EXCEPTION E=" + e);
			}
			Logger.Trace("[AndroidAlertManager:BringAppToForeground2] bSuccess=" + bSuccess);
			return bSuccess;
		}//BringAppToForeground
		#endregion
		#endregion
	}//AndroidAlertManager<T>
}//BririDex.Shared.Droid.UI.Alert
