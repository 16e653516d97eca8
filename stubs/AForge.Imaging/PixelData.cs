// Part of the stand-in for AForge.Imaging (AForge.NET): a bitmap's pixels as bytes, in the layouts the filters work
// on - 8 bpp grayscale (indexed with a gray palette), 24 bpp RGB, 32 bpp RGB and 32 bpp ARGB - and back.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    internal sealed class PixelData
    {
        private PixelData(int width, int height, PixelFormat format, int bytesPerPixel, int stride, byte[] bytes)
        {
            this.Width = width;
            this.Height = height;
            this.Format = format;
            this.BytesPerPixel = bytesPerPixel;
            this.Stride = stride;
            this.Bytes = bytes;
        }

        public int Width { get; }

        public int Height { get; }

        public PixelFormat Format { get; }

        /// <summary>1 for grayscale, 3 for RGB, 4 for RGB with a fourth (alpha or unused) byte.</summary>
        public int BytesPerPixel { get; }

        /// <summary>How many of each pixel's bytes hold colour (the alpha byte of ARGB is not filtered).</summary>
        public int ColorBytes => Math.Min(this.BytesPerPixel, 3);

        public int Stride { get; }

        public byte[] Bytes { get; }

        public static bool IsSupported(PixelFormat format)
        {
            return format == PixelFormat.Format8bppIndexed
                || format == PixelFormat.Format24bppRgb
                || format == PixelFormat.Format32bppRgb
                || format == PixelFormat.Format32bppArgb;
        }

        public static PixelData Read(Bitmap bitmap)
        {
            if (!IsSupported(bitmap.PixelFormat))
            {
                throw new ArgumentException($"The pixel format {bitmap.PixelFormat} is not supported by the filter.");
            }

            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return new PixelData(bitmap.Width, bitmap.Height, bitmap.PixelFormat, System.Drawing.Image.GetPixelFormatSize(bitmap.PixelFormat) / 8, data.Stride, bytes);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>An all-zero buffer of the given size and format.</summary>
        public static PixelData Blank(int width, int height, PixelFormat format)
        {
            int bytesPerPixel = System.Drawing.Image.GetPixelFormatSize(format) / 8;
            int stride = ((width * bytesPerPixel) + 3) & ~3;
            return new PixelData(width, height, format, bytesPerPixel, stride, new byte[stride * height]);
        }

        public int Offset(int x, int y)
        {
            return (y * this.Stride) + (x * this.BytesPerPixel);
        }

        /// <summary>True when every colour byte of the pixel is zero.</summary>
        public bool IsZero(int x, int y)
        {
            int offset = this.Offset(x, y);
            for (int c = 0; c < this.ColorBytes; c++)
            {
                if (this.Bytes[offset + c] != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>A new bitmap of this buffer's format and size holding its pixels, at the template's resolution.</summary>
        public Bitmap ToBitmap(Bitmap resolutionTemplate)
        {
            var bitmap = new Bitmap(this.Width, this.Height, this.Format);
            bitmap.SetResolution(resolutionTemplate.HorizontalResolution, resolutionTemplate.VerticalResolution);
            if (this.Format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = bitmap.Palette;
                for (int i = 0; i < 256; i++)
                {
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                }

                bitmap.Palette = palette;
            }

            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, this.Width, this.Height), ImageLockMode.WriteOnly, this.Format);
            try
            {
                for (int y = 0; y < this.Height; y++)
                {
                    Marshal.Copy(this.Bytes, y * this.Stride, data.Scan0 + (y * data.Stride), Math.Min(this.Stride, data.Stride));
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return bitmap;
        }
    }
}
