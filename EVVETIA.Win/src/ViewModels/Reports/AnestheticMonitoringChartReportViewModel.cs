using System;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Reports
{
    /// <summary>
    /// View model of the anaesthetic monitoring chart report: the chart it is opened on and the
    /// names its file is made from. The view loads the chart itself when it is loaded; with no
    /// chart given it takes the one the medical history names.
    /// </summary>
    public class AnestheticMonitoringChartReportViewModel : GenericFormViewModel
    {
        public AnestheticMonitoringChartReportViewModel(Guid chartId, string clientName, string patientName)
        {
            gChartId = chartId;
            gClientName = clientName;
            gPatientName = patientName;
        }

        public Guid gChartId { get; }

        public string gClientName { get; }

        public string gPatientName { get; }
    }
}
