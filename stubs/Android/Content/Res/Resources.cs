// Stand-in for Android.Content.Res.Resources: the installed app's strings and drawables, found by id through its Resource class.
using System;
using Android.App;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources() { }

        public string GetString(int id) => Device.ResourceString(id);
        public string GetText(int id) => Device.ResourceString(id);
        public Drawable GetDrawable(int id) => Device.ResourceDrawable(id);

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
