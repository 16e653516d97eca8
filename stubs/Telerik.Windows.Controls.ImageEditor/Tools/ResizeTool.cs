// Stand-in for Telerik UI for WPF: ResizeTool, which scales the image to a width and height set in its panel (keeping the proportions if asked).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Media.Imaging.Tools
{
    public class ResizeTool : ITool
    {
        private TextBox widthBox;
        private TextBox heightBox;
        private CheckBox keepRatio;

        public string Name => "Resize";

        public UIElement GetSettingsUI(RadBitmap image)
        {
            widthBox = new TextBox { Text = (image?.Width ?? 0).ToString(CultureInfo.CurrentCulture), Margin = new Thickness(0, 0, 0, 4) };
            heightBox = new TextBox { Text = (image?.Height ?? 0).ToString(CultureInfo.CurrentCulture), Margin = new Thickness(0, 0, 0, 4) };
            keepRatio = new CheckBox { Content = "Keep proportions", IsChecked = true };
            bool updating = false;
            widthBox.TextChanged += (s, e) => Follow(image, widthBox, heightBox, true, ref updating);
            heightBox.TextChanged += (s, e) => Follow(image, heightBox, widthBox, false, ref updating);
            var panel = new StackPanel { IsEnabled = image != null };
            panel.Children.Add(new TextBlock { Text = "Width" });
            panel.Children.Add(widthBox);
            panel.Children.Add(new TextBlock { Text = "Height" });
            panel.Children.Add(heightBox);
            panel.Children.Add(keepRatio);
            return panel;
        }

        public RadBitmap Apply(RadBitmap image)
        {
            if (image == null || widthBox == null) return image;
            if (!int.TryParse(widthBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int width) || width <= 0) return image;
            if (!int.TryParse(heightBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int height) || height <= 0) return image;
            if (width == image.Width && height == image.Height) return image;
            var scaled = new TransformedBitmap(image.Bitmap, new ScaleTransform((double)width / image.Width, (double)height / image.Height));
            scaled.Freeze();
            return new RadBitmap(scaled);
        }

        private void Follow(RadBitmap image, TextBox changed, TextBox other, bool changedIsWidth, ref bool updating)
        {
            if (updating || image == null || keepRatio?.IsChecked != true) return;
            if (!int.TryParse(changed.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value) || value <= 0) return;
            double ratio = changedIsWidth ? (double)image.Height / image.Width : (double)image.Width / image.Height;
            updating = true;
            other.Text = Math.Max(1, (int)Math.Round(value * ratio)).ToString(CultureInfo.CurrentCulture);
            updating = false;
        }
    }
}
