// Stand-in for Telerik UI for WPF: RadImageEditorUI, an image editor with its tool sections down the left side.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.ImageEditorCommands.RoutedCommands;
using Telerik.Windows.Media.Imaging.Tools;

namespace Telerik.Windows.Controls
{
    public class RadImageEditorUI : ContentControl
    {
        private readonly ItemsControl sections = new ItemsControl { Width = 140, Margin = new Thickness(4) };

        public RadImageEditorUI()
        {
            ImageEditor = new RadImageEditor();
            sections.ItemsSource = ImageToolsSections;
            var layout = new DockPanel();
            DockPanel.SetDock(sections, Dock.Left);
            layout.Children.Add(sections);
            layout.Children.Add(ImageEditor);
            Content = layout;
            CommandBindings.Add(new CommandBinding(ImageEditorRoutedCommands.ExecuteTool,
                (s, e) => ImageEditor.ExecuteTool(e.Parameter as ITool),
                (s, e) => e.CanExecute = e.Parameter is ITool));
        }

        /// <summary>The editor that shows and changes the image.</summary>
        public RadImageEditor ImageEditor { get; }

        /// <summary>The tool sections shown beside the image.</summary>
        public ObservableCollection<ImageToolsSection> ImageToolsSections { get; } = new ObservableCollection<ImageToolsSection>();

        /// <summary>The image being edited.</summary>
        public RadBitmap Image
        {
            get => ImageEditor.Image;
            set => ImageEditor.Image = value;
        }
    }
}
