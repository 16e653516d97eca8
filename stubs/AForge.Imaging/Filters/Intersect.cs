// Stand-in for AForge.Imaging.Filters.Intersect (AForge.NET): each colour byte becomes the smaller of the source's
// and the overlay's, so a pixel is only as light as it is in both images.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public sealed class Intersect : TwoSourceFilter
    {
        public Intersect(Bitmap overlayImage)
            : base(overlayImage)
        {
        }

        protected override byte Combine(byte source, byte overlay)
        {
            return Math.Min(source, overlay);
        }
    }
}
