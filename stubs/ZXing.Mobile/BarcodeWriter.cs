// Stand-in for ZXing.Net.Mobile's Android BarcodeWriter: ZXing.Net encodes the barcode, and its matrix is drawn into an Android Bitmap.
using Android.Graphics;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing.Mobile
{
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter() { Renderer = new BitmapRenderer(); }
    }

    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        const int c_iBlack = unchecked((int)0xFF000000), c_iWhite = unchecked((int)0xFFFFFFFF);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, new EncodingOptions());

        // One pixel for each module of the matrix, which ZXing.Net has already sized to the options' width, height and margin.
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Bitmap oBitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    oBitmap.SetPixel(x, y, matrix[x, y] ? c_iBlack : c_iWhite);
            return oBitmap;
        }
    }
}
