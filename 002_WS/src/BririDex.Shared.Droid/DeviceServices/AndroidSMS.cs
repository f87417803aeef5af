/*
 * Opens a messaging app addressed to one recipient with the message text prefilled, using an
 * ActionSendto smsto: intent started from the application context.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Net;
using Uri = Android.Net.Uri;

using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.DeviceServices;

namespace BririDex.Shared.Droid.DeviceServices
{
    public class AndroidSMS : IPlatformSMS
    {
        public AndroidSMS()
        {
            Logger.Trace("[AndroidSMS:AndroidSMS]");
        }

        public bool SendSMS(List<string> oRecipients, string sMessage)
        {
			bool bSuccess = false;

            Logger.Trace("[AndroidSMS:SendSMS]");

            try
            {
				// Only the first recipient is used; a list of three logs this warning and drops
				// the last two.
				if ((oRecipients != null) && (oRecipients.Count > 1))
				{
					Logger.Trace("[AndroidSMS:SendSMS] WARNING - Current implementation only supports one recipient");
				}

                // A null or empty list skips the intent entirely and returns false.
                if((oRecipients != null) && (oRecipients.Count > 0))
                {
                    Uri oSMSToURI = Uri.Parse("smsto:" + StringUtilities.ForceString(oRecipients[0]));

                    Intent intent = new Intent(Intent.ActionSendto, oSMSToURI);
                    // sms_body is the extra messaging apps read the prefilled text from.
                    intent.PutExtra("sms_body", StringUtilities.ForceString(sMessage));
                    intent.SetFlags(ActivityFlags.NewTask);

                    Android.App.Application.Context.StartActivity(intent);
                    // True only means the activity start did not throw, not that a message was
                    // sent.
                    bSuccess = true;
                }
            }
			catch (Exception e)
			{
				Logger.Trace("[AndroidSMS:SendSMS] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidSMS:SendSMS] bSuccess=" + bSuccess.ToString());

			return (bSuccess);
        }
    }
}
