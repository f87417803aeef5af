// Stand-in for Android.App.Activity: run-time permissions through the device, and intents to other apps, which the device records.
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.App
{
    public partial class Activity : Context
    {
        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(permissions, requestCode, OnRequestPermissionsResult);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => Device.ShouldShowRationale(permission);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent);
    }
}
