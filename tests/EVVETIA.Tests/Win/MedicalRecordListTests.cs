/*
 * Saves records through the add forms, then checks them where the screens show them: the tiles of
 * the matching list view models and the patient's history from GET_PATIENT_HISTORY_BY_ID. Locking
 * is done by a second signed-in user to show that the record stores who locked it. Abbreviations
 * are checked for each chart type. The admission and consent form is checked for loading the owner
 * from a saved client and for saving its image as a note whose file can be downloaded.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The medical record lists and the patient's history, as their screens make their view
    /// models, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class MedicalRecordListTests
    {
        /// <summary>
        /// Reads the patient's history through the LOCAL source; each saved record gives one row
        /// named by its NoteType.
        /// </summary>
        private static List<PatientModel> History(Guid patientId)
        {
            dynamic route = new ExpandoObject();
            route.patientId = patientId;
            return APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_HISTORY_BY_ID, SourceIdenfifier.LOCAL, route);
        }

        [Fact]
        public void SavedConsultationShowsInItsListAndHistoryAndLocks()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            var note = new AddConsultationViewModel(null) { PatientID = Guid.NewGuid(), VetID = Guid.NewGuid(), Notes = "Lame left fore" };
            Assert.True(note.Save().Status);
            Guid id = note.ID;

            var list = new ConsultationViewModel(null);
            // A new, unlocked consultation shows in its own list with LockDateVisible true.
            Assert.Contains(list.Tiles, t => t.ID == id && t.LockDateVisible);
            // The recheck list must not show it, so each list filters by its note type.
            Assert.DoesNotContain(new RecheckViewModel(null).Tiles, t => t.ID == id);
            // The patient ID is new, so the history must hold just this one row.
            PatientModel row = Assert.Single(History(note.PatientID));
            Assert.Equal("Consultation", row.NoteType);
            Assert.Equal(id, row.RecordID);
            Assert.False(row.IsLocked);

            // Another user locks it: the record names who locked it.
            var locker = new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() };
            // Signing in again changes the current user before the list is made again, so Lock
            // runs as the locker.
            PortalApiFixture.SignIn(locker);
            list = new ConsultationViewModel(null);
            Assert.True(list.Lock(id, DateTime.Today).Status);
            // Once the record is locked, LockDateVisible turns false for its tile.
            Assert.False(list.Tiles.Single(t => t.ID == id).LockDateVisible);
            Assert.True(History(note.PatientID)[0].IsLocked);
            // ModifiedBy holds the user who locked the record.
            Assert.Equal(locker.ID, CommonResource.GetNoteById(id).ModifiedBy);
        }

        [Fact]
        public void SavedBodyWeightShowsInItsListAndHistory()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            var weight = new AddBodyWeightViewModel(null) { PatientID = Guid.NewGuid(), Date = DateTime.Today, Weight = 12.5m };
            Assert.True(weight.Save().Status);
            Guid id = weight.ID;

            var list = new BodyWeightViewModel(null);
            Assert.Equal(12.5m, list.Tiles.Single(w => w.ID == id).Weight);
            PatientModel row = Assert.Single(History(weight.PatientID));
            // History names body weight rows BodyWeight and carries the weight itself.
            Assert.Equal("BodyWeight", row.NoteType);
            Assert.Equal(12.5m, row.BodyWeight);
        }

        [Fact]
        public void AbbreviationsListTheChartTypesDiagnosesAndProcedures()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            // The diagnosis belongs to the bone and soft tissue chart type, so it must appear only
            // when that type is loaded.
            var diagnosis = new DiagnosisProcedureModel { Abbreviation = "FX-T", CategoryName = "Fracture", ChartTypeID = (int)ChartType.BoneSoftTissueChart, TypeId = (int)DiagnosisProcedureType.Diagnosis };
            PortalApiFixture.Save(ServiceRouteData.App.Common.DiagnosisProcedure.SAVE_MASTER_DIAGNOSISPROCEDURE, diagnosis);

            var abbreviations = new AbbreviationViewModes(new DiagnosisProcedureModel());
            abbreviations.Load(ChartType.BoneSoftTissueChart);
            Assert.Contains(abbreviations.Diagnoses, d => d.Abbreviation == "FX-T");
            // Its TypeId of Diagnosis keeps it out of Procedures.
            Assert.DoesNotContain(abbreviations.Procedures, d => d.Abbreviation == "FX-T");
            // Loading another chart type replaces the lists, so the abbreviation drops out.
            abbreviations.Load(ChartType.DentalChart);
            Assert.DoesNotContain(abbreviations.Diagnoses, d => d.Abbreviation == "FX-T");
        }

        [Fact]
        public void AdmissionAndConsentFormShowsThePatientsOwner()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            // The client ID returned by the save links the patient below to its owner.
            Guid ownerId = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new ClientModel
            {
                FirstName = "Jo", LastName = "Owner", Contact = new ContactModel { PrimaryPhone = "0113 496 0000", AlternatePhone = "0113 496 0001" },
            });
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = "Rex", ClientID = ownerId };
            PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, patient);

            // Load takes the patient ID, and the owner's names and phones come through the
            // patient's ClientID.
            var form = new AddAdmissionAndConsentViewModel(new Animal());
            form.Load(patient.ID);
            Assert.Equal(new[] { "Jo", "Owner", "0113 496 0000", "0113 496 0001" },
                new[] { form.Model.ClientName, form.Model.ClientLastName, form.Model.ClientPhone, form.Model.ClientAltPhone });
        }

        [Fact]
        public void AdmissionAndConsentFormIsSavedOnThePatientsRecord()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = "Rex", Sex = "Male", ClientID = Guid.NewGuid() };
            PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, patient);
            string image = Path.GetTempFileName();
            File.WriteAllText(image, "form");
            try
            {
                var form = new AddAdmissionAndConsentViewModel(new Animal());
                form.Load(patient.ID);
                Assert.Equal("Rex", form.Model.PatientName);
                // Save takes the form's image path and a note text, and its Data holds the new
                // note's ID as a string.
                Guid noteId = new Guid(form.Save(image, "Dental cleaning").Data.ToString());

                PatientModel row = Assert.Single(History(patient.ID));
                Assert.Equal("AdmissionAndConsentForm", row.NoteType);
                // The history row's Notes holds the text passed to Save.
                Assert.Equal("Dental cleaning", row.Notes);

                // As the medical history's View of the row: the note's form file, downloaded by its ID.
                FileModel file = CommonResource.GetNoteById(noteId).FileDetails.Single(f => f.FileName.Contains("AdmissionandConsentForm"));
                // Files are downloaded by a list of file IDs through DownloadFileProxy.
                var download = new DownloadFileProxy { FileIDs = new List<Guid> { file.ID } };
                Assert.NotNull(APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, download));
            }
            finally
            {
                File.Delete(image);
            }
        }
    }
}
