/*
 * Opens a map app through geo: URIs, either at a latitude and longitude pair or by searching for a
 * postal address. Both overloads start an ActionView intent from the application context and
 * return true once StartActivity returns, false if anything throws.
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
    public class AndroidMap : IPlatformMap
    {
        public AndroidMap()
        {
			Logger.Trace("[AndroidMap:AndroidMap]");
        }

        public bool ShowMap(string sLatitude, string sLongitude)
        {
			bool bSuccess = false;

			try
			{
				// Coordinates are inserted verbatim, so they must already be decimal text; e.g.
				// "1.5" and "-2.25" give geo:1.5,-2.25.
				Uri oGoogleMapsURI = Uri.Parse(string.Format("geo:{0},{1}", sLatitude, sLongitude));
				Intent intent = new Intent(Intent.ActionView, oGoogleMapsURI);
				intent.SetFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
                bSuccess = true;
			}
            catch(Exception e)
			{
				Logger.Trace("[AndroidMap:ShowMap:1] EXEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidMap:ShowMap:1] bSuccess=" + bSuccess.ToString());

            return (bSuccess);
        }

        public bool ShowMap(string sStreet, string sCity, string sState, string sZIP)
        {
			bool bSuccess = false;

            try
            {
				// Each part is trimmed and they are joined as "street, city, state zip"; e.g. "A
				// ", "B", "C", "D" give "A, B, C D".
				string sAddress = string.Format("{0}, {1}, {2} {3}", 
				                                StringUtilities.ForceString(sStreet).Trim(),
				                                StringUtilities.ForceString(sCity).Trim(),
				                                StringUtilities.ForceString(sState).Trim(),
				                                StringUtilities.ForceString(sZIP).Trim());
				// The 0,0 centre with a q= query makes the map app search for the address;
				// escaping turns "A, B, C D" into "A%2C%20B%2C%20C%20D".
				Uri oGoogleMapsURI = Uri.Parse(string.Format("geo:0,0?q={0}", System.Uri.EscapeDataString(sAddress)));
				Intent intent = new Intent(Intent.ActionView, oGoogleMapsURI);
				intent.SetFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
                bSuccess = true;
            }
			catch(Exception e)
			{
                Logger.Trace("[AndroidMap:ShowMap:1] EXEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidMap:ShowMap:1] bSuccess=" + bSuccess.ToString());

			return (bSuccess);
		}
    } // End of Class AndroidMap
}
