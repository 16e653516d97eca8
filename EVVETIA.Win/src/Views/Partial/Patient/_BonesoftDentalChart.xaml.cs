/*
 * Code-behind for a user control that does nothing beyond loading its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _BonesoftDentalChart.xaml
    /// </summary>
    public partial class _BonesoftDentalChart : UserControl
    {
        public _BonesoftDentalChart()
        {
            InitializeComponent();
        }
    }
}
