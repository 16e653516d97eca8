using System;
using System.Windows;
using System.Windows.Threading;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Reports
{
    /// <summary>
    /// View model of the occlusal dental chart report. The report view makes it with a blank (unused) DentalChartModels and then sets View;
    /// once the view is loaded it is shown the record handed on through AppHelper.SetFormData (the
    /// view falls back to the record the medical history names when that is not a DentalChartModels).
    /// </summary>
    public class OcclusalDentalChartReportViewModel : GenericFormViewModel
    {
        public OcclusalDentalChartReportViewModel(DentalChartModels model)
        {
            // Queued behind the view's construction, so View is set by the time it runs.
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ViewLoaded));
        }

        private void ViewLoaded()
        {
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }
    }
}
