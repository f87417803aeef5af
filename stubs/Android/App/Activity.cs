// Stand-in for Android.App.Activity: a screen the device runs, with its lifecycle, content view, options menu, title and UI thread; run-time permissions through the device, and intents.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : Context
    {
        // How far the activity has come: created, started, resumed; back down as it pauses, stops and is destroyed.
        internal const int Destroyed = -1, Initial = 0, Created = 1, Started = 2, Resumed = 3;
        internal int LifeState = Initial;
        View m_oContent;
        ActionBar m_oActionBar;
        FragmentManager m_oFragmentManager;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsTaskRoot => Device.Activities.Count > 0 && Device.Activities[0] == this;
        public Application Application => Android.App.Application.Context as Application;
        public string Title { get; set; }
        public ActionBar ActionBar => m_oActionBar ??= new ActionBar(this);
        public FragmentManager FragmentManager => m_oFragmentManager ??= new FragmentManager(this);
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        internal View ContentView => m_oContent;
        internal IMenu OptionsMenu;
        internal readonly Binder WindowToken = new Binder();

        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(permissions, requestCode, OnRequestPermissionsResult);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => Device.ShouldShowRationale(permission);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent);

        // Each step is reported to the application's lifecycle callbacks, as Android's own Activity does.
        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));

        public virtual void OnBackPressed() => Finish();

        // The activity leaves the stack once the UI thread is free again.
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Device.Post(() => Device.Remove(this));
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public void InvalidateOptionsMenu() { OptionsMenu = null; }

        public void SetContentView(int layoutResID) { m_oContent = LayoutInflater.Inflate(layoutResID, null); }
        public void SetContentView(View view) { m_oContent = view; }
        public T FindViewById<T>(int id) where T : View => m_oContent?.FindViewById<T>(id);
        public View FindViewById(int id) => m_oContent?.FindViewById(id);

        // On the UI thread it runs at once, else it is queued there.
        public void RunOnUiThread(Action action) => Device.RunOnUiThread(action);

        // The device moves the activity one step at a time; its fragments follow it up, and go down before it.
        internal void MoveTo(int iState)
        {
            while (LifeState < iState && LifeState != Destroyed)
            {
                int iFrom = LifeState++;
                if (iFrom == Initial) OnCreate(null); else if (iFrom == Created) OnStart(); else OnResume();
                FollowState(LifeState);
            }
            while (LifeState > iState && LifeState > Initial)
            {
                int iFrom = LifeState;
                LifeState = iFrom == Created ? Destroyed : iFrom - 1;
                FollowState(LifeState);
                if (iFrom == Resumed) OnPause(); else if (iFrom == Started) OnStop(); else OnDestroy();
            }
        }

        internal virtual void FollowState(int iState) { }
    }

    public class ListActivity : Activity { }

    // The title bar: its title is the activity's title.
    public class ActionBar : Java.Lang.Object
    {
        readonly Activity m_oActivity;

        internal ActionBar(Activity oActivity) { m_oActivity = oActivity; }

        public void SetTitle(int resId) { m_oActivity.Title = m_oActivity.Resources.GetString(resId); }
        public void SetTitle(string title) { m_oActivity.Title = title; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Views.SoftInput WindowSoftInputMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}
