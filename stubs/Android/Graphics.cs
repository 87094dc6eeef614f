// Stand-in for Android.Graphics: bitmaps hold their size and pixels; nothing is drawn.
namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        private readonly int[] pixels;

        protected Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new int[width * height];
        }

        public int Width { get; }
        public int Height { get; }

        public int GetPixel(int x, int y) => pixels[y * Width + x];
        public void SetPixel(int x, int y, int color) => pixels[y * Width + x] = color;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }
    }
}
