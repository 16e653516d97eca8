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
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Chart;
using Xunit;
using DentalChartList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List;

namespace EVVETIA.Tests.Charts
{
    /// <summary>
    /// The dental chart against the web API stand-in: saved, listed, searched, locked, coloured and analysed.
    /// </summary>
    [Collection("PortalApi")]
    public class DentalChartFlowTests
    {
        private static readonly Guid Caries = new Guid("6d0e7a10-0000-4000-8000-000000000001");

        /// <summary>Signs in, stores a patient and saves a chart of it with caries on tooth 108, twice.</summary>
        private static SaveDentalChartProxy SaveChartTwice(string patientName, string breed)
        {
            PortalApiFixture.SignIn(new LogonModel
            {
                ID = Guid.NewGuid(),
                RoleBitValue = 1,
                Permissions = new List<ScreenRolePermissionModel> { new ScreenRolePermissionModel { ScreenName = "_ListDentalChart", RoleAccessValue = (int)RolePermission.AllRecords, ViewRecord = 1 } },
            });
            Application.Current.Properties["LocalTimeZone"] = "UTC";
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = patientName, SpeciesID = 1, Breed = breed, DOB = new DateTime(2020, 1, 1) };
            Assert.True(APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Patient.SAVE_PATIENT, patient, SourceIdenfifier.App).Status);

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
            chart.ID = first.ID;
            SaveDentalChartProxy second = APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);
            Assert.Equal(first.ID, second.ID);
            Assert.Equal(first.NoteID, second.NoteID);
            return second;
        }

        [Fact]
        public void ChartSavedTwiceIsOneChartListedAndFoundWithItsPatientsName()
        {
            string name = "Rex " + Guid.NewGuid().ToString("N");
            SaveDentalChartProxy saved = SaveChartTwice(name, "Beagle");
            Assert.NotEqual(Guid.Empty, saved.NoteID);

            DentalChartTiles tile = new DentalChartList(ListDentalChartViewModel.ScreenName).Search(name).Single();
            Assert.Equal(saved.ID, tile.ID);
            Assert.Single(new DentalChartList(ListDentalChartViewModel.ScreenName).GetList(), t => t.PatientName == name);
        }

        [Fact]
        public void LockSavesTheLockDateOfTheChartTheLockPopupNamed()
        {
            string name = "Tom " + Guid.NewGuid().ToString("N");
            SaveDentalChartProxy saved = SaveChartTwice(name, "Boxer");
            Application.Current.Properties["LockRecordID"] = saved.ID;

            Assert.Equal(ResponseProxyStatus.Success, new DentalChartList(ListDentalChartViewModel.ScreenName).Lock(DateTime.Today.AddDays(-1)));
            Assert.False(new DentalChartList(ListDentalChartViewModel.ScreenName).Search(name).Single().LockDateVisible);
        }

        [Fact]
        public void DiagnosisColourFillsThatToothsCrownInTheQuadrantTemplate()
        {
            dynamic type = new ExpandoObject();
            type.diagnosisProcedureType = 0;
            List<DiagnosisProcedureColorDetail> colours = APIHelper<List<DiagnosisProcedureColorDetail>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.Bone_STD, type);
            DiagnosisProcedureColorDetail caries = colours.Single(c => c.ID == Caries);

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "EVVETIA.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            var template = new XmlDocument();
            template.Load(Path.Combine(root, "002_EVVETIAWin", "System", "Image", "DentalChart", "CDMaxR.svg"));

            var viewModel = FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            object[] arguments = { colours, Caries, "508", template, (int)DentitionType.Permanent, new List<ToothColor>() };
            typeof(AddDentalChartViewModel).GetMethod("fillToothColor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, arguments);

            Assert.Equal(caries.CrownColorCode, template.SelectSingleNode("//*[@id='508_crown']").Attributes["fill"].Value);
            Assert.Equal("#FFFFFF", template.SelectSingleNode("//*[@id='507_crown']").Attributes["fill"].Value);
        }

        [Fact]
        public void DataAnalysisFindsTheChartsFindingsMatchingTheSearch()
        {
            string breed = "Breed" + Guid.NewGuid().ToString("N");
            SaveDentalChartProxy saved = SaveChartTwice("Fido", breed);

            dynamic filter = new ExpandoObject();
            filter.diagnosis = "CA";
            filter.procedure = string.Empty;
            filter.species = "1";
            filter.breed = breed;
            List<DataAnalysisDetailModel> found = APIHelper<List<DataAnalysisDetailModel>>.GetJsonAsync(ServiceRouteData.App.Patient.DATA_ANALYSIS_DETAILS, SourceIdenfifier.App, (object)filter);

            DataAnalysisSummary row = DataAnalysisViewModel.Summarize(found).Single();
            Assert.Equal("CA", row.Abbreviation);
            Assert.Equal(1, row.ChartCount);
            Assert.Equal(saved.ID, found.Single().ChartID);
            Assert.Equal(78, found.Single().AgeInMonths);

            // The diagnosis picker lists the practice's diagnoses that sign-in loads (Login's call), not its procedures.
            ((UserSetting)Application.Current.Properties["UserSetting"]).DiagnosisProcedure = APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_COMMAN_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.AuthorizationServer);
            var analysis = new DataAnalysisViewModel();
            analysis.SelectDiagnosisCommand.Execute(null);
            Assert.Contains(analysis.Choices, d => d.Abbreviation == "TBT");
            Assert.DoesNotContain(analysis.Choices, d => d.Abbreviation == "X");
        }
    }
}
