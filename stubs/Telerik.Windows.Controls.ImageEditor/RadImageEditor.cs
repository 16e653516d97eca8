// Stand-in for Telerik UI for WPF: RadImageEditor, which shows an image and the settings panel of the tool being used on it.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.Tools;

namespace Telerik.Windows.Controls
{
    public class RadImageEditor : ContentControl
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(nameof(Image), typeof(RadBitmap), typeof(RadImageEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadImageEditor)d).ShowImage()));

        /// <summary>
        /// This stub always draws the picture at its own pixel size, with no zoom, unlike Telerik's
        /// RadImageEditor, which can scale its view of the image.
        /// </summary>
        private readonly Image picture = new Image { Stretch = System.Windows.Media.Stretch.None };
        private readonly Border toolPanel = new Border { Width = 180, Padding = new Thickness(6), Visibility = Visibility.Collapsed, BorderThickness = new Thickness(1, 0, 0, 0), BorderBrush = System.Windows.SystemColors.ActiveBorderBrush };
        private ITool activeTool;

        public RadImageEditor()
        {
            var layout = new DockPanel();
            DockPanel.SetDock(toolPanel, Dock.Right);
            layout.Children.Add(toolPanel);
            layout.Children.Add(new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = picture });
            Content = layout;
        }

        /// <summary>The image being edited.</summary>
        public RadBitmap Image
        {
            get => (RadBitmap)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        /// <summary>Opens the tool's settings beside the image; Apply replaces the image with the tool's result, Cancel closes the tool.</summary>
        public void ExecuteTool(ITool tool)
        {
            activeTool = tool;
            if (tool == null)
            {
                toolPanel.Visibility = Visibility.Collapsed;
                toolPanel.Child = null;
                return;
            }
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = tool.Name, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) });
            panel.Children.Add(tool.GetSettingsUI(Image));
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
            var apply = new Button { Content = "Apply", Margin = new Thickness(0, 0, 6, 0), Padding = new Thickness(8, 2, 8, 2) };
            var cancel = new Button { Content = "Cancel", Padding = new Thickness(8, 2, 8, 2) };
            apply.Click += (s, e) =>
            {
                if (!ReferenceEquals(activeTool, tool)) return;
                // Applying a tool here only replaces Image; this stub keeps no history of changes,
                // unlike Telerik's RadImageEditor, whose edits can be undone and redone.
                Image = tool.Apply(Image);
                ExecuteTool(tool);
            };
            cancel.Click += (s, e) => ExecuteTool(null);
            buttons.Children.Add(apply);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            toolPanel.Child = panel;
            toolPanel.Visibility = Visibility.Visible;
        }

        private void ShowImage()
        {
            picture.Source = Image?.Bitmap;
            if (activeTool != null) ExecuteTool(activeTool);
        }
    }
}
