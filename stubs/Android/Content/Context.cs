// Stand-in for Android.Content.Context: the running app's package and resources, its run-time permission state on the device, and the intents it starts.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string PackageName => Device.PackageName;
        public virtual Context ApplicationContext => Application.Context ?? this;
        public Resources Resources => Device.Resources;
        public string GetString(int resId) => Resources.GetString(resId);
        public Permission CheckSelfPermission(string permission) => Device.CheckPermission(permission);

        // An intent naming an activity starts it; an intent to another app is recorded by the device, because no other app exists.
        public virtual void StartActivity(Intent intent) => Device.StartActivity(intent);
    }

    /// <summary>
    /// Android also has Neutral, -3, which this stub leaves out.
    /// </summary>
    public enum DialogButtonType { Positive = -1, Negative = -2 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
}
