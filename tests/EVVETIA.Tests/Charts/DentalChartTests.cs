/*
 * Exercises the dental chart from three sides. The first side is the server round trip: charts are
 * saved, saved again as updates, listed, searched, limited by role and locked. The second is the
 * chart screen's private drawing steps, which are run by reflection on a view model built without
 * its constructor: colouring a tooth's crown in an SVG template and reading a chart back for
 * redraw. The third is the ToothDetails grid, which turns per-tooth rows into grid columns and
 * back. Most tests sign in through the shared fixture first. Patient names carry a GUID so
 * searches on the shared server match only the test's own chart.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using Xunit;
using DentalChartList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List;

namespace EVVETIA.Tests.Charts
{
    /// <summary>
    /// The dental chart: its tooth grids, and against the web API stand-in saved, listed, searched,
    /// locked, coloured and analysed.
    /// </summary>
    [Collection("PortalApi")]
    public class DentalChartTests
    {
        /// <summary>
        /// Diagnosis id used both in saved charts and in colour lookups; the colour test takes the
        /// single colour row with this id, so the server's colour list must hold it exactly once.
        /// </summary>
        private static readonly Guid Caries = new Guid("6d0e7a10-0000-4000-8000-000000000001");

        /// <summary>Signs in, stores a patient and saves a chart of it with caries on tooth 108, twice.</summary>
        private static SaveDentalChartProxy SaveChartTwice(string patientName, string breed)
        {
            // Sign-in comes first, so the saves, lists and searches that follow run under that
            // session.
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName);
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = patientName, SpeciesID = 1, Breed = breed, DOB = new DateTime(2020, 1, 1) };
            PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, patient);

            var chart = new DentalChart
            {
                PatientID = patient.ID,
                SpeciesID = 1,
                Date = new DateTime(2026, 7, 1),
                DentalChartDetails = new List<DentalChartDetail>
                {
                    new DentalChartDetail { Tooth = 108, DiagnosisDetails = new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail { DiagProcID = Caries } } },
                },
            };
            SaveDentalChartProxy first = APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);
            // Giving the chart the id from the first save makes the second post an update; the
            // asserts require the same chart id and the same linked note id, not a new pair.
            chart.ID = first.ID;
            SaveDentalChartProxy second = APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);
            Assert.Equal(first.ID, second.ID);
            Assert.Equal(first.NoteID, second.NoteID);
            return second;
        }

        [Fact]
        public void ChartSavedTwiceIsOneChartListedAndFoundWithItsPatientsName()
        {
            // The GUID suffix keeps the name unique on the shared server, so Single and
            // Assert.Single count only this test's chart.
            string name = "Rex " + Guid.NewGuid().ToString("N");
            SaveDentalChartProxy saved = SaveChartTwice(name, "Beagle");
            Assert.NotEqual(Guid.Empty, saved.NoteID);

            // Exactly one tile must match, which shows the double save left one chart, and its id
            // must be the saved one.
            DentalChartTiles tile = new DentalChartList(ListDentalChartViewModel.ScreenName).Search(name).Single();
            Assert.Equal(saved.ID, tile.ID);
            // The full list must agree with the search: one tile with this patient name.
            Assert.Single(new DentalChartList(ListDentalChartViewModel.ScreenName).GetList(), t => t.PatientName == name);
        }

        [Fact]
        public void ListIsLimitedToTheClientUnlessTheRoleReachesAllRecords()
        {
            Guid own = Guid.NewGuid(), other = Guid.NewGuid();
            // Both charts are saved before either sign-in, one under each client id, so the later
            // lists have rows of both clients to choose from.
            foreach (Guid client in new[] { own, other })
            {
                PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, new DentalChart { PatientID = Guid.NewGuid(), ClientID = client.ToString() });
            }

            // With role 32 and RelatedRecords access tied to client own, page 1 of up to 50 rows
            // must hold exactly one chart, the one of own.
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName, role: 32, access: RolePermission.RelatedRecords, clientId: own);
            List<DentalChart> limited = new DentalChartList(ListDentalChartViewModel.ScreenName).GetOnDemandList(1, 50);
            Assert.Equal(new[] { own.ToString() }, limited.Select(c => c.ClientID));

            // The same role and client, signed in without that access argument, must see the other
            // client's chart as well.
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName, role: 32, clientId: own);
            List<DentalChart> all = new DentalChartList(ListDentalChartViewModel.ScreenName).GetOnDemandList(1, 50);
            Assert.Contains(all, c => c.ClientID == other.ToString());
        }

        [Fact]
        public void LockSavesTheLockDateOfTheChartTheLockPopupNamed()
        {
            string name = "Tom " + Guid.NewGuid().ToString("N");
            SaveDentalChartProxy saved = SaveChartTwice(name, "Boxer");
            // Lock takes no record id; it reads LockRecordID from the application's properties, so
            // the saved chart's id is put there first.
            Application.Current.Properties["LockRecordID"] = saved.ID;

            // A lock dated yesterday must save with Success, and the chart's tile found by name
            // must then report LockDateVisible false.
            Assert.Equal(ResponseProxyStatus.Success, new DentalChartList(ListDentalChartViewModel.ScreenName).Lock(DateTime.Today.AddDays(-1)));
            Assert.False(new DentalChartList(ListDentalChartViewModel.ScreenName).Search(name).Single().LockDateVisible);
        }

        [Fact]
        public void MainsDownloadBringsTheQuadrantTemplateAndADiagnosisColourFillsThatToothsCrown()
        {
            // The program's folder (LocalApplicationData\EVVETIA, as sign-in sets BasePath) is a new one:
            // Mono reads LocalApplicationData from XDG_DATA_HOME.
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName);
            // A fresh base path is made so the download below writes into an empty folder.
            string basePath = PortalApiFixture.NewBasePath();
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The variable now points at the parent of that base path, so files land beneath it.
            // The old value kept in dataHome is put back in finally, even if the download throws,
            // so later tests use the normal folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.GetDirectoryName(basePath));
            // Path where the full download is expected to place this SVG template.
            string templatePath = Path.Combine(basePath, "System", "Image", "DentalChart", "CDMaxR.svg");
            try
            {
                CommonResource.DownloadSystemFiles();
                Assert.True(File.Exists(templatePath));
                // A template missing later is fetched alone, as the chart screen does.
                File.Delete(templatePath);
                // DownloadSystemFolderFile returns the folder it wrote into; joined with the file
                // name, that path is the one read below, so the rest of the test uses the
                // refetched copy.
                templatePath = Path.Combine(CommonResource.DownloadSystemFolderFile(@"System\Image\DentalChart", "CDMaxR.svg"), "CDMaxR.svg");
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }

            dynamic type = new ExpandoObject();
            type.diagnosisProcedureType = 0;
            // The colour list is fetched with diagnosisProcedureType 0, and it must hold exactly
            // one row with the Caries id; that row's CrownColorCode is the expected fill.
            List<DiagnosisProcedureColorDetail> colours = APIHelper<List<DiagnosisProcedureColorDetail>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.Bone_STD, type);
            DiagnosisProcedureColorDetail caries = colours.Single(c => c.ID == Caries);

            var template = new XmlDocument();
            template.LoadXml(File.ReadAllText(templatePath));
            // The template is already loaded into memory, so the whole temporary folder is removed
            // before the colouring runs.
            Directory.Delete(Path.GetDirectoryName(basePath), true);

            // GetUninitializedObject creates the view model without running any constructor, so
            // fillToothColor works here only from its arguments and the object's default field
            // values.
            var viewModel = FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            // The arguments follow the private method's parameter order: the colour rows, the
            // diagnosis id, tooth 508 as text, the SVG document, the permanent dentition as an
            // int, and an empty tooth colour list.
            object[] arguments = { colours, Caries, "508", template, (int)DentitionType.Permanent, new List<ToothColor>() };
            typeof(AddDentalChartViewModel).GetMethod("fillToothColor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, arguments);

            // Only the element with id 508_crown takes the diagnosis colour; the neighbouring
            // 507_crown must keep #FFFFFF, so the fill stays on the named tooth.
            Assert.Equal(caries.CrownColorCode, template.SelectSingleNode("//*[@id='508_crown']").Attributes["fill"].Value);
            Assert.Equal("#FFFFFF", template.SelectSingleNode("//*[@id='507_crown']").Attributes["fill"].Value);
        }

        [Fact]
        public void CrownDrawnAsPathsIsColouredWhereAPathCarriesAFill()
        {
            var colours = new List<DiagnosisProcedureColorDetail> { new DiagnosisProcedureColorDetail { ID = Caries, CrownColorCode = "#FF0000" } };
            var template = new XmlDocument();
            // Here the crown is a group of two paths, and only the second carries a fill
            // attribute.
            template.LoadXml("<svg><g id='508_crown'><path d='M0 0'/><path d='M1 1' fill='#FFFFFF'/></g></svg>");

            var viewModel = FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            object[] arguments = { colours, Caries, "508", template, (int)DentitionType.Permanent, new List<ToothColor>() };
            typeof(AddDentalChartViewModel).GetMethod("fillToothColor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, arguments);

            // The second path's fill must become the crown colour #FF0000, so colouring reaches
            // the paths inside the group.
            Assert.Equal("#FF0000", template.SelectSingleNode("//*[@id='508_crown']/path[2]").Attributes["fill"].Value);
        }

        [Fact]
        public void ChartReadBackForRedrawNamesItsDiagnosisAndProcedureAsCreateImageComparesThem()
        {
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName);
            var tooth = new DentalChartDetail
            {
                Tooth = 108,
                DiagnosisDetails = new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail { DiagProcID = Caries, ToothNumber = 108, Type = DiagnosisProcedureType.Diagnosis } },
                ProcedureDetails = new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail { DiagProcID = Guid.NewGuid(), ToothNumber = 108, Type = DiagnosisProcedureType.Procedure } },
            };
            var chart = new DentalChart { PatientID = Guid.NewGuid(), SpeciesID = 1, DentalChartDetails = new List<DentalChartDetail> { tooth } };
            SaveDentalChartProxy saved = APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);

            // Copy and autosave list each entry by its Type's text; CreateImage colours "Diagnosis" entries from the diagnosis colours.
            var viewModel = FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            // listDentalCharts is private; reflection calls it with the saved id and casts its
            // result to DentalChart, the object a redraw starts from.
            var read = (DentalChart)typeof(AddDentalChartViewModel).GetMethod("listDentalCharts", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, new object[] { saved.ID });
            // The chart was saved with one tooth, so the read-back must hold exactly one detail
            // row.
            DentalChartDetail readTooth = read.DentalChartDetails.Single();
            // Each list keeps its own single entry, and the entry's Type must render as its name
            // rather than a number.
            Assert.Equal("Diagnosis", readTooth.DiagnosisDetails.Single().Type.ToString());
            Assert.Equal("Procedure", readTooth.ProcedureDetails.Single().Type.ToString());
        }

        [Fact]
        public void ToothsDiagnosisPopupListsTheCategoriesOfTheDentalDiagnoses()
        {
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName);
            var viewModel = (AddDentalChartViewModel)FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            // The uninitialized view model has no state, so the private list-type field is set to
            // "Diagnosis" before the private method that fills the categories runs.
            typeof(AddDentalChartViewModel).GetField("pListType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, "Diagnosis");
            typeof(AddDentalChartViewModel).GetMethod("UpdateAbbreviationByChartTypeID121", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);

            // Expected categories in order: "ALL" first, then the two dental diagnosis categories.
            Assert.Equal(new[] { "ALL", "Dental diagnoses", "Tooth status" }, viewModel.DiagnosisCategorylist.Select(c => c.CategoryName));
        }

        [Fact]
        public void DataAnalysisDiagnosisPickerOffersThePracticesDentalDiagnoses()
        {
            // The search reads the view's controls and sets the wait cursor (WPF); the picker runs without them.
            // It lists the practice's diagnoses that sign-in loads (Login's call), not its procedures.
            PortalApiFixture.SignIn(ListDentalChartViewModel.ScreenName).DiagnosisProcedure = APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_COMMAN_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.AuthorizationServer);
            var analysis = new DataAnalysisViewModel();
            // Running the command with no parameter fills Choices from the diagnosis list set on
            // the signed-in user above.
            analysis.SelectDiagnosisCommand.Execute(null);
            // TBT must be offered and X must not, so Choices is a selection from that list, not a
            // copy of all of it.
            Assert.Contains(analysis.Choices, d => d.Abbreviation == "TBT");
            Assert.DoesNotContain(analysis.Choices, d => d.Abbreviation == "X");
        }

        [Fact]
        public void ToothDetailsRoundTripKeepsOnlyTeethThatHoldData()
        {
            var chart = new DentalChart
            {
                DentalChartDetails = new List<DentalChartDetail>
                {
                    new DentalChartDetail { Tooth = 101, BuccalPAL = "3", MobilityID = 2 },
                    new DentalChartDetail { Tooth = 204 },
                    new DentalChartDetail { Tooth = 999, MesialPAL = "1" },
                },
            };

            // Reading ToothDetails turns the rows into grids with a column per tooth; for example,
            // the Buccal row's Tooth101PAL holds tooth 101's BuccalPAL of "3".
            DentalChartToothDetails grid = chart.ToothDetails;
            Assert.Equal("3", grid.PALPPDDetails.Single(p => p.FieldType == PALPPDType.Buccal).Tooth101PAL);

            // Tooth 305 had no row before; a value written in its Distal PPD column must create
            // one.
            grid.PALPPDDetails.Single(p => p.FieldType == PALPPDType.Distal).Tooth305PPD = "4";
            // Assigning the grid back rebuilds DentalChartDetails. Tooth 101 keeps its data and
            // 305 is added. Tooth 204 held nothing and is dropped, and 999 is dropped as well,
            // even though it held a MesialPAL.
            chart.ToothDetails = grid;

            // Only 101 and 305 remain, in that order.
            Assert.Equal(new[] { 101, 305 }, chart.DentalChartDetails.Select(d => d.Tooth));
            DentalChartDetail first = chart.DentalChartDetails[0];
            Assert.Equal("3", first.BuccalPAL);
            // MobilityID lives outside the PAL/PPD rows, yet it must survive the round trip as
            // well.
            Assert.Equal(2, first.MobilityID);
            Assert.Equal("4", chart.DentalChartDetails[1].DistalPPD);
        }

        [Fact]
        public void ToothDetailsKeepsTeethWithOnlyADiagnosisAndIgnoresAGridWithoutRows()
        {
            var chart = new DentalChart { DentalChartDetails = new List<DentalChartDetail>() };
            DentalChartToothDetails grid = chart.ToothDetails;
            // Tooth 410 gets a diagnosis list holding one empty entry and nothing else; that alone
            // must be enough to keep the tooth.
            grid.OtherDetails.Single(o => o.FieldType == OtherDetailType.Diagnosis).Tooth410DiagProcDetails =
                new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail() };
            chart.ToothDetails = grid;
            Assert.Equal(410, chart.DentalChartDetails.Single().Tooth);

            List<DentalChartDetail> kept = chart.DentalChartDetails;
            // A grid whose PALPPDDetails is empty and whose other rows are unset must leave the
            // chart's details alone.
            chart.ToothDetails = new DentalChartToothDetails { PALPPDDetails = new List<DentalChartPALPPDDetail>() };
            // Assert.Same checks that it is the very same list instance, not a rebuilt list with
            // equal contents.
            Assert.Same(kept, chart.DentalChartDetails);
        }
    }
}
