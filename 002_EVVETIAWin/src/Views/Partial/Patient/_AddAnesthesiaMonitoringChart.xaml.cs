using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAnesthesiaMonitoringChart.xaml
    /// </summary>
    public partial class _AddAnesthesiaMonitoringChart : UserControl
    {
        public _AddAnesthesiaMonitoringChart()
        {
            // Must run first: it creates the nine text boxes, from txtTitle to txtSex; before it
            // returns, those fields are null.
            InitializeComponent();
        }
    }
}
