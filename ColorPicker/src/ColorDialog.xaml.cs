/*
 * Shows the canvas-and-picker control in a modal window and reports the chosen color through
 * SelectedColor, which is read from the embedded picker. OK and Enter set DialogResult to true and
 * Cancel sets it to false, which closes the window and gives ShowDialog its return value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ColorPicker
{
    /// <summary>
    /// Interaction logic for ColorDialog.xaml
    /// </summary>
    public partial class ColorDialog : Window
    {
        public ColorDialog()
        {
            InitializeComponent();
        }

        public Color SelectedColor
        {
            get
            {
                // Reads the picker rather than the canvas, since the control's handlers keep the
                // two equal.
                return ColorCanvasAndPicker._colorPicker.SelectedColor;
            }
        }


        /// <summary>
        /// Enter confirms the dialog as OK does, so ShowDialog returns true.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.DialogResult = true;
            }
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


    }
}
