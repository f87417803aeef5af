// Stand-in for Android.OS's Bundle, Looper, Handler and IBinder: work posted to a handler of the main looper runs on the device's UI thread; a window's token is a Binder.
using System;
using Android.App;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder : Runtime.IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder { }

    public class Looper : Java.Lang.Object
    {
        Looper() { }

        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// Looper ignored: posts reach the UI thread.
        /// </summary>
        public Handler(Looper looper) { }

        public bool Post(Action action) { Device.Post(action); return true; }
    }
}
