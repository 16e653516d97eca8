// Stand-in for AForge.Imaging.Filters.Difference (AForge.NET): each colour byte becomes the absolute difference
// between the source's and the overlay's.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public sealed class Difference : TwoSourceFilter
    {
        public Difference(Bitmap overlayImage)
            : base(overlayImage)
        {
        }

        protected override byte Combine(byte source, byte overlay)
        {
            return (byte)Math.Abs(source - overlay);
        }
    }
}
