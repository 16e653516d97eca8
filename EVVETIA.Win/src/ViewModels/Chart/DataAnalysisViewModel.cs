using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the dental data analysis screen (_DataAnalysis). Search reads the findings
    /// (abbreviation on a tooth of a chart of a patient) that match the screen's filters (species,
    /// breed, age, record dates, sex) and sums them up per abbreviation: teeth, charts and patients,
    /// and charts and patients as a share of all those found. With a diagnosis and a procedure
    /// chosen, only the patients that have both (condition ticked: Intersect) or that have the
    /// diagnosis without the procedure (Difference) are counted; the result line gives the
    /// patients' median age (Median).
    /// </summary>
    public class DataAnalysisViewModel : GenericFormViewModel
    {
        private DelegateCommand _searchCommand;
        private DelegateCommand _clearCommand;
        private DelegateCommand _selectDiagnosisCommand;
        private DelegateCommand _selectProcedureCommand;
        private DelegateCommand<object> _saveSelectionCommand;
        private DelegateCommand _closePopupCommand;
        private DelegateCommand _cancelCommand;

        private List<DataAnalysisSummary> _summaryRows = new List<DataAnalysisSummary>();
        private List<DataAnalysisDetailModel> _records = new List<DataAnalysisDetailModel>();
        private List<string> _abbreviationChoices = new List<string>();
        private List<DiagnosisProcedureModel> _choices = new List<DiagnosisProcedureModel>();
        private string _diagnosis;
        private string _procedure;
        private bool _isBothRequired = true;
        private bool _isPopupOpen;
        private string _popupHeader;
        private string _resultText;
        private bool _selectingDiagnosis;

        public DataAnalysisViewModel()
        {
            Years = Enumerable.Range(0, 31).ToList();
            Months = Enumerable.Range(0, 12).ToList();
        }

        /// <summary>
        /// Opens the data analysis screen in the content area (the chart lists' Data Analysis button).
        /// </summary>
        internal static void Open()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            AppHelper.LoadView(new Views.Partial.Chart._DataAnalysis());
            AppHelper.SetPageHeader("Data Analysis");
        }

        #region Bound values

        /// <summary>
        /// Ages in whole years offered by the age range (0 to 30).
        /// </summary>
        public List<int> Years { get; private set; }

        /// <summary>
        /// Months offered by the age range (0 to 11).
        /// </summary>
        public List<int> Months { get; private set; }

        /// <summary>
        /// Abbreviation of the diagnosis to analyse; empty for any.
        /// </summary>
        public string Diagnosis
        {
            get { return _diagnosis; }
            set { _diagnosis = value; OnPropertyChanged("Diagnosis"); }
        }

        /// <summary>
        /// Abbreviation of the procedure to analyse; empty for any.
        /// </summary>
        public string Procedure
        {
            get { return _procedure; }
            set { _procedure = value; OnPropertyChanged("Procedure"); }
        }

        /// <summary>
        /// With a diagnosis and a procedure: true counts the patients that have both, false the
        /// patients that have the diagnosis but not the procedure.
        /// </summary>
        public bool IsBothRequired
        {
            get { return _isBothRequired; }
            set { _isBothRequired = value; OnPropertyChanged("IsBothRequired"); }
        }

        /// <summary>
        /// The summary, one row per abbreviation.
        /// </summary>
        public List<DataAnalysisSummary> SummaryRows
        {
            get { return _summaryRows; }
            private set { _summaryRows = value; OnPropertyChanged("SummaryRows"); }
        }

        /// <summary>
        /// The findings the summary counts, newest first.
        /// </summary>
        public List<DataAnalysisDetailModel> Records
        {
            get { return _records; }
            private set { _records = value; OnPropertyChanged("Records"); }
        }

        /// <summary>
        /// The abbreviations of the last search's findings, listed in the selection popup above the
        /// practice's diagnoses or procedures (Choices) that it offers.
        /// </summary>
        public List<string> AbbreviationChoices
        {
            get { return _abbreviationChoices; }
            private set { _abbreviationChoices = value; OnPropertyChanged("AbbreviationChoices"); }
        }

        /// <summary>
        /// The abbreviation chosen in the popup's list of AbbreviationChoices; Save takes it when no
        /// diagnosis or procedure of the grid is chosen.
        /// </summary>
        public string SelectedAbbreviation { get; set; }

        /// <summary>
        /// The practice's dental diagnoses (or procedures) the selection popup's grid offers.
        /// </summary>
        public List<DiagnosisProcedureModel> Choices
        {
            get { return _choices; }
            private set { _choices = value; OnPropertyChanged("Choices"); }
        }

        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set { _isPopupOpen = value; OnPropertyChanged("IsPopupOpen"); }
        }

        public string PopupHeader
        {
            get { return _popupHeader; }
            private set { _popupHeader = value; OnPropertyChanged("PopupHeader"); }
        }

        /// <summary>
        /// The result line: patients and charts found and the patients' median age.
        /// </summary>
        public string ResultText
        {
            get { return _resultText; }
            private set { _resultText = value; OnPropertyChanged("ResultText"); }
        }

        #endregion

        #region Commands

        public DelegateCommand SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand(Search)); }
        }

        public DelegateCommand ClearCommand
        {
            get { return _clearCommand ?? (_clearCommand = new DelegateCommand(Clear)); }
        }

        /// <summary>
        /// Opens the selection popup for the diagnosis.
        /// </summary>
        public DelegateCommand SelectDiagnosisCommand
        {
            get { return _selectDiagnosisCommand ?? (_selectDiagnosisCommand = new DelegateCommand(() => OpenSelection(true))); }
        }

        /// <summary>
        /// Opens the selection popup for the procedure.
        /// </summary>
        public DelegateCommand SelectProcedureCommand
        {
            get { return _selectProcedureCommand ?? (_selectProcedureCommand = new DelegateCommand(() => OpenSelection(false))); }
        }

        /// <summary>
        /// Takes the diagnosis or procedure given as parameter (else SelectedAbbreviation) as the
        /// one being chosen and closes the popup.
        /// </summary>
        public DelegateCommand<object> SaveSelectionCommand
        {
            get { return _saveSelectionCommand ?? (_saveSelectionCommand = new DelegateCommand<object>(SaveSelection, arg => true)); }
        }

        public DelegateCommand ClosePopupCommand
        {
            get { return _closePopupCommand ?? (_closePopupCommand = new DelegateCommand(() => IsPopupOpen = false)); }
        }

        /// <summary>
        /// Closes the screen: the home page is shown again.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() =>
                {
                    AppHelper.LoadView(new MainViewModel());
                    ((Views.Main)System.Windows.Application.Current.MainWindow).ShowHomePage();
                }));
            }
        }

        #endregion

        #region Statistics

        /// <summary>
        /// The middle value of the values: the mean of the two middle ones when their number is
        /// even, 0 when there are none.
        /// </summary>
        public static double Median(IEnumerable<double> values)
        {
            var sorted = (values ?? Enumerable.Empty<double>()).OrderBy(v => v).ToList();
            if (sorted.Count == 0)
            {
                return 0;
            }
            int middle = sorted.Count / 2;
            return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2.0;
        }

        /// <summary>
        /// The items of first that are also in second, each once, in first's order.
        /// </summary>
        public static List<T> Intersect<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            var other = new HashSet<T>(second ?? Enumerable.Empty<T>());
            return (first ?? Enumerable.Empty<T>()).Where(other.Contains).Distinct().ToList();
        }

        /// <summary>
        /// The items of first that are not in second, each once, in first's order.
        /// </summary>
        public static List<T> Difference<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            var other = new HashSet<T>(second ?? Enumerable.Empty<T>());
            return (first ?? Enumerable.Empty<T>()).Where(x => !other.Contains(x)).Distinct().ToList();
        }

        /// <summary>
        /// part as a percentage of total, rounded to two decimals; 0 when total is 0.
        /// </summary>
        public static double Percentage(int part, int total)
        {
            return total == 0 ? 0 : Math.Round(part * 100.0 / total, 2);
        }

        /// <summary>
        /// The findings to count. With neither a diagnosis nor a procedure: all of them. With one
        /// of them: the findings of that abbreviation. With both: the findings of either
        /// abbreviation of the patients that have both (bothRequired) or that have the diagnosis
        /// but not the procedure (then only the diagnosis findings). Abbreviations are compared
        /// without regard to case.
        /// </summary>
        public static List<DataAnalysisDetailModel> SelectRecords(IEnumerable<DataAnalysisDetailModel> records, string diagnosis, string procedure, bool bothRequired)
        {
            var all = (records ?? Enumerable.Empty<DataAnalysisDetailModel>()).Where(r => r != null).ToList();
            bool hasDiagnosis = !string.IsNullOrWhiteSpace(diagnosis);
            bool hasProcedure = !string.IsNullOrWhiteSpace(procedure);
            Func<DataAnalysisDetailModel, string, bool> isOf = (r, abbreviation) =>
                string.Equals((r.Abbreviation ?? string.Empty).Trim(), abbreviation.Trim(), StringComparison.OrdinalIgnoreCase);

            if (!hasDiagnosis && !hasProcedure)
            {
                return all;
            }
            if (hasDiagnosis != hasProcedure)
            {
                string only = hasDiagnosis ? diagnosis : procedure;
                return all.Where(r => isOf(r, only)).ToList();
            }

            var withDiagnosis = all.Where(r => isOf(r, diagnosis)).Select(r => r.PatientID);
            var withProcedure = all.Where(r => isOf(r, procedure)).Select(r => r.PatientID);
            if (bothRequired)
            {
                var patients = new HashSet<Guid>(Intersect(withDiagnosis, withProcedure));
                return all.Where(r => patients.Contains(r.PatientID) && (isOf(r, diagnosis) || isOf(r, procedure))).ToList();
            }
            var without = new HashSet<Guid>(Difference(withDiagnosis, withProcedure));
            return all.Where(r => without.Contains(r.PatientID) && isOf(r, diagnosis)).ToList();
        }

        /// <summary>
        /// One summary row per abbreviation (in alphabetical order): the teeth (tooth of a chart,
        /// counted once), charts and patients with it, and its charts and patients as a
        /// percentage of all the charts and patients of the findings.
        /// </summary>
        public static List<DataAnalysisSummary> Summarize(IEnumerable<DataAnalysisDetailModel> records)
        {
            var all = (records ?? Enumerable.Empty<DataAnalysisDetailModel>()).Where(r => r != null).ToList();
            int totalCharts = all.Select(r => r.ChartID).Distinct().Count();
            int totalPatients = all.Select(r => r.PatientID).Distinct().Count();

            return all
                .GroupBy(r => (r.Abbreviation ?? string.Empty).Trim(), StringComparer.OrdinalIgnoreCase)
                .OrderBy(g => g.Key, StringComparer.OrdinalIgnoreCase)
                .Select(g =>
                {
                    int charts = g.Select(r => r.ChartID).Distinct().Count();
                    int patients = g.Select(r => r.PatientID).Distinct().Count();
                    return new DataAnalysisSummary
                    {
                        Abbreviation = g.Key,
                        ToothCount = g.Select(r => new { r.ChartID, r.ToothNumber }).Distinct().Count(),
                        ChartCount = charts,
                        PerChart = Percentage(charts, totalCharts),
                        PatientCount = patients,
                        PerPatient = Percentage(patients, totalPatients),
                    };
                })
                .ToList();
        }

        /// <summary>
        /// The patients' median age in months, each patient counted once at the age of the latest
        /// finding; 0 when there are none.
        /// </summary>
        public static double MedianAgeInMonths(IEnumerable<DataAnalysisDetailModel> records)
        {
            return Median((records ?? Enumerable.Empty<DataAnalysisDetailModel>())
                .Where(r => r != null)
                .GroupBy(r => r.PatientID)
                .Select(g => (double)g.OrderByDescending(r => r.Date).First().AgeInMonths));
        }

        #endregion

        private void Search()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            List<DataAnalysisDetailModel> found = APIHelper<List<DataAnalysisDetailModel>>.GetJsonAsync(
                ServiceRouteData.App.Patient.DATA_ANALYSIS_DETAILS, SourceIdenfifier.App, (object)ReadFilter()) ?? new List<DataAnalysisDetailModel>();

            AbbreviationChoices = found
                .Where(r => r != null && !string.IsNullOrWhiteSpace(r.Abbreviation))
                .Select(r => r.Abbreviation.Trim())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(a => a, StringComparer.OrdinalIgnoreCase)
                .ToList();

            var selected = SelectRecords(found, Diagnosis, Procedure, IsBothRequired);
            Records = selected.OrderByDescending(r => r.Date).ToList();
            SummaryRows = Summarize(selected);

            int patients = selected.Select(r => r.PatientID).Distinct().Count();
            int charts = selected.Select(r => r.ChartID).Distinct().Count();
            if (patients == 0)
            {
                ResultText = "No record was found.";
            }
            else
            {
                double median = MedianAgeInMonths(selected);
                int years = (int)(median / 12);
                double months = Math.Round(median - (years * 12), 1);
                ResultText = patients + " patient(s), " + charts + " chart(s). Median age: " + years + " year(s) " + months + " month(s).";
            }
            CommonResource.RemoveCursor();
        }

        /// <summary>
        /// The search's filters as the view's controls hold them.
        /// </summary>
        private ExpandoObject ReadFilter()
        {
            dynamic filter = new ExpandoObject();
            filter.practiceId = currentUser != null ? currentUser.CurrentUser.PracticeID : Guid.Empty;
            filter.diagnosis = Diagnosis ?? string.Empty;
            filter.procedure = Procedure ?? string.Empty;
            filter.species = string.Empty;
            filter.sex = string.Empty;
            filter.breed = string.Empty;
            filter.ageFrom = 0;
            filter.ageTo = 0;
            filter.startDate = null;
            filter.endDate = null;

            dynamic view = base.View;
            if (view == null)
            {
                return filter;
            }

            var species = new List<int>();
            if (!(bool)view.btnAll.IsDefault)
            {
                if ((bool)view.btnCanine.IsDefault) species.Add((int)SpeciesType.Canine);
                if ((bool)view.btnFeline.IsDefault) species.Add((int)SpeciesType.Feline);
            }
            filter.species = string.Join(",", species);

            var sexes = new List<int>();
            if (!(bool)view.btnAllSex.IsDefault)
            {
                if ((bool)view.btnMale.IsDefault) sexes.Add((int)Sex.Male);
                if ((bool)view.btnFemale.IsDefault) sexes.Add((int)Sex.Female);
                if ((bool)view.btnMaleNeutered.IsDefault) sexes.Add((int)Sex.Male_Neutered);
                if ((bool)view.btnFemaleSpayed.IsDefault) sexes.Add((int)Sex.Female_Spayed);
            }
            filter.sex = string.Join(",", sexes);

            filter.breed = (string)view.txtBreed.Text ?? string.Empty;

            bool anyAge = ((bool?)view.chkAge.IsChecked).GetValueOrDefault();
            if (!anyAge)
            {
                filter.ageFrom = AgeInMonths(view.rcbStartYears.SelectedItem, view.rcbStartMonths.SelectedItem);
                filter.ageTo = AgeInMonths(view.rcbEndYears.SelectedItem, view.rcbEndMonths.SelectedItem);
            }
            filter.startDate = (DateTime?)view.txtStartDate.SelectedDate;
            filter.endDate = (DateTime?)view.txtEndDate.SelectedDate;
            return filter;
        }

        private static int AgeInMonths(object years, object months)
        {
            int y = years is int ? (int)years : 0;
            int m = months is int ? (int)months : 0;
            return (y * 12) + m;
        }

        private void Clear()
        {
            Diagnosis = string.Empty;
            Procedure = string.Empty;
            IsBothRequired = true;
            SummaryRows = new List<DataAnalysisSummary>();
            Records = new List<DataAnalysisDetailModel>();
            ResultText = string.Empty;

            dynamic view = base.View;
            if (view == null)
            {
                return;
            }
            view.btnCanine.IsDefault = false;
            view.btnFeline.IsDefault = false;
            view.btnAll.IsDefault = false;
            view.btnMale.IsDefault = false;
            view.btnFemale.IsDefault = false;
            view.btnMaleNeutered.IsDefault = false;
            view.btnFemaleSpayed.IsDefault = false;
            view.btnAllSex.IsDefault = false;
            view.txtBreed.Text = string.Empty;
            view.txtStartDate.SelectedDate = null;
            view.txtEndDate.SelectedDate = null;
        }

        private void OpenSelection(bool diagnosis)
        {
            _selectingDiagnosis = diagnosis;
            PopupHeader = diagnosis ? "Diagnosis" : "Procedure";
            int type = (int)(diagnosis ? DiagnosisProcedureType.Diagnosis : DiagnosisProcedureType.Procedure);
            Choices = (currentUser?.DiagnosisProcedure ?? new List<DiagnosisProcedureModel>())
                .Where(d => d.ChartTypeID == (int)ChartType.DentalChart && d.TypeId == type)
                .OrderBy(d => d.Abbreviation, StringComparer.OrdinalIgnoreCase)
                .ToList();
            IsPopupOpen = true;
        }

        private void SaveSelection(object selected)
        {
            string abbreviation = selected as string ?? (selected as DiagnosisProcedureModel)?.Abbreviation ?? SelectedAbbreviation ?? string.Empty;
            if (_selectingDiagnosis)
            {
                Diagnosis = abbreviation;
            }
            else
            {
                Procedure = abbreviation;
            }
            IsPopupOpen = false;
        }
    }
}
