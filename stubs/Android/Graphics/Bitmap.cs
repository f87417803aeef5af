// Stand-in for Android.Graphics.Bitmap: an image's pixels.
namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
        // Each pixel as a packed ARGB colour, row by row.
        readonly int[] m_aPixels;

        Bitmap(int iWidth, int iHeight, Config oConfig) { Width = iWidth; Height = iHeight; m_aPixels = new int[iWidth * iHeight]; BitmapConfig = oConfig; }

        public int Width { get; }
        public int Height { get; }
        public Config BitmapConfig { get; }

        // A new bitmap, all pixels transparent.
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        public int GetPixel(int x, int y) => m_aPixels[y * Width + x];
        public void SetPixel(int x, int y, int color) { m_aPixels[y * Width + x] = color; }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config("ARGB_8888");

            readonly string m_sName;
            Config(string sName) { m_sName = sName; }
            public override string ToString() => m_sName;
        }
    }
}
