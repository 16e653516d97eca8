// Stand-in for Telerik UI for WPF: IImageFormatProvider, which writes an image in one file format.
using System.IO;

namespace Telerik.Windows.Media.Imaging.FormatProviders
{
    public interface IImageFormatProvider
    {
        void Export(RadBitmap image, Stream output);
    }
}
