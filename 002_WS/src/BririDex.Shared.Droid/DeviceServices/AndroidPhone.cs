/*
 * Opens the phone dialer with a number filled in through an ActionDial tel: intent, which shows
 * the number without placing the call, and returns false if starting the activity throws.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Uri = Android.Net.Uri;

using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.DeviceServices
{
    public class AndroidPhone : IPlatformPhone
    {
        public AndroidPhone()
        {
            Logger.Trace("[AndroidPhone:AndroidPhone]");
        }

        public bool Dial(string sPhoneNumber)
        {
            bool bSuccess = false;

            try
            {
				// The number is used as given, so any formatting characters go straight into the
				// tel: URI.
				Uri query = Uri.Parse(string.Format("tel:{0}", sPhoneNumber));
				Intent intent = new Intent(Intent.ActionDial, query);
				// NewTask is needed when starting an activity from the application context.
				intent.SetFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
                bSuccess = true;
            }
            catch (Exception e)
            {
                Logger.Trace("[AndroidPhone:Dial] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[AndroidPhone:Dial] bSuccess=" + bSuccess.ToString());

            return (bSuccess);
        }
    }
}
