using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies.Patient;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Patient list view model: loads the practice's active patients, sorted by name.
    /// </summary>
    class ListPatientsViewModel : GenericFormViewModel
    {
        public List<PatientModel> Patients { get; private set; }

        private bool _isInActive;

        /// <summary>
        /// Loads the active patients; the context is not used (the list screen passes null).
        /// </summary>
        public ListPatientsViewModel(object context)
        {
            Reload(null);
        }

        /// <summary>
        /// The patients the Patient service returns (its search when there is search text).
        /// </summary>
        private void Reload(string searchText)
        {
            dynamic postData = new ExpandoObject();
            postData.isInActive = _isInActive;
            if (!string.IsNullOrEmpty(searchText))
                postData.searchText = searchText;
            List<PatientModel> patients = APIHelper<List<PatientModel>>.GetJsonAsync(string.IsNullOrEmpty(searchText) ? ServiceRouteData.App.Patient.GET_ALL_PATIENT : ServiceRouteData.App.Patient.SEARCH_PATIENT, SourceIdenfifier.Desktop, postData) ?? new List<PatientModel>();
            Patients = patients.OrderBy(x => x.PatientName).ToList();
            TotalCount = Patients.Count > 0 ? "" : "No record was found.";
            ShowandHide = Patients.Count > 0;
            OnPropertyChanged("Patients");
        }

        /// <summary>
        /// The medical record search's results (the tiles of its panel).
        /// </summary>
        public List<PatientModel> SearchPatients { get; private set; }

        /// <summary>
        /// Medical record search: the patients of the species, sex, breed and birth dates asked
        /// for that have records of the kind, with the diagnoses and procedures, asked for.
        /// </summary>
        public void SearchMedicalRecords(MedicalRecordSearchProxy search)
        {
            search.isInActive = _isInActive;
            SearchPatients = (APIHelper<List<PatientModel>>.PostJsonAsync(ServiceRouteData.App.Patient.MEDICAL_RECORDSEARCH_PATIENT, search, SourceIdenfifier.Desktop) ?? new List<PatientModel>())
                .OrderBy(x => x.PatientName).ToList();
            TotalCount = SearchPatients.Count > 0 ? "" : "No record was found.";
            OnPropertyChanged("SearchPatients");
        }

        private DelegateCommand<object> _searchPatientCommand;
        /// <summary>
        /// Search: the patients whose name or ID holds the search box's text (the parameter).
        /// </summary>
        public ICommand SearchPatientCommand
        {
            get { return _searchPatientCommand ?? (_searchPatientCommand = new DelegateCommand<object>(text => Reload(((text as string) ?? "").Trim()))); }
        }

        private DelegateCommand _refreshPatientCommand;
        public ICommand RefreshPatientCommand
        {
            get { return _refreshPatientCommand ?? (_refreshPatientCommand = new DelegateCommand(() => Reload(null))); }
        }

        private DelegateCommand<object> _inActiveCommand;
        /// <summary>
        /// The inactive check box (its IsChecked the parameter).
        /// </summary>
        public ICommand InActiveCommand
        {
            get { return _inActiveCommand ?? (_inActiveCommand = new DelegateCommand<object>(isChecked => { _isInActive = isChecked as bool? == true; Reload(null); })); }
        }

        private DelegateCommand _addItemCommand;
        /// <summary>
        /// Add: opens the patient form for a new patient.
        /// </summary>
        public ICommand AddItemCommand
        {
            get { return _addItemCommand ?? (_addItemCommand = new DelegateCommand(() => OpenPatient(null))); }
        }

        private DelegateCommand<PatientModel> _gridItemEditCommand;
        /// <summary>
        /// A tile's patient opened in the patient form.
        /// </summary>
        public ICommand GridItemEditCommand
        {
            get { return _gridItemEditCommand ?? (_gridItemEditCommand = new DelegateCommand<PatientModel>(OpenPatient)); }
        }

        /// <summary>
        /// Opens _NewPatient for the patient: an existing one to edit, or a new one (null, or a
        /// model holding only its owner when added from the owner's Patients tab).
        /// </summary>
        public static void OpenPatient(PatientModel patient)
        {
            Application.Current.Properties.Remove(APIRouterProps.HistoryRecordID);
            AppHelper.SetFormData(patient);
            AppHelper.LoadView(new NewPatientViewModel(patient));
        }
    }
}
