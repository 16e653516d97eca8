// Stand-in for Xceed.Wpf.Toolkit.ColorPicker: a drop-down of the named colours whose pick is the selected colour.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(nameof(SelectedColor), typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).OnSelectedColorChanged((Color)e.OldValue, (Color)e.NewValue)));
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        public ColorPicker()
        {
            DisplayMemberPath = nameof(ColorItem.Name);
            // The stub lists every named WPF colour by name and shows the pick by painting its own
            // background. It has none of the standard, recent or advanced colour-canvas sections
            // of Xceed's ColorPicker.
            ItemsSource = typeof(Colors).GetProperties().Select(p => new ColorItem((Color)p.GetValue(null), p.Name)).ToList();
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is ColorItem item && item.Color.HasValue)
            {
                SelectedColor = item.Color.Value;
            }
        }

        private void OnSelectedColorChanged(Color oldColor, Color newColor)
        {
            Background = new SolidColorBrush(newColor);
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color>(oldColor, newColor, SelectedColorChangedEvent));
        }
    }
}
