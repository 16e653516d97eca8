using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// A medical record saved by its form, read back as the medical history reads it, against the
    /// web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class MedicalRecordReviewTests
    {
        [Fact]
        public void SavedAdmissionAndConsentFormDownloadsByItsFileId()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            Application.Current.Properties["LocalTimeZone"] = "UTC";
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = "Rex", ClientID = Guid.NewGuid() };
            APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Patient.SAVE_PATIENT, patient, SourceIdenfifier.App);
            string image = Path.GetTempFileName();
            File.WriteAllText(image, "signed form");
            try
            {
                var form = new AddAdmissionAndConsentViewModel(new Animal());
                form.Load(patient.ID);
                Guid noteId = new Guid(form.Save(image, "Dental cleaning").Data.ToString());

                // As the medical history's View of the row: the note's form file, downloaded by its ID.
                FileModel file = CommonResource.GetNoteById(noteId).FileDetails.Single(f => f.FileName.Contains("AdmissionandConsentForm"));
                var download = new DownloadFileProxy { FileIDs = new List<Guid> { file.ID } };
                Assert.NotNull(APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, download));
            }
            finally
            {
                File.Delete(image);
            }
        }

        [Fact]
        public void AnnotatedSheetIsKeptWithItsNote()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            Application.Current.Properties["LocalTimeZone"] = "UTC";
            string sheet = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-Dental care.png");
            File.WriteAllText(sheet, "sheet");
            try
            {
                // As client education's Annotate hands the chosen sheet on to the form.
                AppHelper.SetFormData(sheet);
                var form = new AddAnotedClientEducationViewModel(null) { PatientID = Guid.NewGuid() };
                Assert.True(form.Save().Status);

                FileModel file = Assert.Single(CommonResource.GetNoteById(form.ID).FileDetails);
                Assert.Equal(Path.GetFileName(sheet), file.FileName);
            }
            finally
            {
                AppHelper.SetFormData(null);
                File.Delete(sheet);
            }
        }
    }
}
