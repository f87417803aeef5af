// Stand-in for Android.App.Application: the app's process-wide context, which the device creates when it starts the app.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : Context
    {
        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // The running app's Application object.
        public static Context Context { get; internal set; }

        public virtual void OnCreate() { }
    }
}
