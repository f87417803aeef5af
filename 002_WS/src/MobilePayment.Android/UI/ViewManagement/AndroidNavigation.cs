/*
 * Lets shared navigation code turn an activity's back button on or off. It stores the flag on
 * Activity and invalidates that activity's options menu, and it does nothing when Activity is
 * null.
 */
using Android.Views;
using Android.Widget;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI.ViewManagement
{
    public class AndroidNavigation : IPlatformNavigation
    {
		public BaseActivity Activity
		{
			get;set;
		}

        /// <summary>
        /// Constructor
        /// </summary>
        public AndroidNavigation()
        {
        }

        #region IPlatformNavigation Interface

		public bool EnableBackwardNavigation(bool bEnabled)
		{
			// The result is true in every case, including when Activity is null.
			bool bReturn = true;

			Logger.Trace("[AndroidNavigation:EnableBackwardNavigation] bEnabled=" + bEnabled);

			if (Activity != null)
			{
				Activity.BackButtonEnabled = bEnabled;
				this.Activity.InvalidateOptionsMenu();
			}

			return bReturn;
		}

        #endregion
    }
}
