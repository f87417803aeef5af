// Stand-in for Android.Views.InputMethods.InputMethodManager: the soft keyboard, which shows while a person types into a field.
using Android.App;
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        // Hides the keyboard of the current window; true when it was shown there.
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool bShown = Device.KeyboardShown && windowToken != null && windowToken == Device.Current?.WindowToken;
            if (bShown) Device.KeyboardShown = false;
            return bShown;
        }
    }
}
