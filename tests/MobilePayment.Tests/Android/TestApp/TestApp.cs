using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BririDex.Shared.Droid.UI;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentActivity = Android.Support.V4.App.FragmentActivity;

namespace MobilePayment.Tests.Droid.App
{
    // A small app for the device stand-in (test data): it logs its activities' lifecycle through the application's callbacks.
    [Application]
    public class TestApplication : Application, Application.IActivityLifecycleCallbacks
    {
        public static readonly List<string> Log = new List<string>();

        public TestApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            Log.Clear();
            RegisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => Log.Add("created " + activity.GetType().Name);
        public void OnActivityStarted(Activity activity) => Log.Add("started " + activity.GetType().Name);
        public void OnActivityResumed(Activity activity) => Log.Add("resumed " + activity.GetType().Name);
        public void OnActivityPaused(Activity activity) => Log.Add("paused " + activity.GetType().Name);
        public void OnActivityStopped(Activity activity) => Log.Add("stopped " + activity.GetType().Name);
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
        public void OnActivityDestroyed(Activity activity) => Log.Add("destroyed " + activity.GetType().Name);
    }

    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : FragmentActivity
    {
        public string Sent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main);
            FindViewById<Button>(Resource.Id.go_button).Click += (s, e) => StartActivity(new Intent(this, typeof(SecondActivity)));
            FindViewById<EditText>(Resource.Id.store_code).EditorAction += (s, e) => { if (e.ActionId == ImeAction.Go) Sent = ((EditText)s).Text; };
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment_container, new FormFragment()).Commit();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main_menu, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Resource.Id.action_settings) return false;
            Intent oIntent = new Intent(this, typeof(SettingsActivity));
            oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_PREFERENCE_RESOURCE_ID, Resource.Xml.preferences);
            oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_TITLE_RESOURCE_ID, Resource.String.settings_title);
            StartActivity(oIntent);
            return true;
        }
    }

    public class FormFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => inflater.Inflate(Resource.Layout.form_fragment, container, false);
        public override void OnResume() => TestApplication.Log.Add("resumed FormFragment");
        public override void OnPause() => TestApplication.Log.Add("paused FormFragment");
    }

    [Activity(Label = "Second")]
    public class SecondActivity : Activity { }

    [Activity(Label = "Settings")]
    public class SettingsActivity : BasePreferenceActivity { }
}
