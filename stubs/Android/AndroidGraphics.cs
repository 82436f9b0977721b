// Stands in for Android.Graphics (Bitmap, BitmapFactory, Canvas, Matrix, Paint, Color, Rect, PointF) and
// Android.Graphics.Drawables of Mono.Android. Images are real: decoded, drawn and encoded with System.Drawing
// (Mono's, on libgdiplus).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Gdi = System.Drawing;
using Gdi2D = System.Drawing.Drawing2D;
using GdiImaging = System.Drawing.Imaging;

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Gray => new Color(unchecked((int)0xFF808080));

        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));

        public int ToArgb()
        {
            return _argb;
        }

        internal Gdi.Color ToGdi()
        {
            return Gdi.Color.FromArgb(_argb);
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width()
        {
            return Right - Left;
        }

        public int Height()
        {
            return Bottom - Top;
        }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        /// <summary>Text size in pixels.</summary>
        public float TextSize { get; set; } = 12f;

        public Style PaintStyle { get; private set; }

        public void SetStyle(Style style)
        {
            PaintStyle = style;
        }

        /// <summary>Measures text[start..end] in the system's sans-serif font at TextSize pixels; the top is above the baseline (negative).</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            var part = text.Substring(start, end - start);
            using (var font = new Gdi.Font(Gdi.FontFamily.GenericSansSerif, TextSize, Gdi.GraphicsUnit.Pixel))
            using (var image = new Gdi.Bitmap(1, 1))
            using (var graphics = Gdi.Graphics.FromImage(image))
            {
                var size = part.Length == 0 ? Gdi.SizeF.Empty : graphics.MeasureString(part, font, Gdi.PointF.Empty, Gdi.StringFormat.GenericTypographic);
                var ascent = font.Size * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
                bounds.Left = 0;
                bounds.Right = (int)Math.Ceiling(size.Width);
                bounds.Top = -(int)Math.Ceiling(Math.Min(ascent, size.Height));
                bounds.Bottom = bounds.Top + (int)Math.Ceiling(size.Height);
            }
        }

        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke
        }
    }

    /// <summary>A transformation for bitmaps.</summary>
    public class Matrix : Java.Lang.Object
    {
        internal Gdi2D.Matrix Transform { get; } = new Gdi2D.Matrix();

        /// <summary>Rotates clockwise by the given degrees after the present transformation.</summary>
        public bool PostRotate(float degrees)
        {
            Transform.Rotate(degrees, Gdi2D.MatrixOrder.Append);
            return true;
        }
    }

    /// <summary>A bitmap image in memory.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(Gdi.Bitmap image)
        {
            Image = image;
        }

        internal Gdi.Bitmap Image { get; private set; }

        public int Width => Image.Width;

        public int Height => Image.Height;

        public bool IsRecycled => Image == null;

        /// <summary>
        /// The config is ignored and every bitmap is 32-bit ARGB, where Android keeps an Alpha8 or
        /// Rgb565 bitmap in that format.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(new Gdi.Bitmap(width, height, GdiImaging.PixelFormat.Format32bppArgb));
        }

        /// <summary>Builds a bitmap from ARGB pixels, row by row.</summary>
        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            var image = new Gdi.Bitmap(width, height, GdiImaging.PixelFormat.Format32bppArgb);
            var data = image.LockBits(new Gdi.Rectangle(0, 0, width, height), GdiImaging.ImageLockMode.WriteOnly, GdiImaging.PixelFormat.Format32bppArgb);
            for (var row = 0; row < height; row++)
            {
                Marshal.Copy(colors, row * width, data.Scan0 + row * data.Stride, width);
            }

            image.UnlockBits(data);
            return new Bitmap(image);
        }

        /// <summary>Takes the given area of the source and transforms it by the matrix; the result just holds the transformed area.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // This always builds a new bitmap, where Android may hand back an immutable source
            // itself when the whole image is taken with no transformation.
            var corners = new[] { new Gdi.PointF(0, 0), new Gdi.PointF(width, 0), new Gdi.PointF(0, height), new Gdi.PointF(width, height) };
            m.Transform.TransformPoints(corners);
            var left = corners.Min(p => p.X);
            var top = corners.Min(p => p.Y);
            var image = new Gdi.Bitmap((int)Math.Round(corners.Max(p => p.X) - left), (int)Math.Round(corners.Max(p => p.Y) - top), GdiImaging.PixelFormat.Format32bppArgb);
            using (var graphics = Gdi.Graphics.FromImage(image))
            using (var transform = m.Transform.Clone())
            {
                transform.Translate(-left, -top, Gdi2D.MatrixOrder.Append);
                graphics.Transform = transform;
                graphics.InterpolationMode = filter ? Gdi2D.InterpolationMode.HighQualityBilinear : Gdi2D.InterpolationMode.NearestNeighbor;
                graphics.DrawImage(source.Image, new Gdi.Rectangle(0, 0, width, height), new Gdi.Rectangle(x, y, width, height), Gdi.GraphicsUnit.Pixel);
            }

            return new Bitmap(image);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var image = new Gdi.Bitmap(dstWidth, dstHeight, GdiImaging.PixelFormat.Format32bppArgb);
            using (var graphics = Gdi.Graphics.FromImage(image))
            {
                graphics.InterpolationMode = filter ? Gdi2D.InterpolationMode.HighQualityBilinear : Gdi2D.InterpolationMode.NearestNeighbor;
                graphics.DrawImage(src.Image, new Gdi.Rectangle(0, 0, dstWidth, dstHeight), new Gdi.Rectangle(0, 0, src.Width, src.Height), Gdi.GraphicsUnit.Pixel);
            }

            return new Bitmap(image);
        }

        /// <summary>Writes the image to the stream as JPEG (at the given quality, 0-100) or PNG.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Webp takes the JPEG path below, so it is written as JPEG, unlike Android, which
            // encodes WebP.
            if (format == CompressFormat.Png)
            {
                Image.Save(stream, GdiImaging.ImageFormat.Png);
                return true;
            }

            var codec = GdiImaging.ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == GdiImaging.ImageFormat.Jpeg.Guid);
            using (var parameters = new GdiImaging.EncoderParameters(1))
            {
                // Quality is clamped to 0-100 here, where Android throws an
                // IllegalArgumentException outside that range.
                parameters.Param[0] = new GdiImaging.EncoderParameter(GdiImaging.Encoder.Quality, (long)Math.Max(0, Math.Min(100, quality)));
                Image.Save(stream, codec, parameters);
            }

            return true;
        }

        /// <summary>Frees the pixels; the bitmap can't be used afterwards.</summary>
        public void Recycle()
        {
            Image?.Dispose();
            Image = null;
        }

        protected override void Dispose(bool disposing)
        {
            Recycle();
            base.Dispose(disposing);
        }

        public enum Config
        {
            Alpha8,
            Rgb565,
            Argb8888
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        /// <summary>Decodes a JPEG, PNG, GIF or BMP image; null when the bytes are not an image.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            // Options are ignored. An offset or length outside the array also gives null here,
            // since MemoryStream throws an ArgumentException, where Android throws an
            // ArrayIndexOutOfBoundsException.
            try
            {
                using (var stream = new MemoryStream(data, offset, length))
                using (var decoded = Gdi.Image.FromStream(stream))
                {
                    return new Bitmap(new Gdi.Bitmap(decoded));
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public class Options : Java.Lang.Object
        {
            /// <summary>Deprecated on Android and ignored there since Lollipop; ignored here.</summary>
            public bool InPurgeable { get; set; }
        }
    }

    /// <summary>Draws onto a bitmap.</summary>
    public class Canvas : Java.Lang.Object
    {
        private readonly Gdi.Graphics _graphics;

        public Canvas(Bitmap bitmap)
        {
            _graphics = Gdi.Graphics.FromImage(bitmap.Image);
        }

        public void DrawColor(Color color)
        {
            _graphics.Clear(color.ToGdi());
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            // The paint is ignored, so its alpha and filtering have no effect as they would on
            // Android.
            _graphics.DrawImage(bitmap.Image, new Gdi.RectangleF(left, top, bitmap.Width, bitmap.Height));
            _graphics.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            _graphics.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ShapeDrawable : Drawable
    {
        public Paint Paint { get; } = new Paint();
    }
}
