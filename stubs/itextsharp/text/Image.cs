// Stand-in for iTextSharp.text.Image: a raster image (JPEG, PNG, BMP, GIF or TIFF as PDFsharp reads them)
// whose plain size is its pixel count in points, as in iText, and which can be scaled to fit a box.
using System;
using System.IO;
using PdfSharp.Drawing;

namespace iTextSharp.text
{
    public class Image : Rectangle, IElement
    {
        private Image(byte[] data, XImage image)
            : base(image.PixelWidth, image.PixelHeight)
        {
            Data = data;
            XImage = image;
            ScaledWidth = image.PixelWidth;
            ScaledHeight = image.PixelHeight;
        }

        internal byte[] Data { get; }

        internal XImage XImage { get; }

        public virtual float ScaledWidth { get; private set; }

        public virtual float ScaledHeight { get; private set; }

        /// <summary>Reads an image from the stream, which is left open.</summary>
        public static Image GetInstance(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] data = buffer.ToArray();
            return new Image(data, XImage.FromStream(new MemoryStream(data)));
        }

        /// <summary>Reads an image from a file.</summary>
        public static Image GetInstance(string filename)
        {
            byte[] data = File.ReadAllBytes(filename);
            return new Image(data, XImage.FromStream(new MemoryStream(data)));
        }

        /// <summary>Scales the image, keeping its proportions, to the largest size that fits the box.</summary>
        public virtual void ScaleToFit(float fitWidth, float fitHeight)
        {
            float percent = Math.Min(fitWidth / Width, fitHeight / Height);
            ScaledWidth = Width * percent;
            ScaledHeight = Height * percent;
        }

        public virtual void ScaleAbsolute(float newWidth, float newHeight)
        {
            ScaledWidth = newWidth;
            ScaledHeight = newHeight;
        }
    }
}
