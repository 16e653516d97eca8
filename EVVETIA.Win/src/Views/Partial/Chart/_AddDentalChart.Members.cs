using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// The members of the dental chart screen that its other pieces call.
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Hands the screen's Loaded event to its view model (LoadedCommand).
        /// </summary>
        private void DentalChart_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as AddDentalChartViewModel)?.LoadedCommand.Execute(null);
        }

        /// <summary>
        /// The screen shows what its view model loads; nothing is taken from the context.
        /// </summary>
        public void Display(object context)
        {
        }

        /// <summary>
        /// A tooth click was refused because a required score of the open jaw is empty: the loader
        /// goes, every empty score box of the open tab that can be filled is outlined red and the
        /// filled ones lose the outline, so the user sees what is missing.
        /// </summary>
        private void ShowAndHideBordercolor(object sender)
        {
            HideLoader();
            var tab = radTabControl.SelectedItem as DependencyObject;
            if (tab == null)
            {
                return;
            }
            foreach (var box in tab.ChildrenOfType<RadComboBox>().Where(c => c.Name.Contains("rcbTooth")))
            {
                if (!box.IsEnabled || box.Visibility != Visibility.Visible)
                {
                    continue;
                }
                box.BorderBrush = string.IsNullOrEmpty(box.Text) ? Brushes.Red : SystemColors.ControlDarkBrush;
            }
        }

        /// <summary>
        /// Lays the markings drawn on a quadrant (editedImage) over its base image and saves the
        /// result as finalImagePath, as the view model does for its own images.
        /// </summary>
        private void OverlayImage(string baseImage, string fileName, string editedImage, string finalImagePath)
        {
            (DataContext as AddDentalChartViewModel)?.OverlayEditedImage(baseImage, fileName, editedImage, finalImagePath);
        }

        /// <summary>
        /// Opens the quadrant image in Paint (PaintWindow) and waits until the user closes it; the
        /// edits are saved into the same file.
        /// </summary>
        private void LoadPaint(string imageFilePath)
        {
            var paint = new PaintWindow
            {
                ImageFilePath = imageFilePath,
                Owner = Application.Current.MainWindow
            };
            paint.ShowDialog();
        }
    }
}
