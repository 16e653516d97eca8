// Part of the stand-in for AForge.Imaging.Filters (AForge.NET): the shared work of filters that combine a source
// image with an overlay image of the same size and pixel format, channel by channel.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public abstract class TwoSourceFilter
    {
        private readonly Bitmap overlayImage;

        protected TwoSourceFilter(Bitmap overlayImage)
        {
            this.overlayImage = overlayImage;
        }

        /// <summary>A new image, each colour byte of which combines the source's and the overlay's.</summary>
        public Bitmap Apply(Bitmap image)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            if (this.overlayImage == null)
            {
                throw new InvalidOperationException("No overlay image is set.");
            }

            if (image.Width != this.overlayImage.Width || image.Height != this.overlayImage.Height)
            {
                throw new ArgumentException("Overlay image size must be equal to source image size.");
            }

            if (image.PixelFormat != this.overlayImage.PixelFormat)
            {
                throw new ArgumentException("Overlay image must have the same pixel format as source image.");
            }

            PixelData source = PixelData.Read(image);
            PixelData overlay = PixelData.Read(this.overlayImage);
            PixelData result = PixelData.Blank(source.Width, source.Height, source.Format);
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    int offset = source.Offset(x, y);
                    int overlayOffset = overlay.Offset(x, y);
                    int resultOffset = result.Offset(x, y);
                    for (int c = 0; c < source.BytesPerPixel; c++)
                    {
                        result.Bytes[resultOffset + c] = c < source.ColorBytes
                            ? this.Combine(source.Bytes[offset + c], overlay.Bytes[overlayOffset + c])
                            : source.Bytes[offset + c];
                    }
                }
            }

            return result.ToBitmap(image);
        }

        protected abstract byte Combine(byte source, byte overlay);
    }
}
