/*
 * Checks each medical record form's Save as its button calls it, then reads the stored record back
 * through CommonResource.GetNoteById or the body weight route to compare fields. Every test signs
 * in a new user and practice first. Save fills the form's ID, which both the read-back and a
 * second form's Load use. A form loaded with an existing ID updates that record instead of adding
 * a new one.
 */
using System;
using System.Dynamic;
using System.IO;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The medical record forms' saves, as their Save buttons call them, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class MedicalRecordFormTests
    {
        private static void SignIn() => PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });

        [Fact]
        public void EachNoteFormSavesANoteOfItsOwnType()
        {
            SignIn();
            // All six forms derive from NoteFormViewModel, so one loop can save each one and check
            // that the stored note has the form's own type.
            foreach (var (form, type) in new (NoteFormViewModel, NoteType)[]
            {
                (new AddConsultationViewModel(null), NoteType.Consultation), (new AddRecheckViewModel(null), NoteType.Recheck),
                (new AddProgressNotesViewModel(null), NoteType.HospitalFlowsheetandNotes), (new AddMasterProblemListViewModel(null), NoteType.MasterProblemList),
                (new AddMedicalHistoryViewModel(), NoteType.MedicalHistory), (new AddAnotedClientEducationViewModel(null), NoteType.AnnotatedClientEducation),
            })
            {
                // The patient ID is the only field set, so each form must save with its other
                // fields empty.
                form.PatientID = Guid.NewGuid();
                Assert.True(form.Save().Status);

                NotesModel read = CommonResource.GetNoteById(form.ID);
                // NoteType is stored as an int, hence the cast of the enum.
                Assert.Equal((int)type, read.NoteType);
                Assert.Equal(form.PatientID, read.PatientID);
            }
        }

        [Fact]
        public void AnEditedNoteIsLoadedAndItsSaveUpdatesIt()
        {
            SignIn();
            var added = new AddConsultationViewModel(null) { PatientID = Guid.NewGuid(), VetID = Guid.NewGuid(), Title = "Lameness", Notes = "Left fore" };
            added.Save();

            var edit = new AddConsultationViewModel(null);
            // Load fills the form from the stored note, so the patient, vet and title survive the
            // update without being set again.
            edit.Load(added.ID);
            edit.Notes = "Left fore, improving";
            // The message UPDATE_SUCCESS tells an update apart from an add.
            Assert.Equal("UPDATE_SUCCESS", edit.Save().Message);

            NotesModel read = CommonResource.GetNoteById(added.ID);
            Assert.Equal(new object[] { added.PatientID, added.VetID, "Lameness", "Left fore, improving" }, new object[] { read.PatientID, read.VetID, read.Title, read.Notes });
        }

        [Fact]
        public void ProgressNotesKeepTheirFlowsheet()
        {
            SignIn();
            var form = new AddProgressNotesViewModel(null) { PatientID = Guid.NewGuid(), FlowsheetProcedure = "IV fluids", FlowsheetNotes = "q4h TPR" };
            form.Save();

            var edit = new AddProgressNotesViewModel(null);
            edit.Load(form.ID);
            Assert.Equal(new[] { "IV fluids", "q4h TPR" }, new[] { edit.FlowsheetProcedure, edit.FlowsheetNotes });
            // Saving flowsheet fields also flags the stored note as a flowsheet.
            Assert.True(CommonResource.GetNoteById(form.ID).IsFlowsheet);
        }

        [Fact]
        public void BodyWeightIsAddedThenUpdated()
        {
            SignIn();
            var form = new AddBodyWeightViewModel(null) { PatientID = Guid.NewGuid(), Date = new DateTime(2026, 3, 1), Weight = 12.5m };
            Assert.True(form.Save().Status);

            var edit = new AddBodyWeightViewModel(null);
            edit.Load(form.ID);
            edit.Weight = 13.1m;
            Assert.True(edit.Save().Status);

            dynamic param = new ExpandoObject();
            param.bodyWeightId = form.ID;
            // The ExpandoObject carries the bodyWeightId route parameter for GET_BODYWEIGHT.
            BodyWeightModel read = APIHelper<BodyWeightModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_BODYWEIGHT, SourceIdenfifier.APP, param);
            // Only the date part is compared, and the weight must be the edited 13.1, so the edit
            // replaced the first value instead of adding a second record.
            Assert.Equal(new object[] { form.PatientID, new DateTime(2026, 3, 1), 13.1m }, new object[] { read.PatientID, read.Date.Date, read.Weight });
        }

        [Fact]
        public void AnnotatedSheetIsKeptWithItsNote()
        {
            SignIn();
            string sheet = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-Dental care.png");
            File.WriteAllText(sheet, "sheet");
            try
            {
                // As client education's Annotate hands the chosen sheet on to the form.
                AppHelper.SetFormData(sheet);
                // SetFormData was called before the form is made, so the form can pick up the
                // chosen sheet.
                var form = new AddAnotedClientEducationViewModel(null) { PatientID = Guid.NewGuid() };
                Assert.True(form.Save().Status);

                FileModel file = Assert.Single(CommonResource.GetNoteById(form.ID).FileDetails);
                // The stored file keeps the sheet's own file name, including its GUID prefix.
                Assert.Equal(Path.GetFileName(sheet), file.FileName);
            }
            finally
            {
                // Clearing the form data stops the sheet from reaching forms made by later tests.
                AppHelper.SetFormData(null);
                File.Delete(sheet);
            }
        }

        [Fact]
        public void CaseSummaryOffersThePracticesVets()
        {
            SignIn();
            // The vet list must include the vet with this fixed ID.
            Assert.Contains(new AddCaseSummaryViewModel(null).VetList, v => v.ID == new Guid("f88c6021-0abd-4f3b-9454-c6766c93f5ad"));
        }
    }
}
