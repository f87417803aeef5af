// Stand-in for Android.Content.Intent: an action with its data and flags.
namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
    }

    [System.Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }
}
