// Stand-in for Android.Content.Context: the running app's package and its run-time permission state on the device.
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public virtual string PackageName => Device.PackageName;
        public Permission CheckSelfPermission(string permission) => Device.CheckPermission(permission);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
}
