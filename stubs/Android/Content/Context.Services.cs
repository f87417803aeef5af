// Stand-in for Android.Content.Context's system services and package manager.
using Android.Content.PM;
using Android.Locations;
using Android.Media;
using Android.OS;

namespace Android.Content
{
    public partial class Context
    {
        public const string ActivityService = "activity";
        public const string AudioService = "audio";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string VibratorService = "vibrator";

        public virtual PackageManager PackageManager => new PackageManager();

        // The device's services; a name with no service here gives null, as Android does for an unknown one.
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Each call makes a new manager; Android returns a cached one.
            switch (name)
            {
                case ActivityService: return new Android.App.ActivityManager();
                case AudioService: return new AudioManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case LocationService: return new LocationManager();
                case VibratorService: return new Vibrator();
                default: return null;
            }
        }
    }
}
