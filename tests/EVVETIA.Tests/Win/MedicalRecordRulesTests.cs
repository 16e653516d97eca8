/*
 * Checks rules of the medical record view models and CommonResource that need no window: template
 * titles by type, image resizing for reports, where record files are placed under the practice
 * folder, and how downloaded archives unpack. Tests that touch the disk give the signed-in setting
 * a fresh BasePath and delete its parent folder at the end, so nothing is left behind for other
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Args;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Ionic.Zip;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// Rules of the medical record screens (medical history, case and discharge summaries, their
    /// notes, locks, templates and report images) that run without WPF, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class MedicalRecordRulesTests
    {
        [Fact]
        public void DischargeSummaryOffersTheTemplatesOfItsTypeByTitle()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            // A random type ID keeps templates from earlier runs out of the result; the third
            // template uses the next ID, so it must be left out.
            int type = new Random().Next(1000, 1000000);
            foreach (var (title, typeId) in new[] { ("Surgery", type), ("Dental", type), ("Other type", type + 1) })
            {
                var template = new NoteTemplatesModel { TemplateTitle = title, TemplateTypeID = typeId, TemplateContent = title + " discharge" };
                PortalApiFixture.Save(ServiceRouteData.App.Common.Settings.SAVE_NOTE_TEMPLATES, template);
            }

            var summary = new AddDischargeSummaryViewModel(null);
            // The call fills lstTemplatesTitle rather than returning the titles.
            summary.GetNoteTemplateTitlebyTemplateTypeID(type);

            // Dental comes before Surgery even though Surgery was saved first, so the titles are
            // sorted by title.
            Assert.Equal(new[] { "Dental", "Surgery" }, summary.lstTemplatesTitle.Select(t => t.TemplateTitle));
        }

        [Fact]
        public void ReportImagesAreScaledToFitTheirCellAndNeverEnlarged()
        {
            UserSetting setting = PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            setting.BasePath = PortalApiFixture.NewBasePath();
            Directory.CreateDirectory(setting.BasePath);
            var summary = new AddDischargeSummaryViewModel(null);
            try
            {
                // The cell is 300x254: 1200x800 scales by 0.25 to 300x200, 800x1200 scales by
                // 254/1200 to 169x254 after rounding down, and 200x100 already fits, so it stays
                // as it is.
                foreach (var (width, height, expected) in new[] { (1200, 800, new System.Drawing.Size(300, 200)), (800, 1200, new System.Drawing.Size(169, 254)), (200, 100, new System.Drawing.Size(200, 100)) })
                {
                    string original = Path.Combine(setting.BasePath, $"photo{width}x{height}.png");
                    using (var bitmap = new Bitmap(width, height))
                    {
                        bitmap.Save(original);
                    }

                    // ResizeImage returns the path of a new file that keeps the original file
                    // name.
                    string resized = summary.ResizeImage(original, 300, 254, true);

                    using (var image = Image.FromFile(resized))
                    {
                        Assert.Equal(expected, image.Size);
                    }
                    // The returned path may use backslashes, so they are changed to the platform
                    // separator before the file name is taken.
                    Assert.Equal(Path.GetFileName(original), Path.GetFileName(resized.Replace('\\', Path.DirectorySeparatorChar)));
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(setting.BasePath), true);
            }
        }

        [Fact]
        public void RecordFilesLieInThePracticeFolders()
        {
            UserSetting setting = PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid(), PracticeSubDomain = "http://localhost:34304" });
            setting.BasePath = PortalApiFixture.NewBasePath();
            Guid patient = Guid.NewGuid(), file = Guid.NewGuid();

            // getFilePath joins the subdomain with its scheme and colon removed, the patient ID
            // and the chart folder, using backslashes on every platform.
            Assert.Equal("localhost34304\\" + patient + "\\DentalChart", CommonResource.getFilePath(patient, "DentalChart"));
            // The image path runs from BasePath through the practice, ImagesShownOnReport, the
            // file ID and a folder named 2, and keeps only the last part of the given name, so
            // old/scan.png becomes scan.png.
            Assert.Equal(
                Path.Combine(setting.BasePath, setting.CurrentUser.PracticeID.ToString(), "ImagesShownOnReport", file.ToString(), "2", "scan.png"),
                CommonResource.GetDownloadFileImagesPath(file, false, false, true, "old/scan.png"));
        }

        [Fact]
        public void DownloadedFilesUnpackIntoTheRecordFolderKeepingLocalCopies()
        {
            UserSetting setting = PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            setting.BasePath = PortalApiFixture.NewBasePath();
            string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            using (var archive = new ZipFile())
            {
                archive.AddEntry("xray.txt", "new x-ray");
                archive.AddEntry("notes.txt", "new notes");
                archive.Save(zip);
            }
            try
            {
                var upload = new List<FileProxy> { new FileProxy { FileName = "Download.zip", Path = zip, Type = "application/zip" } };
                FileResultProxy stored = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, upload, SourceIdenfifier.App).Single();
                // The stored file's ID is taken from the download link, after its id= parameter.
                Guid fileId = new Guid(stored.DownloadLink.Substring(stored.DownloadLink.IndexOf("id=") + 3));

                // The record folder is built from the same practice, patient, record type and
                // record ID that DownloadFiles is given.
                string folder = Path.Combine(setting.BasePath, setting.CurrentUser.PracticeID.ToString(), "patient1", "CaseSummary", "record1");
                Directory.CreateDirectory(folder);
                // A locally edited copy is put in place before the download to see whether it
                // survives.
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "edited notes");

                // Without overwrite, existing files are kept and only missing ones are unpacked,
                // and the downloaded archive itself is removed afterwards.
                CommonResource.DownloadFiles(new List<Guid> { fileId }, "CaseSummary", "patient1", "record1");

                Assert.Equal("new x-ray", File.ReadAllText(Path.Combine(folder, "xray.txt")));
                Assert.Equal("edited notes", File.ReadAllText(Path.Combine(folder, "notes.txt")));
                Assert.False(File.Exists(Path.Combine(folder, "Download.zip")));

                // With overwrite set to true, the archive's copy replaces the local edit.
                CommonResource.DownloadFiles(new List<Guid> { fileId }, "CaseSummary", "patient1", "record1", overwrite: true);
                Assert.Equal("new notes", File.ReadAllText(Path.Combine(folder, "notes.txt")));
            }
            finally
            {
                File.Delete(zip);
                Directory.Delete(Path.GetDirectoryName(setting.BasePath), true);
            }
        }
    }
}
