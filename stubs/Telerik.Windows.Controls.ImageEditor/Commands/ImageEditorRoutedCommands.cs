// Stand-in for Telerik UI for WPF: ImageEditorRoutedCommands, the commands an image editor's tool buttons send.
using System.Windows.Input;

namespace Telerik.Windows.Media.Imaging.ImageEditorCommands.RoutedCommands
{
    public static class ImageEditorRoutedCommands
    {
        /// <summary>Opens the tool given as the command parameter in the image editor.</summary>
        public static RoutedUICommand ExecuteTool { get; } = new RoutedUICommand("Execute tool", nameof(ExecuteTool), typeof(ImageEditorRoutedCommands));
    }
}
