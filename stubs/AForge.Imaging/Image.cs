// Stand-in for AForge.Imaging.Image (AForge.NET): loading a bitmap from a file without keeping the file locked, and
// copying a bitmap into another pixel format.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace AForge.Imaging
{
    public static class Image
    {
        /// <summary>Loads the image file into memory, so the file stays free to be moved or deleted.</summary>
        public static Bitmap FromFile(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);

            // GDI+ reads a bitmap's pixels from its stream on demand, so the stream lives as long as the bitmap.
            var stream = new MemoryStream(data);
            return (Bitmap)System.Drawing.Image.FromStream(stream);
        }

        /// <summary>A copy of the bitmap in the given (non-indexed) pixel format, at the same size and resolution.</summary>
        public static Bitmap Clone(Bitmap source, PixelFormat format)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if ((format & PixelFormat.Indexed) != 0)
            {
                throw new ArgumentException("Cloning into an indexed pixel format is not supported.", nameof(format));
            }

            var copy = new Bitmap(source.Width, source.Height, format);
            copy.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(copy))
            {
                graphics.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height));
            }

            return copy;
        }
    }
}
