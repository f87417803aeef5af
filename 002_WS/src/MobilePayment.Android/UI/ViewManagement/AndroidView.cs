using Android.App;
using Android.Views;
using Android.Widget;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI.ViewManagement
{
    /// <summary>
    /// Platform specific view wrapper, exposes show and hide functions
    /// </summary>
    public class AndroidView : IPlatformView
    {
        /// <summary>
        /// The Android View that this platform view wraps
        /// </summary>
        public global::Android.Views.View View { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AndroidView()
        {
            
        }

        /// <summary>
        /// Shows the control
        /// </summary>
        /// <returns></returns>
        public bool Show()
        {
            // Returns false and changes nothing when no Android View is wrapped.
            bool bReturn = false;
            if (this.View != null)
            {
                this.View.Visibility = ViewStates.Visible;
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// Hides the control
        /// </summary>
        /// <returns></returns>
        public bool Hide()
        {
            bool bReturn = false;
            if (this.View != null)
            {
                // Gone rather than Invisible, so a hidden view takes no layout space.
                this.View.Visibility = ViewStates.Gone;
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// True when the other platform view wraps the same Android View
        /// </summary>
        public bool SamePlatformView(IPlatformView oView)
        {
            bool bReturn = false;
            // A null or non-AndroidView argument never matches.
            if (oView is AndroidView)
            {
                // Reference equality: two wrappers match only when they hold the same Android View
                // instance.
                bReturn = (this.View == ((AndroidView)oView).View);
            }
            return bReturn;
        }
    }
}
