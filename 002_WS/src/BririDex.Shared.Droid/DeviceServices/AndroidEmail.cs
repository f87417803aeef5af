/*
 * Opens an email composer through an ActionSend intent carrying recipients, subject and body,
 * returning true once the activity start returns and false if anything throws.
 */
using System;
using Android.App;
using Android.Content;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Utilities;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.DeviceServices
{
    public class AndroidEmail : IPlatformEmail
    {
        public AndroidEmail()
        {
            Logger.Trace("[AndroidEmail:AndroidEmail]");
        }

        public bool SendEmail(List<string> oRecipients, string sSubject, string sBody)
        {
            bool bSuccess = false;

			Logger.Trace("[AndroidEmail:SendEmail]");

			try
			{
				var email = new Intent(Intent.ActionSend);
				// The message/rfc822 type narrows the choice to apps that handle email messages.
				email.SetType("message/rfc822");
                // A null recipient list makes ToArray throw, which the catch turns into a false
                // result.
                email.PutExtra(Intent.ExtraEmail, oRecipients.ToArray());
                email.PutExtra(Intent.ExtraSubject, StringUtilities.ForceString(sSubject));
                email.PutExtra(Intent.ExtraText, StringUtilities.ForceString(sBody));
				// NewTask is required because the activity is started from the application
				// context, not from an Activity.
				email.SetFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(email);
                bSuccess = true;
			}
            catch(Exception e)
			{
				Logger.Trace("[AndroidEmail:SendEmail] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidEmail:SendEmail] bSuccess=" + bSuccess.ToString());

            return (bSuccess);
        }
    }
}
