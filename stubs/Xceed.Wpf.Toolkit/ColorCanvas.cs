// Stand-in for Xceed.Wpf.Toolkit.ColorCanvas: the selected colour and its R, G, B and A channels kept in step, shown as a swatch.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Xceed.Wpf.Toolkit
{
    public class ColorCanvas : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(nameof(SelectedColor), typeof(Color), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorCanvas)d).OnSelectedColorChanged((Color)e.OldValue, (Color)e.NewValue)));
        public static readonly DependencyProperty RProperty = Channel(nameof(R));
        public static readonly DependencyProperty GProperty = Channel(nameof(G));
        public static readonly DependencyProperty BProperty = Channel(nameof(B));
        public static readonly DependencyProperty AProperty = Channel(nameof(A), 255);
        public static readonly DependencyProperty UsingAlphaChannelProperty = DependencyProperty.Register(nameof(UsingAlphaChannel), typeof(bool), typeof(ColorCanvas), new PropertyMetadata(true));
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorCanvas));

        /// <summary>
        /// The stub's whole face is this one swatch of the selected colour. Xceed's ColorCanvas
        /// lets the user pick a colour with a spectrum, a shading area and a hex text box, so here
        /// the colour changes only through SelectedColor or the R, G, B and A properties.
        /// </summary>
        private readonly Rectangle swatch = new Rectangle { MinWidth = 200, MinHeight = 150 };

        public ColorCanvas()
        {
            Content = swatch;
            swatch.Fill = new SolidColorBrush(SelectedColor);
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        public byte R { get => (byte)GetValue(RProperty); set => SetValue(RProperty, value); }

        public byte G { get => (byte)GetValue(GProperty); set => SetValue(GProperty, value); }

        public byte B { get => (byte)GetValue(BProperty); set => SetValue(BProperty, value); }

        public byte A { get => (byte)GetValue(AProperty); set => SetValue(AProperty, value); }

        public bool UsingAlphaChannel { get => (bool)GetValue(UsingAlphaChannelProperty); set => SetValue(UsingAlphaChannelProperty, value); }

        private static DependencyProperty Channel(string name, byte initial = 0)
        {
            return DependencyProperty.Register(name, typeof(byte), typeof(ColorCanvas),
                new FrameworkPropertyMetadata(initial, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorCanvas)d).OnChannelChanged()));
        }

        private void OnChannelChanged()
        {
            SelectedColor = Color.FromArgb(UsingAlphaChannel ? A : (byte)255, R, G, B);
        }

        private void OnSelectedColorChanged(Color oldColor, Color newColor)
        {
            R = newColor.R;
            G = newColor.G;
            B = newColor.B;
            A = newColor.A;
            swatch.Fill = new SolidColorBrush(newColor);
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color>(oldColor, newColor, SelectedColorChangedEvent));
        }
    }
}
