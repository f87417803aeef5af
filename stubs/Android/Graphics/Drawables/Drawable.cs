// Stand-in for Android.Graphics.Drawables' Drawable, BitmapDrawable and AnimationDrawable: an image's intrinsic size; an <animation-list> starts and stops.

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal Drawable(int iWidth, int iHeight, string sName) { IntrinsicWidth = iWidth; IntrinsicHeight = iHeight; Name = sName; }

        public int IntrinsicWidth { get; }
        public int IntrinsicHeight { get; }
        internal string Name { get; }
    }

    // A drawable of an image file.
    public class BitmapDrawable : Drawable
    {
        internal BitmapDrawable(int iWidth, int iHeight, string sName) : base(iWidth, iHeight, sName) { }
        internal BitmapDrawable(Bitmap oBitmap) : base(oBitmap.Width, oBitmap.Height, null) { Bitmap = oBitmap; }

        // The pixels of a drawable made from a bitmap (ImageView.SetImageBitmap).
        public Bitmap Bitmap { get; }
    }

    // The device draws no frames: the animation only starts and stops.
    public class AnimationDrawable : Drawable
    {
        internal AnimationDrawable(string sName) : base(-1, -1, sName) { }

        public void Start() { }
        public void Stop() { }
    }
}
