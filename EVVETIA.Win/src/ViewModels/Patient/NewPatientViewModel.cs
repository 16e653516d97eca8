using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Add/edit patient view model. The patient form (_NewPatient) does its own loading; this view
    /// model carries the patient it was opened with and the view, and saves the form's patient.
    /// </summary>
    class NewPatientViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The patient the screen was opened with (a Models.Patient), or null when the screen
        /// reads its state from the application properties.
        /// </summary>
        public Models.Patient Patient { get; private set; }

        public NewPatientViewModel(object context)
        {
            Patient = context as Models.Patient;
            // Queued behind the view's construction, so View is set by the time it runs.
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ViewLoaded));
        }

        /// <summary>
        /// Shows the view the data handed on through AppHelper.SetFormData (null when none).
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }

        /// <summary>
        /// Posts the form's patient to the Patient service (an empty ID adds a patient); the
        /// answer's Data is the patient's id.
        /// </summary>
        public static ResponseProxy SavePatient(PatientModel patient)
        {
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Patient.SAVE_PATIENT, patient, SourceIdenfifier.WebAPIClient);
        }
    }
}
