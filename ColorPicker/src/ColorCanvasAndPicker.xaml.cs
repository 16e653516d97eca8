/*
 * Keeps a color canvas and a color picker showing the same color. Each control's
 * SelectedColorChanged handler copies its new selected color onto the other control, so a change
 * made in either one shows in both. A helper also builds an observable list of seven named colors,
 * each paired with its display name.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;



namespace ColorPicker
{
    /// <summary>
    /// Interaction logic for ColorCanvasAndPicker.xaml
    /// </summary>
    public partial class ColorCanvasAndPicker : UserControl
    {
        public ColorCanvasAndPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Canvas changes flow to the picker here; the picker handler below carries changes the
        /// other way.
        /// </summary>
        void _colorCanvas_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            _colorPicker.SelectedColor = _colorCanvas.SelectedColor;
        }

        void _colorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            _colorCanvas.SelectedColor = _colorPicker.SelectedColor;
        }

        private void PopulateColorList()
        {
            ObservableCollection<ColorItem> coll = new ObservableCollection<ColorItem>();

            coll.Add(new ColorItem(Colors.Beige, "Beige"));
            coll.Add(new ColorItem(Colors.Black, "Black"));
            coll.Add(new ColorItem(Colors.Blue, "Blue"));
            coll.Add(new ColorItem(Colors.Pink, "Pink"));
            coll.Add(new ColorItem(Colors.Red, "Red"));
            coll.Add(new ColorItem(Colors.White, "White"));
            coll.Add(new ColorItem(Colors.Yellow, "Yellow"));
        }

    }
}
