// Stand-in for Telerik UI for WPF: ImageToolItem, a button of an image editor's tool section that sends its command with its tool.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class ImageToolItem : Button
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ImageToolItem),
            new PropertyMetadata(null, (d, e) => ((ImageToolItem)d).Content = e.NewValue));

        public static readonly DependencyProperty ImageKeyProperty = DependencyProperty.Register(nameof(ImageKey), typeof(string), typeof(ImageToolItem));

        public ImageToolItem()
        {
            Margin = new Thickness(0, 2, 0, 2);
            HorizontalContentAlignment = HorizontalAlignment.Left;
        }

        /// <summary>The button's caption.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>The name of the tool's icon (the stand-in shows the caption only).</summary>
        public string ImageKey
        {
            get => (string)GetValue(ImageKeyProperty);
            set => SetValue(ImageKeyProperty, value);
        }
    }
}
