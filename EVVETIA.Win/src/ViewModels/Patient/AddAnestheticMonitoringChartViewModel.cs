using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using AnestheticChartAdd = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.Add;
using AnestheticChartDetail = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.ChartDetail;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a anesthetic monitoring chart record, as the medical history
    /// opens it: the chart's header (its patient, shown with the patient's details, and its date and
    /// induction time, where the time grid starts), read and saved through EVVETIA.Win.BusinessLogic's
    /// AnestheticMonitoringChart controllers.
    /// </summary>
    public class AddAnestheticMonitoringChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Title of the chart's window; only one such window may be open.
        /// </summary>
        public const string WindowTitle = "Anesthetic Monitoring Chart";

        private readonly AnestheticChartAdd _controller = new AnestheticChartAdd("_AnestheticMonitoringChart");
        private PatientModel _patient;

        public AddAnestheticMonitoringChartViewModel(IGenericView view) : base(view)
        {
            Chart = new AnestheticMonitoringChart { Date = DateTime.Now };
            Patients = new List<PatientModel>();
            Hours = _controller.GetHours();
            Minutes = _controller.GetMinutes();
            SetTime();
        }

        /// <summary>
        /// The hours ("00" to "23") and five-minute steps ("00" to "55") of the induction time.
        /// </summary>
        public List<string> Hours { get; private set; }
        public List<string> Minutes { get; private set; }

        /// <summary>
        /// The induction time (the chart's time of day).
        /// </summary>
        public string Hour { get; set; }
        public string Minute { get; set; }

        /// <summary>
        /// The chart shown and saved.
        /// </summary>
        public AnestheticMonitoringChart Chart { get; private set; }

        /// <summary>
        /// The patients of the chart's client.
        /// </summary>
        public List<PatientModel> Patients { get; private set; }

        /// <summary>
        /// The chart's patient.
        /// </summary>
        public PatientModel Patient
        {
            get { return _patient; }
            set
            {
                _patient = value;
                OnPropertyChanged("Patient");
            }
        }

        /// <summary>
        /// Opens the chart (Guid.Empty: a new one) in its own window, as the medical history does,
        /// unless a chart window is open already.
        /// </summary>
        public static void OpenWindow(Guid chartID)
        {
            if (Application.Current.Windows.Cast<Window>().Any(w => w.Title == WindowTitle || w.Title == "Anesthetic Monitoring Chart Detail"))
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "An Anesthetic Monitoring Chart is already open.\n Please use the Chart that is currently open.", false).ShowDialog();
                return;
            }
            new Window { Title = WindowTitle, Content = new _AddAnesthesiaMonitoringChart(), Uid = chartID.ToString(), WindowState = WindowState.Maximized }.Show();
        }

        /// <summary>
        /// Reads the chart with that ID and its client's patients; a new chart (Guid.Empty) is for
        /// the patient last picked (QuickViewSearchDetail).
        /// </summary>
        public void Open(Guid chartID)
        {
            Guid patientID = Guid.Empty;
            if (chartID != Guid.Empty)
            {
                Chart = new AnestheticChartDetail().GetChartByID(chartID) ?? Chart;
                patientID = Chart.PatientID;
            }
            else
            {
                var picked = GetProperty("QuickViewSearchDetail") as MedicalHistoryClient;
                Guid id;
                Chart.ClientID = picked != null && Guid.TryParse(picked.ClientId, out id) ? id : Guid.Empty;
                patientID = picked != null && Guid.TryParse(picked.PatientId, out id) ? id : Guid.Empty;
            }
            SetTime();
            Patients = _controller.GetVetPatients(Chart.ClientID) ?? new List<PatientModel>();
            Patient = Patients.FirstOrDefault(p => p.ID == patientID);
        }

        /// <summary>
        /// The chart's time of day, its minutes down to the five-minute step.
        /// </summary>
        private void SetTime()
        {
            Hour = Chart.Date.ToString("HH");
            Minute = (Chart.Date.Minute / 5 * 5).ToString("00");
        }

        /// <summary>
        /// Saves the header for the chosen patient (EVVETIA.Win.BusinessLogic Add.Save); the chart keeps the ID the
        /// service gives a new one. False without a patient or when nothing was saved.
        /// </summary>
        public bool SaveChart()
        {
            if (Patient == null)
            {
                return false;
            }
            Chart.PatientID = Patient.ID;
            Chart.ClientID = Patient.ClientID;
            Chart.VetID = Patient.VetID;
            Chart.Date = Chart.Date.Date.AddHours(int.Parse(Hour)).AddMinutes(int.Parse(Minute));
            Chart = _controller.Save(Chart);
            return Chart.ID != Guid.Empty;
        }
    }
}
