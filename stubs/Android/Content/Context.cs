// Stand-in for Android.Content.Context: the running app's package, its run-time permission state on the device, and the intents it starts.
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string PackageName => Device.PackageName;
        public virtual Context ApplicationContext => Application.Context ?? this;
        public Permission CheckSelfPermission(string permission) => Device.CheckPermission(permission);

        // An intent to another app is recorded by the device, because no other app exists.
        public virtual void StartActivity(Intent intent) => Device.StartActivity(intent);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
}
