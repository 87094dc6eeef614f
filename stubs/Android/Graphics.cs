// Stand-in for Android.Graphics and Android.Graphics.Drawables: bitmaps hold their size and pixels,
// colours are ARGB ints, drawables keep their bounds, alpha, tint and filter. Canvas draws into a bitmap.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b) { }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;

        public override string ToString() => "#" + argb.ToString("X8");
    }

    public enum Format { Translucent = -3, Transparent = -2, Opaque = -1, Unknown = 0 }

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
        public bool IsRecycled { get; private set; }

        /// <summary>
        /// There is no bounds check, so an x past Width reads the next row. Android throws
        /// IllegalArgumentException for any coordinate outside the bitmap.
        /// </summary>
        public int GetPixel(int x, int y) => pixels[y * Width + x];
        public void SetPixel(int x, int y, int color) => pixels[y * Width + x] = color;

        /// <summary>
        /// Only sets the flag, so pixels stay readable and writable, whereas Android throws
        /// IllegalStateException on GetPixel or SetPixel of a recycled bitmap.
        /// </summary>
        public void Recycle() => IsRecycled = true;

        /// <summary>
        /// The config is ignored, and a zero size gives an empty bitmap, whereas Android throws
        /// IllegalArgumentException when width or height is not positive.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }
    }

    /// <summary>Decodes image files: the size is read from the PNG, JPEG, GIF or BMP header; the pixels stay blank.</summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var size = ImageSize(new ArraySegment<byte>(data, offset, length).ToArray());
            return size == null ? null : Bitmap.CreateBitmap(size.Value.w, size.Value.h, Bitmap.Config.Argb8888);
        }

        private static (int w, int h)? ImageSize(byte[] d)
        {
            int Be16(int i) => (d[i] << 8) | d[i + 1];
            int Be32(int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return (Be32(16), Be32(20));
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
                return (d[6] | (d[7] << 8), d[8] | (d[9] << 8));
            if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
                return (BitConverter.ToInt32(d, 18), Math.Abs(BitConverter.ToInt32(d, 22)));
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return (Be16(i + 7), Be16(i + 5));
                    i += 2 + Be16(i + 2);
                }
            }
            return null;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
    }

    public class BitmapShader : Shader
    {
        /// <summary>
        /// The tile modes are ignored: DrawOval clamps to the source's last row and column, which
        /// matches Clamp only.
        /// </summary>
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public Shader Shader { get; private set; }

        public Shader SetShader(Shader shader) { Shader = shader; return shader; }
    }

    /// <summary>Draws into a bitmap: an oval takes the paint's colour, or the shader bitmap's pixels.</summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }

        public void DrawOval(RectF oval, Paint paint)
        {
            float cx = (oval.Left + oval.Right) / 2, cy = (oval.Top + oval.Bottom) / 2;
            float rx = (oval.Right - oval.Left) / 2, ry = (oval.Bottom - oval.Top) / 2;
            if (rx <= 0 || ry <= 0) return;
            var source = (paint.Shader as BitmapShader)?.Bitmap;
            for (int y = Math.Max(0, (int)oval.Top); y < Math.Min(Bitmap.Height, (int)Math.Ceiling(oval.Bottom)); y++)
                for (int x = Math.Max(0, (int)oval.Left); x < Math.Min(Bitmap.Width, (int)Math.Ceiling(oval.Right)); x++)
                {
                    float dx = (x + 0.5f - cx) / rx, dy = (y + 0.5f - cy) / ry;
                    if (dx * dx + dy * dy > 1) continue;
                    // Overwrites the pixel with no alpha blending or anti-aliasing, unlike
                    // Android, which composites source-over.
                    Bitmap.SetPixel(x, y, source == null ? (int)paint.Color
                        : source.GetPixel(Math.Min(x, source.Width - 1), Math.Min(y, source.Height - 1)));
                }
        }
    }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear = 0, Src = 1, Dst = 2, SrcOver = 3, SrcIn = 5, SrcAtop = 9, Multiply = 13 }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        private int alpha = 255;
        private ICallback callback;

        public interface ICallback
        {
            void InvalidateDrawable(Drawable who);
        }

        public Rect Bounds { get; private set; } = new Rect();
        public int? Tint { get; private set; }

        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public abstract int Opacity { get; }

        public virtual int Alpha
        {
            get => alpha;
            set { alpha = value; SetAlpha(value); }
        }

        public abstract void Draw(Canvas canvas);
        public abstract void SetAlpha(int alpha);
        public abstract void SetColorFilter(ColorFilter colorFilter);

        /// <summary>
        /// Calls OnBoundsChange even when the bounds are unchanged, and never invalidates. Android
        /// does both only when the bounds differ.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect(left, top, right, bottom);
            OnBoundsChange(Bounds);
        }

        protected virtual void OnBoundsChange(Rect bounds) { Bounds = bounds; }

        public virtual void SetTint(int tint) => Tint = tint;

        public void SetCallback(ICallback cb) => callback = cb;

        public void InvalidateSelf() => callback?.InvalidateDrawable(this);
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public ColorFilter ColorFilter { get; private set; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
        public override int Opacity => (int)Format.Translucent;

        /// <summary>
        /// Copies pixels one to one from the canvas origin, ignoring Bounds, alpha and the colour
        /// filter, whereas Android scales the bitmap into the bounds.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            if (Bitmap == null) return;
            for (int y = 0; y < Math.Min(Bitmap.Height, canvas.Bitmap.Height); y++)
                for (int x = 0; x < Math.Min(Bitmap.Width, canvas.Bitmap.Width); x++)
                    canvas.Bitmap.SetPixel(x, y, Bitmap.GetPixel(x, y));
        }

        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }
        public ColorFilter ColorFilter { get; private set; }
        public override int Opacity => Color.A == 255 ? (int)Format.Opaque : (int)Format.Translucent;

        /// <summary>
        /// Fills the whole canvas rather than Bounds, whereas Android draws only the bounds
        /// rectangle.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            for (int y = 0; y < canvas.Bitmap.Height; y++)
                for (int x = 0; x < canvas.Bitmap.Width; x++)
                    canvas.Bitmap.SetPixel(x, y, Color);
        }

        /// <summary>
        /// Ignored, so Alpha changes neither the drawn colour nor Opacity, unlike Android's
        /// ColorDrawable, which modulates its colour's alpha.
        /// </summary>
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }

    /// <summary>A drawable resource of the app (its files are blank placeholders): known by its id.</summary>
    public class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int resourceId) { ResourceId = resourceId; }

        public int ResourceId { get; }
        public ColorFilter ColorFilter { get; private set; }
        public override int Opacity => (int)Format.Translucent;

        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }
}
