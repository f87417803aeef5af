/*
 * Lets shared view-coordination code turn the back (home) button of the current Android activity
 * on or off.
 */
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Diagnostics;
using Android.App;

namespace BririDex.Shared.Droid.UI.ViewCoordination
{
	public class AndroidNavigation : IPlatformNavigation
	{
		public AndroidNavigation()
		{
		}//AndroidNavigation

		public BaseFragmentActivity Activity { get; set; }

		public bool EnableBackwardNavigation(bool bEnabled)
		{
			bool bSuccess = true;
			Logger.Trace("[AndroidNavigation:EnableBackwardNavigation] bEnabled=" + bEnabled);
			//Set
			if (Activity != null)
			{
				//Homebutton - http://stackoverflow.com/questions/25829199/showing-hiding-custom-home-button-in-action-bar-android-studio-4-4
				//and - http://stackoverflow.com/questions/8598863/how-to-programmatically-set-the-action-bar-home-button-icon
				Activity.BackButtonEnabled = bEnabled;
				// Invalidating the options menu makes the activity rebuild its action bar menu, so
				// the new BackButtonEnabled value takes effect; with no Activity set nothing
				// changes, and true is still returned.
				Activity.InvalidateOptionsMenu();
			}
			//Done
			return bSuccess;
		}//EnableBackwardNavigation
	}//AndroidNavigation
}//BririDex.Shared.Droid.UI.ViewCoordination
