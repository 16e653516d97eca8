using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Patient list view model: loads the practice's active patients, sorted by name.
    /// </summary>
    class ListPatientsViewModel : GenericFormViewModel
    {
        public List<PatientModel> Patients { get; private set; }

        /// <summary>
        /// Loads the active patients; the context is not used (the list screen passes null).
        /// </summary>
        public ListPatientsViewModel(object context)
        {
            dynamic postData = new ExpandoObject();
            postData.isInActive = false;
            List<PatientModel> patients = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_ALL_PATIENT, SourceIdenfifier.Desktop, postData) ?? new List<PatientModel>();
            Patients = patients.OrderBy(x => x.PatientName).ToList();
            TotalCount = Patients.Count > 0 ? "" : "No record was found.";
            ShowandHide = Patients.Count > 0;
            OnPropertyChanged("Patients");
        }
    }
}
