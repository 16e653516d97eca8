/*
 * Code-behind for a tile panel bound to a BoneandSoftTissueSummaryChartViewModel that is built
 * with a null argument. It sizes the tile area to the available height minus 370.
 */
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Chart;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _ListBoneandSoftTissueSummaryChart.xaml
    /// </summary>
    public partial class _ListBoneandSoftTissueSummaryChart : BaseUserControl
    {
        
        public _ListBoneandSoftTissueSummaryChart()
        {
            this.InitializeComponent();
            this.DataContext = new BoneandSoftTissueSummaryChartViewModel(null);

            // A stored "currentHeight" takes precedence. Without it, the primary screen's working
            // area is used; for example, 1040 gives a tile height of 670.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"])-370;
            }
            else 
            {
                double height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height-370;
                wpTile.Height = height;
            }
        }
        
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
