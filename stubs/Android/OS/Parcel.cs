// Stand-in for Android.OS's parcel types, which the binding names but no caller uses.
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject { }

    public interface IParcelableCreator : IJavaObject { }

    public class Parcel : Java.Lang.Object { }

    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }
}
