// Stand-in for Android.Support.V4.App.Fragment: attached to an activity by a FragmentManager; its permission requests come back to it.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        FragmentManager m_oChildFragmentManager;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity { get; internal set; }
        public Fragment ParentFragment { get; internal set; }
        public string Tag { get; internal set; }
        public Context Context => Activity;
        public FragmentManager ChildFragmentManager => m_oChildFragmentManager ??= new FragmentManager(null, this);

        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(permissions, requestCode, OnRequestPermissionsResult);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => Activity.ShouldShowRequestPermissionRationale(permission);
        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent);
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class FragmentActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        FragmentManager m_oSupportFragmentManager;

        public FragmentManager SupportFragmentManager => m_oSupportFragmentManager ??= new FragmentManager(this, null);
    }

    public class ActivityCompat : Java.Lang.Object
    {
        public interface IOnRequestPermissionsResultCallback : IJavaObject
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
        }
    }
}
