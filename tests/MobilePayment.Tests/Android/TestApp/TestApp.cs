/*
 * MainActivity is the launcher. It shows the main layout and inflates the main menu. Its settings
 * item starts SettingsActivity with the preference XML and title string resource ids as intent
 * extras under BasePreferenceActivity's parameter keys.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using BririDex.Shared.Droid.UI;
using FragmentActivity = Android.Support.V4.App.FragmentActivity;

namespace MobilePayment.Tests.Droid.App
{
    // A small app for the device stand-in (test data): its launcher offers the framework's settings screen.
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : FragmentActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Android requires the base OnCreate call before the activity sets its content.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main_menu, menu);
            // Returning true lets Android show the inflated menu.
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returning false lets Android go on with its normal handling of other items.
            if (item.ItemId != Resource.Id.action_settings) return false;
            Intent oIntent = new Intent(this, typeof(SettingsActivity));
            oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_PREFERENCE_RESOURCE_ID, Resource.Xml.preferences);
            oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_TITLE_RESOURCE_ID, Resource.String.settings_title);
            StartActivity(oIntent);
            return true;
        }
    }

    /// <summary>
    /// SettingsActivity adds nothing of its own, so it shows whatever BasePreferenceActivity builds
    /// from those extras.
    /// </summary>
    [Activity(Label = "Settings")]
    public class SettingsActivity : BasePreferenceActivity { }
}
