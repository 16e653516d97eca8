using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels.Chart;
using Xunit;

namespace EVVETIA.Tests.Charts
{
    /// <summary>
    /// The dental chart's diagnosis and procedure popup, as a tooth's D or P button opens it, and the
    /// data analysis's filters.
    /// </summary>
    [Collection("PortalApi")]
    public class DentalChartReviewTests
    {
        [Fact]
        public void ToothsDiagnosisPopupListsTheCategoriesOfTheDentalDiagnoses()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), RoleBitValue = 1 });
            var viewModel = (AddDentalChartViewModel)FormatterServices.GetUninitializedObject(typeof(AddDentalChartViewModel));
            typeof(AddDentalChartViewModel).GetField("pListType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, "Diagnosis");
            typeof(AddDentalChartViewModel).GetMethod("UpdateAbbreviationByChartTypeID121", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);

            Assert.Equal(new[] { "ALL", "Dental diagnoses" }, viewModel.DiagnosisCategorylist.Select(c => c.CategoryName));
        }

        [Fact]
        public void DataAnalysisSexButtonsFindThePatientsOfThatSex()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), RoleBitValue = 1 });
            string breed = "Breed" + Guid.NewGuid().ToString("N");
            var patient = new PatientModel { ID = Guid.NewGuid(), PatientName = "Rex", SpeciesID = 1, Breed = breed, Sex = "Male Neutered" };
            APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Patient.SAVE_PATIENT, patient, SourceIdenfifier.App);
            var caries = new DentalChartDiagProcDetail { DiagProcID = new Guid("6d0e7a10-0000-4000-8000-000000000001") };
            var chart = new DentalChart { PatientID = patient.ID, Date = DateTime.Today, DentalChartDetails = [new DentalChartDetail { Tooth = 108, DiagnosisDetails = [caries] }] };
            APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);

            Func<string, int> found = sex =>
            {
                dynamic filter = new ExpandoObject();
                filter.breed = breed;
                filter.sex = sex;
                return APIHelper<List<DataAnalysisDetailModel>>.GetJsonAsync(ServiceRouteData.App.Patient.DATA_ANALYSIS_DETAILS, SourceIdenfifier.App, (object)filter).Count;
            };
            Assert.Equal(1, found(((int)Sex.Male_Neutered).ToString()));
            Assert.Equal(0, found(((int)Sex.Male).ToString()));
        }
    }
}
