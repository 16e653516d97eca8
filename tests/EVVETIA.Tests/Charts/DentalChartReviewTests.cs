using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using EVVETIA.Objects.Models.User;
using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels.Chart;
using Xunit;

namespace EVVETIA.Tests.Charts
{
    /// <summary>
    /// The dental chart's diagnosis and procedure popup, as a tooth's D or P button opens it.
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
    }
}
