/*
 * Wraps an Android View so shared code can show, hide and compare it; Show and Hide return false
 * when no View is set.
 */
using BririDex.Shared.Core.UI.ViewCoordination;
using Android.Views;

namespace BririDex.Shared.Droid.UI.ViewCoordination
{
	public class AndroidView : IPlatformView
	{
		public AndroidView()
		{
		}//AndroidView

		public bool Show()
		{
			bool bSuccess = false;
			if (View != null)
			{
				View.Visibility = ViewStates.Visible;
				bSuccess = true;
			}
			return bSuccess;
		}//Show
		public bool Hide()
		{
			bool bSuccess = false;
			if (View != null)
			{
				// Gone also frees the view's layout space, unlike Invisible.
				View.Visibility = ViewStates.Gone;
				bSuccess = true;
			}
			return bSuccess;
		}//Hide

		public View View { get; set; }

		public bool SamePlatformView(IPlatformView oView)
		{
			bool bSame = false;
			if (oView is AndroidView)
			{
				// Reference comparison: two wrappers are the same only when they hold the same
				// View object.
				bSame = (this.View == ((AndroidView)oView).View);
			}
			return bSame;
		}
	}//AndroidView
}//BririDex.Shared.Droid.UI.ViewCoordination
