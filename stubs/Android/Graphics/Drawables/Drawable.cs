// Stand-in for Android.Graphics.Drawables' Drawable, BitmapDrawable and AnimationDrawable: an image's intrinsic size, and the frames of an <animation-list>.
using System.Collections.Generic;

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

    public class AnimationDrawable : Drawable
    {
        readonly List<(Drawable, int)> m_oFrames = new List<(Drawable, int)>();

        internal AnimationDrawable(string sName) : base(-1, -1, sName) { }

        public bool IsRunning { get; private set; }
        public bool OneShot { get; set; }
        public int NumberOfFrames => m_oFrames.Count;

        public void AddFrame(Drawable frame, int duration) => m_oFrames.Add((frame, duration));
        public Drawable GetFrame(int index) => m_oFrames[index].Item1;
        public void Start() { IsRunning = m_oFrames.Count > 0; }
        public void Stop() { IsRunning = false; }
    }
}
