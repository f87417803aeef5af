// Stand-in for Android.Support.V4.App.Fragment and DialogFragment: attached to an activity by a FragmentManager, they follow its lifecycle; their permission requests come back to them.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        FragmentManager m_oChildFragmentManager;
        internal int LifeState = Android.App.Activity.Initial;
        internal ViewGroup Container;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity { get; internal set; }
        public Fragment ParentFragment { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public View View { get; private set; }
        public bool HasOptionsMenu { get; set; }
        public Context Context => Activity;
        public Resources Resources => Activity.Resources;
        public FragmentManager ChildFragmentManager => m_oChildFragmentManager ??= new FragmentManager(null, this);

        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(permissions, requestCode, OnRequestPermissionsResult);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => Activity.ShouldShowRequestPermissionRationale(permission);
        /// <summary>
        /// The request code is ignored: the activity starts, but no result comes back to this
        /// fragment, unlike Android, which delivers it to the fragment's onActivityResult.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // Created with its view in its container, started, resumed; and back down, its view leaving the container.
        internal void MoveTo(int iState)
        {
            while (LifeState < iState)
                switch (++LifeState)
                {
                    case Android.App.Activity.Created:
                        // Runs without the OnAttach and OnActivityCreated steps that Android calls
                        // around creation.
                        OnCreate(null);
                        View = OnCreateView(Activity.LayoutInflater, Container, null);
                        if (View != null) { Container?.AddView(View); OnViewCreated(View, null); }
                        break;
                    case Android.App.Activity.Started: OnStart(); break;
                    default: OnResume(); break;
                }
            while (LifeState > iState && LifeState > Android.App.Activity.Initial)
                switch (LifeState--)
                {
                    case Android.App.Activity.Resumed: OnPause(); break;
                    case Android.App.Activity.Started: OnStop(); break;
                    default:
                        if (View != null) { Container?.RemoveView(View); OnDestroyView(); View = null; }
                        OnDestroy();
                        break;
                }
        }
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;

        // The fragment joins the manager, and its dialog shows on the device.
        public void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).Commit();
            // The dialog from OnCreateDialog is shown by itself; the fragment's view is not set as
            // its content, as Android's DialogFragment does.
            OnCreateDialog(null)?.Show();
        }
    }

    public class FragmentActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        FragmentManager m_oSupportFragmentManager;

        public FragmentManager SupportFragmentManager => m_oSupportFragmentManager ??= new Android.Support.V4.App.FragmentManager(this, null);

        internal override void FollowState(int iState) => m_oSupportFragmentManager?.MoveAll(iState);
    }

    public class ActivityCompat : Java.Lang.Object
    {
        public interface IOnRequestPermissionsResultCallback : IJavaObject
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
        }
    }
}
