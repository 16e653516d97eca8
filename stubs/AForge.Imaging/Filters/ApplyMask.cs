// Stand-in for AForge.Imaging.Filters.ApplyMask (AForge.NET): keeps the pixels of an image where the mask is not
// zero (any colour byte set) and sets the others to zero. The result is 32 bpp ARGB, so a pixel set to zero is
// transparent black and the kept pixels can be drawn over another image on their own.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Imaging.Filters
{
    public sealed class ApplyMask
    {
        private readonly Bitmap maskImage;

        public ApplyMask(Bitmap maskImage)
        {
            this.maskImage = maskImage;
        }

        public Bitmap Apply(Bitmap image)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            if (this.maskImage == null)
            {
                throw new InvalidOperationException("No mask image is set.");
            }

            if (image.Width != this.maskImage.Width || image.Height != this.maskImage.Height)
            {
                throw new ArgumentException("Mask must have the same size as the source image.");
            }

            PixelData mask = PixelData.Read(this.maskImage);
            using (Bitmap argb = Image.Clone(image, PixelFormat.Format32bppArgb))
            {
                PixelData source = PixelData.Read(argb);
                for (int y = 0; y < source.Height; y++)
                {
                    for (int x = 0; x < source.Width; x++)
                    {
                        if (mask.IsZero(x, y))
                        {
                            Array.Clear(source.Bytes, source.Offset(x, y), 4);
                        }
                    }
                }

                return source.ToBitmap(image);
            }
        }
    }
}
