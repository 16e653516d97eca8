// Stand-in for Telerik UI for WPF: RadBitmap, the image an image editor works on.
using System;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Media.Imaging
{
    public class RadBitmap
    {
        public RadBitmap(BitmapSource bitmap)
        {
            Bitmap = bitmap ?? throw new ArgumentNullException(nameof(bitmap));
        }

        /// <summary>The picture itself.</summary>
        public BitmapSource Bitmap { get; }

        public int Width => Bitmap.PixelWidth;

        public int Height => Bitmap.PixelHeight;
    }
}
