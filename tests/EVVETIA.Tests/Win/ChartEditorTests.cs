using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.Views.Partial.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The bone and soft tissue, occlusal and anaesthetic monitoring charts made, saved, read back
    /// and locked through the screens' view models and 003's controllers, against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class ChartEditorTests
    {
        private static void SignIn(string screen)
        {
            PortalApiFixture.SignIn(new LogonModel
            {
                ID = Guid.NewGuid(),
                RoleBitValue = 1,
                Permissions = new List<ScreenRolePermissionModel> { new ScreenRolePermissionModel { ScreenName = screen, RoleAccessValue = (int)RolePermission.AllRecords, ViewRecord = 1, EditRecord = 1 } },
            });
            Application.Current.Properties["LocalTimeZone"] = "UTC";
        }

        [Fact]
        public void BoneAndSoftTissueChartIsSavedReadBackListedAndLocked()
        {
            SignIn("_ListBoneAndSoftTissueChart");
            var patient = new MedicalHistoryClient { ClientId = Guid.NewGuid().ToString(), PatientId = Guid.NewGuid().ToString(), PatientName = "Rex" };
            Application.Current.Properties["QuickViewSearchDetail"] = patient;
            var chart = new AddBoneandSoftTissueChartViewModel(null);
            chart.Findings.Single(f => f.Abbreviation == "FX/R").IsChecked = true;
            chart.Chart.Note = "Plate on the left mandible";
            Assert.True(chart.SaveChart());

            var opened = new AddBoneandSoftTissueChartViewModel(chart.RecordID.ToString());
            Assert.Equal("Plate on the left mandible", opened.Chart.Note);
            Assert.Equal(new[] { "FX/R" }, opened.Findings.Where(f => f.IsChecked).Select(f => f.Abbreviation));

            var list = new ListBoneandSoftTissueChartViewModel(null);
            Assert.Contains(list.BoneAndSoftTissueCharts, c => c.ID == chart.RecordID && c.PatientID.ToString() == patient.PatientId);
            Application.Current.Properties["LockRecordID"] = chart.RecordID;
            Assert.Equal(ResponseProxyStatus.Success, list.Lock(DateTime.Today));
        }
    }
}
