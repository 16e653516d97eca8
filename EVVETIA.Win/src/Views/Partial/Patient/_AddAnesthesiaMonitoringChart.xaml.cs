/*
 * Loads or starts an anaesthetic monitoring chart header and, after a successful save, replaces
 * the host window's content with the chart's detail time grid. When the control loads without a
 * view model already set, it creates one and opens it with the ID parsed from the window's Uid.
 * The save handler checks the network, then the patient, then the save result; a failure at any
 * step shows a notice dialog and leaves the window unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.Views.Partial.Chart;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAnesthesiaMonitoringChart.xaml: the header of the anaesthetic
    /// monitoring chart whose ID its window's Uid holds (empty: a new chart); once saved, the
    /// window shows the chart's time grid.
    /// </summary>
    public partial class _AddAnesthesiaMonitoringChart : UserControl
    {
        public _AddAnesthesiaMonitoringChart()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                // Keeps a view model the caller already supplied, and stops a repeated Loaded
                // event from reopening the chart.
                if (DataContext is AddAnestheticMonitoringChartViewModel)
                {
                    return;
                }
                var viewModel = new AddAnestheticMonitoringChartViewModel(null);
                Window window = Window.GetWindow(this);
                Guid chartID;
                // A missing window or a Uid that does not parse as a GUID falls back to
                // Guid.Empty.
                viewModel.Open(window != null && Guid.TryParse(window.Uid, out chartID) ? chartID : Guid.Empty);
                DataContext = viewModel;
            };
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // Assumes the Loaded handler has already assigned this view model type.
            var viewModel = (AddAnestheticMonitoringChartViewModel)DataContext;
            if (viewModel.Patient == null)
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "A Patient is required.", false).ShowDialog();
                return;
            }
            if (!viewModel.SaveChart())
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "Your request could not be processed. Please try again.", false).ShowDialog();
                return;
            }
            // The time grid shows the chart's patient by this name.
            Application.Current.Properties["PatientDisplayName"] = viewModel.Patient.PatientName;
            // Setting Content drops this control; the detail view is built from the ID and date
            // that SaveChart left on Chart.
            Window window = Window.GetWindow(this);
            window.Title = "Anesthetic Monitoring Chart Detail";
            window.Content = new _AddAnestheticMonitoringDetailChart(new AnestheticMonitoringDetailChartViewModel(viewModel.Chart.ID, viewModel.Chart.Date));
        }
    }
}
