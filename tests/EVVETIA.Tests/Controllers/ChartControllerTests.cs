using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Tests.Api;
using Xunit;
using AnaestheticAdd = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.Add;
using AnaestheticChartDetail = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.ChartDetail;
using AnaestheticList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.List;
using DentalChartList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List;

namespace EVVETIA.Tests.Controllers
{
    /// <summary>
    /// The chart controllers of part 003, signed in as the program signs in, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class ChartControllerTests
    {
        private static void SignIn(int roleBit, Guid clientId, string screen, RolePermission access)
        {
            PortalApiFixture.SignIn(new LogonModel
            {
                ID = Guid.NewGuid(),
                RoleBitValue = roleBit,
                ClientID = clientId,
                RefVatId = Guid.NewGuid(),
                Permissions = new List<ScreenRolePermissionModel>
                {
                    new ScreenRolePermissionModel { ScreenName = screen, RoleAccessValue = (int)access, ViewRecord = 1, EditRecord = 1, DeleteRecord = 0 },
                },
            });
        }

        private static void SaveDentalChart(Guid clientId)
        {
            var chart = new DentalChart { PatientID = Guid.NewGuid(), ClientID = clientId.ToString() };
            Assert.True(APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart, SourceIdenfifier.App).Status);
        }

        [Fact]
        public void DentalChartListIsLimitedToTheClientUnlessTheRoleReachesAllRecords()
        {
            Guid own = Guid.NewGuid(), other = Guid.NewGuid();
            SaveDentalChart(own);
            SaveDentalChart(other);

            SignIn(32, own, "_ListDentalChart", RolePermission.RelatedRecords);
            List<DentalChart> limited = new DentalChartList("_ListDentalChart").GetOnDemandList(1, 50);
            Assert.Equal(new[] { own.ToString() }, limited.Select(c => c.ClientID));

            SignIn(32, own, "_ListDentalChart", RolePermission.AllRecords);
            List<DentalChart> all = new DentalChartList("_ListDentalChart").GetOnDemandList(1, 50);
            Assert.Contains(all, c => c.ClientID == other.ToString());
        }

        [Fact]
        public void AnaestheticChartIsSavedListedAndReadInDetail()
        {
            SignIn(4, Guid.Empty, "_AnestheticMonitoringChart", RolePermission.AllRecords);
            Application.Current.Properties["LocalTimeZone"] = "UTC";
            var chart = new AnestheticMonitoringChart { PatientID = Guid.NewGuid(), VetID = Guid.NewGuid(), Date = new DateTime(2026, 12, 13) };

            AnestheticMonitoringChart saved = new AnaestheticAdd("_AnestheticMonitoringChart").Save(chart);
            Assert.NotEqual(Guid.Empty, saved.ID);

            AnestheticMonitoringChart listed = new AnaestheticList("_AnestheticMonitoringChart").GetList().Single(c => c.ID == saved.ID);
            Assert.Equal("13/12/2026", listed.FormattedDate);
            Assert.Equal(Visibility.Visible, listed.IsEdit);
            Assert.Equal(Visibility.Collapsed, listed.IsDelete);

            AnestheticMonitoringChart detail = new AnaestheticChartDetail().GetChartByID(saved.ID);
            Assert.Equal(chart.PatientID, detail.PatientID);
        }

        [Fact]
        public void AnaestheticTimeGridRunsThreeHoursInFiveMinuteSteps()
        {
            List<DateTime> slots = new AnaestheticChartDetail().GetTimeList(new DateTime(2026, 12, 13, 10, 0, 0));

            Assert.Equal(37, slots.Count);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 5, 0), slots[1]);
            Assert.Equal(new DateTime(2026, 12, 13, 13, 0, 0), slots.Last());
        }
    }
}
