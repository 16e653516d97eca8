// Stand-in for Telerik UI for WPF: PngFormatProvider, which writes an image as PNG.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Media.Imaging.FormatProviders
{
    public class PngFormatProvider : IImageFormatProvider
    {
        public void Export(RadBitmap image, Stream output)
        {
            if (image == null) throw new ArgumentNullException(nameof(image));
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image.Bitmap));
            encoder.Save(output);
        }
    }
}
