/*
 * Plays one round of an alert on Android, matched to the device's ringer mode, for the shared
 * audible alert task base class; the parameterless constructor passes a default interval of 15 to
 * the base. PlayNotification reads the ringer mode, then calls Vibrate for one second, Audible for
 * the default notification sound, or both. Each step catches and logs its own errors and reports
 * success as a bool.
 */
using System;

using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using BririDex.Shared.Core.UI.Alert;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI.Alert
{
	public class AndroidAudibleAlertTask : BaseAudibleAlertTask
	{
		#region Public Properties
		#endregion

		#region Public Constructors
		public AndroidAudibleAlertTask() : base(15)
		{
			Logger.Trace("[AndroidAudibleAlertTask:AndroidAudibleAlertTask]");
		}//AndroidAudibleAlertTask
		public AndroidAudibleAlertTask(int iInterval) : base(iInterval)
		{
			Logger.Trace("[AndroidAudibleAlertTask:AndroidAudibleAlertTask]");
		}//AndroidAudibleAlertTask
		#endregion

		#region Abstract Method Implementations

		protected override bool PlayNotification()
		{
			bool bSuccess = false;
			try
			{
				//Determine if the audio is appropriate
				bool bSound = false;
				bool bVibrate = false;
				AudioManager oAudioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);

				RingerMode eRinger = oAudioManager.RingerMode;
				// Silent gives neither output, Vibrate gives vibration only, and any other mode,
				// normal included, gives both.
				switch (eRinger)
				{
					case RingerMode.Silent:
					{
						bSound = false;
						bVibrate = false;
						Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Silent");
						break;
					}
					case RingerMode.Vibrate:
					{
						bSound = false;
						bVibrate = true;
						Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Vibrate");
						break;
					}
					default:
					{
						bSound = true;
						bVibrate = true;
						Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Normal");
						break;
					}
				}
				Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] bVibrate=" + bVibrate);
				Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] bSound=" + bSound);

				//Play the default notification.
				if (bVibrate)
				{
					// The method's result is that of whichever of these two steps ran last.
					bSuccess = this.Vibrate(1000);
				}
				if (bSound)
				{
					bSuccess = this.Audible();
				}
			}
			catch(Exception e)
			{
				Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] EXCEPTION E=" + e);
			}
			return bSuccess;
		}//PlayNotification
		protected override bool Vibrate(long lMilliseconds)
		{
			bool bSuccess = false;
			try
			{
				//Play the vibrate
				Vibrator oVibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
				// Starts the motor for the given milliseconds and returns without waiting for the
				// vibration to end.
				oVibrator.Vibrate(lMilliseconds);
				oVibrator.Dispose();
				bSuccess = true;
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidAudibleAlertTask:Vibrate] EXCEPTION E=" + e);
			}
			Logger.Trace("[AndroidAudibleAlertTask:Vibrate] bSuccess=" + bSuccess);
			return bSuccess;
		}//Vibrate
		protected override bool Audible()
		{
			bool bSuccess = false;
			Logger.Trace("[AndroidAudibleAlertTask:Audible] Play");
			MediaPlayer oMediaPlayer = null;
			try
			{
				//Play the audio notification
				Android.Net.Uri oSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
				// The player is set up from the default notification sound URI on the notification
				// stream and prepared synchronously before it starts.
				oMediaPlayer = new MediaPlayer();
				oMediaPlayer.SetDataSource(Application.Context, oSoundUri);
				oMediaPlayer.SetAudioStreamType(Stream.Notification);
				oMediaPlayer.Prepare();
				// The player is released when playback completes, or in the catch when setup or
				// start fails, so a created player is freed on both paths.
				oMediaPlayer.Completion += (sender, e) => 
				{
					((MediaPlayer) sender).Release();
					Logger.Trace("[AndroidAudibleAlertTask:Audible:Completion] Released");
				};
				oMediaPlayer.Start();
				bSuccess = true;
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidAudibleAlertTask:Audible] EXCEPTION E=" + e);
				oMediaPlayer?.Release();
			}
			Logger.Trace("[AndroidAudibleAlertTask:Audible] bSuccess=" + bSuccess);
			return bSuccess;
		}//Audible
		#endregion
	}//AndroidAudibleAlertTask
}//BririDex.Shared.Droid.UI.Alert
