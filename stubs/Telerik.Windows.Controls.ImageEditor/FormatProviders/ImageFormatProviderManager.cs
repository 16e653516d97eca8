// Stand-in for Telerik UI for WPF: ImageFormatProviderManager, which finds the format provider for a file extension.

namespace Telerik.Windows.Media.Imaging.FormatProviders
{
    public static class ImageFormatProviderManager
    {
        /// <summary>The provider for the extension (".png"); null when no provider writes that format.</summary>
        public static IImageFormatProvider GetFormatProviderByExtension(string extension)
        {
            switch ((extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
            {
                case "png":
                    return new PngFormatProvider();
                default:
                    return null;
            }
        }
    }
}
