/*
 * Code-behind for the dental summary chart list: binds a new DentalSummaryChartViewModel and sizes
 * the tile panel to 370 less than the stored home-page height or, without one, the primary
 * screen's working area.
 */
using EVVETIA.Win.ViewModels.Chart;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _ListDentalSummaryChart.xaml
    /// </summary>
    public partial class _ListDentalSummaryChart : BaseUserControl
    {
        public _ListDentalSummaryChart()
        {
            InitializeComponent();
            this.DataContext = new DentalSummaryChartViewModel(null);

            //For Home page grid alignment(132*2 panel)
            if (Application.Current.Properties["currentHeight"] != null)
            {
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                // A working area of 1040 gives the tile panel 670.
                var ss2 = System.Windows.Forms.Screen.PrimaryScreen;
                var ss = ss2.WorkingArea.Height - 370;
                this.wpTile.Height = ss;
            }
        }
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
