/*
 * Opens the image at ImageFilePath in mspaint.exe through the AppControl in a maximized window,
 * and disposes that control when the window unloads.
 */
using System.Windows;
using WpfAppControl;

namespace EVVETIA.Win.Views.Partial.Chart
{
    public partial class PaintWindow : Window
    {
        private string imageFilePath = string.Empty;
        public string ImageFilePath { get => imageFilePath; set { imageFilePath = value; } }
        public PaintWindow()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(OnVisibleChanged);
            Unloaded += (s, e) => { AppControl.Dispose(); };
            this.WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Runs on Loaded, so ImageFilePath has to be set before the window is shown for this
        /// handler to pass it on.
        /// </summary>
        private void OnVisibleChanged(object sender, RoutedEventArgs e)
        {
            AppControl.ApplicationExecutablePath = "mspaint.exe";
            AppControl.ImageFilePath = imageFilePath;
        }
    }
}
