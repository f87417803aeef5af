// Stand-in for Android.OS.Vibrator: the device records each vibration and its length.
using Android.App;

namespace Android.OS
{
    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) => Device.Vibrations.Enqueue(milliseconds);
    }
}
