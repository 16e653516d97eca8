using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the admission and consent form (_AddAdmissionAndConsent). The view fills
    /// its fields itself in Display; this holds the record the form was opened for, fills it from
    /// the patient's details and saves the signed form on the patient's record.
    /// </summary>
    public class AddAdmissionAndConsentViewModel : GenericFormViewModel
    {
        private PatientModel _patient = new PatientModel();

        public AddAdmissionAndConsentViewModel(Animal model)
        {
            Model = model;
        }

        /// <summary>
        /// The record the form was opened for (an empty one for a new form).
        /// </summary>
        public Animal Model { get; private set; }

        /// <summary>
        /// Fills the record with the patient's and owner's details.
        /// </summary>
        public void Load(Guid patientId)
        {
            _patient = CommonResource.GetPatientById(patientId) ?? new PatientModel { ID = patientId };
            Model.ID = patientId;
            Model.Patient = _patient.PatientName;
            Model.PatientName = _patient.PatientName;
            Model.Sex = _patient.Sex ?? string.Empty;
            Model.ClientName = _patient.ClientName;
            Model.ClientLastName = _patient.ClientLastName;
            Model.ClientPhone = _patient.PhoneNumber;
            Model.ClientAltPhone = _patient.AlternatePhone;
        }

        /// <summary>
        /// Saves the signed form: its image is uploaded and kept on an admission and consent note
        /// of the patient, whose text is the diagnostics and procedures written on the form.
        /// </summary>
        public ResponseProxy Save(string formImage, string diagnostics)
        {
            Model.ProcedureDescription = diagnostics;
            var note = new NotesModel
            {
                PatientID = Model.ID,
                ClientID = _patient.ClientID,
                VetID = _patient.VetID,
                NoteType = (int)NoteType.AdmissionAndConsentForm,
                Date = DateTime.Now,
                Title = "Admission And Consent Form",
                Notes = diagnostics,
                FileDetails = NoteFormViewModel.UploadNoteFile(formImage, "AdmissionandConsentForm.png", "image/png"),
                CreatedBy = currentUser.CurrentUser.ID,
                ModifiedBy = currentUser.CurrentUser.ID,
            };
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Notes.SAVE_NOTES, note, SourceIdenfifier.App);
        }
    }
}
