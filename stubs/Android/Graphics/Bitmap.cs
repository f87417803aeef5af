// Stand-in for Android.Graphics.Bitmap: an image's pixels.
namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
    }
}
