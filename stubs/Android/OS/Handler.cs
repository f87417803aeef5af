// Stand-in for Android.OS's Bundle, Looper and Handler: work posted to a handler of the main looper runs on the device's UI thread.
using System;
using Android.App;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public class Looper : Java.Lang.Object
    {
        Looper() { }

        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }

        public bool Post(Action action) { Device.Post(action); return true; }
    }
}
