// Stand-in for Telerik UI for WPF: RadBusyIndicator, a content control that covers its content with a busy layer while IsBusy is true.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private static readonly ControlTemplate DefaultTemplate = BuildTemplate();

        public RadBusyIndicator()
        {
            Template = DefaultTemplate;
        }

        /// <summary>While true the content is covered by the busy layer and takes no input.</summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        private static ControlTemplate BuildTemplate()
        {
            var visibility = new BooleanToVisibilityConverter();
            var grid = new FrameworkElementFactory(typeof(Grid));

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(IsEnabledProperty, new Binding(nameof(IsBusy)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new NotConverter() });
            grid.AppendChild(content);

            var layer = new FrameworkElementFactory(typeof(Border));
            layer.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x88, 0xFF, 0xFF, 0xFF)));
            layer.SetBinding(VisibilityProperty, new Binding(nameof(IsBusy)) { RelativeSource = RelativeSource.TemplatedParent, Converter = visibility });
            var message = new FrameworkElementFactory(typeof(TextBlock));
            message.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            message.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            // The busy text is fixed in the stub, and the layer appears as soon as IsBusy turns
            // true. Telerik's indicator instead shows changeable BusyContent with a progress
            // animation, after a DisplayAfter delay.
            message.SetValue(TextBlock.TextProperty, "Loading...");
            layer.AppendChild(message);
            grid.AppendChild(layer);

            return new ControlTemplate(typeof(RadBusyIndicator)) { VisualTree = grid };
        }

        private sealed class NotConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);
        }
    }
}
