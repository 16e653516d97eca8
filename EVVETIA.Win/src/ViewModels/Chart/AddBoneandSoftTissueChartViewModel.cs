using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Patient;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the screen that edits a bone and soft tissue chart (or its summary), as the
    /// medical history opens it with the chart's record ID: the chart, the bone and soft tissue
    /// diagnoses and procedures to tick, its note, and Save.
    /// </summary>
    public class AddBoneandSoftTissueChartViewModel : GenericFormViewModel
    {
        private DelegateCommand _saveCommand;

        public AddBoneandSoftTissueChartViewModel(string recordID)
        {
            Guid id;
            RecordID = Guid.TryParse(recordID, out id) ? id : Guid.Empty;
            Findings = ReadFindings();
            Chart = RecordID != Guid.Empty ? Read(RecordID) : NewChart();
            Chart.FormattedDate = Chart.Date.ToString(string.IsNullOrEmpty(currentUser.DateFormat) ? "MM-dd-yyyy" : currentUser.DateFormat);
        }

        /// <summary>
        /// The chart opened; Guid.Empty for a new chart or an ID that is not a GUID.
        /// </summary>
        public Guid RecordID { get; private set; }

        /// <summary>
        /// The chart shown and saved.
        /// </summary>
        public BoneSoftTissueChart Chart { get; private set; }

        /// <summary>
        /// The bone and soft tissue diagnoses and procedures; the chart's own are ticked.
        /// </summary>
        public List<DiagnosisProcedureModel> Findings { get; private set; }

        public DelegateCommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(Save)); }
        }

        /// <summary>
        /// Opens the chart (Guid.Empty: a new one) in the content area.
        /// </summary>
        public static void Open(Guid chartID)
        {
            AppHelper.SetPageHeader("Bone And Soft Tissue Chart");
            AppHelper.LoadView(new AddBoneandSoftTissueChartViewModel(chartID.ToString()));
        }

        private List<DiagnosisProcedureModel> ReadFindings()
        {
            dynamic parameter = new ExpandoObject();
            parameter.chartTypeId = (int)ChartType.BoneSoftTissueChart;
            return APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Chart.GET_BONESOFT_DIAGNOSISPROCEDURE, SourceIdenfifier.App, parameter) ?? new List<DiagnosisProcedureModel>();
        }

        /// <summary>
        /// The stored chart, its diagnoses and procedures ticked.
        /// </summary>
        private BoneSoftTissueChart Read(Guid chartID)
        {
            dynamic parameter = new ExpandoObject();
            parameter.id = chartID;
            BoneSoftTissueChartProxy proxy = APIHelper<BoneSoftTissueChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_BONESOFTTISSUE_CHART_BYID, SourceIdenfifier.App, parameter);
            if (proxy == null || proxy.BoneSoftTissue == null || proxy.BoneSoftTissue.Count == 0)
            {
                return NewChart();
            }
            var codes = (proxy.Diagnosis ?? new List<BoneSoftTissueChartRecordProxy>())
                .Concat(proxy.Procedure ?? new List<BoneSoftTissueChartRecordProxy>()).Select(r => r.Code).ToList();
            Findings.ForEach(f => f.IsChecked = codes.Contains(f.Abbreviation));
            return proxy.BoneSoftTissue[0];
        }

        /// <summary>
        /// A new chart for the open dental chart's patient (application property "adddetails"),
        /// else for the patient last picked (QuickViewSearchDetail), dated today.
        /// </summary>
        private BoneSoftTissueChart NewChart()
        {
            var chart = new BoneSoftTissueChart { Date = DateTime.Now.Date, VetID = currentUser.CurrentUser.RefVatId };
            var details = Convert.ToBoolean(GetProperty("IsOpenDentalChart")) ? GetProperty("adddetails") as AddDentalChartViewModel.BoneAndSoftTissueChartAddDetails : null;
            var picked = GetProperty("QuickViewSearchDetail") as MedicalHistoryClient;
            Guid id;
            if (details != null)
            {
                chart.ClientID = Guid.TryParse(details.ClientId, out id) ? id : Guid.Empty;
                chart.PatientID = Guid.TryParse(details.PatientId, out id) ? id : Guid.Empty;
                chart.ClientName = details.ClientName;
                chart.PatientName = details.PatientName;
                chart.DentitionID = details.DentitionID;
                chart.Date = details.Date;
            }
            else if (picked != null)
            {
                chart.ClientID = Guid.TryParse(picked.ClientId, out id) ? id : Guid.Empty;
                chart.PatientID = Guid.TryParse(picked.PatientId, out id) ? id : Guid.Empty;
                chart.ClientName = picked.ClientName;
                chart.PatientName = picked.PatientName;
            }
            return chart;
        }

        /// <summary>
        /// Sends the chart with its ticked diagnoses and procedures (SAVE_BONESOFTTISSUE_CHART);
        /// the chart keeps the ID the service gives a new one. False when there is no patient or
        /// the service refuses.
        /// </summary>
        public bool SaveChart()
        {
            if (Chart.PatientID == Guid.Empty)
            {
                return false;
            }
            Func<DiagnosisProcedureType, List<BoneSoftTissueChartRecordProxy>> ticked = type => Findings
                .Where(f => f.IsChecked && f.Type == type)
                .Select(f => new BoneSoftTissueChartRecordProxy { Code = f.Abbreviation, Description = f.DescriptionMedical }).ToList();
            var proxy = new BoneSoftTissueChartProxy
            {
                BoneSoftTissue = new List<BoneSoftTissueChart> { Chart },
                Diagnosis = ticked(DiagnosisProcedureType.Diagnosis),
                Procedure = ticked(DiagnosisProcedureType.Procedure),
            };
            ResponseProxy response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_BONESOFTTISSUE_CHART, proxy, SourceIdenfifier.App);
            Guid id;
            if (response == null || !response.Status || response.Data == null || !Guid.TryParse(response.Data.ToString(), out id))
            {
                return false;
            }
            Chart.ID = RecordID = id;
            return true;
        }

        private void Save()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (Chart.PatientID == Guid.Empty)
            {
                AlertConfirm("A Patient is required.");
                return;
            }
            ShowChildFormLoader();
            bool isNew = Chart.ID == Guid.Empty;
            bool saved = SaveChart();
            if (saved)
            {
                ExportChart.PdfExportBoneSoftTissueChart(Chart.ID, Chart.Note, isNew ? ActionType.Added : ActionType.Changed);
            }
            HideChildFormLoader();
            AlertConfirm(saved ? "The Bone And Soft Tissue Chart has been saved." : "Your request could not be processed. Please try again.");
        }
    }
}
