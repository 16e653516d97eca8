// Stand-in for Telerik UI for WPF: ITool, an image editor tool with a settings panel that is applied to the image.
using System.Windows;

namespace Telerik.Windows.Media.Imaging.Tools
{
    public interface ITool
    {
        /// <summary>The tool's name, shown above its settings.</summary>
        string Name { get; }

        /// <summary>The settings panel for the given image (which may be null).</summary>
        UIElement GetSettingsUI(RadBitmap image);

        /// <summary>The image the settings make of the given one.</summary>
        RadBitmap Apply(RadBitmap image);
    }
}
