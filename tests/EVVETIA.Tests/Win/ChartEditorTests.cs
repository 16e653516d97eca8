/*
 * Exercises the chart screens end to end: each test signs in through PortalApiFixture, builds a
 * view model as its screen would, saves, then builds a fresh view model or list for the same
 * record to show the data comes back through the API. The chart view models and list controllers
 * take their context from Application.Current.Properties. The patient goes in
 * QuickViewSearchDetail and the record to lock goes in LockRecordID, so each property must be set
 * before the constructor or Lock call that reads it. The occlusal test also works on real files
 * under a per-test base path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.Views.Partial.Patient;
using Xunit;
using AnaestheticAdd = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.Add;
using AnaestheticList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.List;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The bone and soft tissue, occlusal and anaesthetic monitoring charts made, saved, read back
    /// and locked through the screens' view models and EVVETIA.Win.BusinessLogic's controllers, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class ChartEditorTests
    {
        [Fact]
        public void BoneAndSoftTissueChartIsSavedReadBackListedAndLocked()
        {
            PortalApiFixture.SignIn("_ListBoneAndSoftTissueChart");
            var patient = new MedicalHistoryClient { ClientId = Guid.NewGuid().ToString(), PatientId = Guid.NewGuid().ToString(), PatientName = "Rex" };
            // The add view model takes the patient from this application property, so it must be
            // set before the constructor runs; a null record ID gives a blank chart.
            Application.Current.Properties["QuickViewSearchDetail"] = patient;
            var chart = new AddBoneandSoftTissueChartViewModel(null);
            // Single throws unless exactly one finding carries this abbreviation, so a missing or
            // duplicated FX/R entry fails here rather than at the assertions.
            chart.Findings.Single(f => f.Abbreviation == "FX/R").IsChecked = true;
            chart.Chart.Note = "Plate on the left mandible";
            // SaveChart reports success as a bool and leaves the new chart's ID in RecordID, which
            // every later step reuses.
            Assert.True(chart.SaveChart());

            // Passing the saved ID as a string makes the constructor load the stored chart instead
            // of starting a blank one.
            var opened = new AddBoneandSoftTissueChartViewModel(chart.RecordID.ToString());
            Assert.Equal("Plate on the left mandible", opened.Chart.Note);
            // Comparing the whole checked sequence also proves that no other finding came back
            // checked.
            Assert.Equal(new[] { "FX/R" }, opened.Findings.Where(f => f.IsChecked).Select(f => f.Abbreviation));

            var list = new ListBoneandSoftTissueChartViewModel(null);
            // The list row's PatientID is compared as a string with the quick-view patient's ID,
            // which ties the chart to the patient set above.
            Assert.Contains(list.BoneAndSoftTissueCharts, c => c.ID == chart.RecordID && c.PatientID.ToString() == patient.PatientId);
            // Lock takes its record from this property, not from an argument, so the saved chart's
            // ID must be placed here first.
            Application.Current.Properties["LockRecordID"] = chart.RecordID;
            Assert.Equal(ResponseProxyStatus.Success, list.Lock(DateTime.Today));
        }
    
        [Fact]
        public void OcclusalImageIsKeptWithItsChartAndDownloadedWhenTheChartOpens()
        {
            UserSetting setting = PortalApiFixture.SignIn("_ListOcclusalDentalChart");
            // A fresh base path keeps this test's files apart from other tests; the finally block
            // deletes its parent folder.
            setting.BasePath = PortalApiFixture.NewBasePath();
            var dental = new DentalChart { PatientID = Guid.NewGuid(), NoteID = Guid.NewGuid() };
            // The chart is saved directly through the API to get an ID, and that ID names the
            // folder that holds the image.
            string chartId = PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, dental).ToString();
            var editor = new EditOcclusalDentalChartViewModel();
            // Where the download unpacks it (the program's own Windows path names the same folder).
            string image = Path.Combine(setting.BasePath, setting.CurrentUser.PracticeID.ToString(), dental.PatientID.ToString(), ChartType.Occlusal.ToString(), chartId, EditOcclusalDentalChartViewModel.OcclusalFileName);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(image));
                File.WriteAllText(image, "edited occlusal image");
                Assert.NotNull(editor.SaveImage(image, chartId));
                // Overwriting the local file after the upload lets the download below show that it
                // restores the uploaded copy rather than keeping what is on disk.
                File.WriteAllText(image, "image of another session");

                // DownloadImage returns the path of the restored file, which ends in the occlusal
                // file name.
                Assert.EndsWith(EditOcclusalDentalChartViewModel.OcclusalFileName, editor.DownloadImage(new Guid(chartId)));
                Assert.Equal("edited occlusal image", File.ReadAllText(image));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(setting.BasePath), true);
            }
        }
    
        [Fact]
        public void AnaestheticChartHeaderIsMadeForThePickedPatientReadBackAndLocked()
        {
            PortalApiFixture.SignIn("_AnestheticMonitoringChart");
            var patient = new PatientModel { ClientID = Guid.NewGuid(), PatientName = "Tom", Species = "Feline", VetID = Guid.NewGuid() };
            // The patient is stored first so that the header can load its species and vet through
            // the API.
            patient.ID = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, patient);
            Application.Current.Properties["QuickViewSearchDetail"] = new MedicalHistoryClient { ClientId = patient.ClientID.ToString(), PatientId = patient.ID.ToString() };
            var header = new AddAnestheticMonitoringChartViewModel(null);
            // Guid.Empty opens a new chart for the picked patient; a real chart ID, as below,
            // loads that chart.
            header.Open(Guid.Empty);
            Assert.Equal("Feline", header.Patient.Species);
            // Hour and Minute are strings; on save they become the time of day of the chart date,
            // so "09" and "35" read back as 9:35.
            header.Hour = "09";
            header.Minute = "35";
            Assert.True(header.SaveChart());

            var opened = new AddAnestheticMonitoringChartViewModel(null);
            opened.Open(header.Chart.ID);
            Assert.Equal(patient.ID, opened.Patient.ID);
            // The chart's vet is never set by the test, so it must come from the patient's VetID.
            Assert.Equal(patient.VetID, opened.Chart.VetID);
            Assert.Equal(new TimeSpan(9, 35, 0), opened.Chart.Date.TimeOfDay);

            var list = new AnaestheticList("_AnestheticMonitoringChart");
            // An unlocked chart shows its edit control as Visible.
            Assert.Equal(Visibility.Visible, list.GetList().Single(c => c.ID == header.Chart.ID).IsEdit);
            Application.Current.Properties["LockRecordID"] = header.Chart.ID;
            Assert.Equal(ResponseProxyStatus.Success, list.Lock(DateTime.Today));
            // After Lock, the chart read back by ID carries today's date as its lock date.
            Assert.Equal(DateTime.Today, list.GetChartByID(header.Chart.ID).LockDate);
        }

        [Fact]
        public void AnaestheticTimeGridShowsTheSavedReadingsWhenTheChartOpensAgain()
        {
            PortalApiFixture.SignIn("_AnestheticMonitoringChart");
            DateTime induction = DateTime.Today.AddHours(10);
            // The header is saved through the controller so that the grid has a chart ID and an
            // induction time to build its rows from.
            Guid chartID = new AnaestheticAdd("_AnestheticMonitoringChart").Save(new AnestheticMonitoringChart { PatientID = Guid.NewGuid(), Date = induction }).ID;
            var grid = new AnestheticMonitoringDetailChartViewModel(chartID, induction);
            grid.ChartTimeDetails[1].HeartRate = "92";
            grid.AddRowCommand.Execute(null);
            // SaveRows is given 5 and 0; the reopened grid below shows the row at induction plus 5
            // minutes.
            Assert.NotNull(grid.SaveRows(5, 0));

            var opened = new AnestheticMonitoringDetailChartViewModel(chartID, induction);
            // 38 is the row count the reopened grid must have, including the row added above.
            Assert.Equal(38, opened.ChartTimeDetails.Count);
            Assert.Equal("92", opened.ChartTimeDetails[1].HeartRate);
            Assert.Equal(induction.AddMinutes(5), opened.ChartTimeDetails[1].Time);
            // The application property pCRI1ID must hold 5, the first value passed to SaveRows.
            Assert.Equal(5, Application.Current.Properties["pCRI1ID"]);
        }
    }
}
