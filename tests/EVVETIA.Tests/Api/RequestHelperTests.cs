using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Objects.Proxies.User;
using Xunit;

namespace EVVETIA.Tests.Api
{
    /// <summary>
    /// APIHelper through RequestHelper against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class RequestHelperTests
    {
        private static Guid SaveChart(string occlusion)
        {
            var chart = new DentalChart { PatientID = Guid.NewGuid(), Occlusion = occlusion, Date = new DateTime(2026, 12, 1) };
            ResponseProxy saved = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart, SourceIdenfifier.App);
            Assert.True(saved.Status);
            return Guid.Parse(saved.Data.ToString());
        }

        [Fact]
        public void SavedChartIsReadBackByItsId()
        {
            Guid id = SaveChart("Class II");

            dynamic query = new ExpandoObject();
            query.dentalChartId = id;
            DentalChart read = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.App, query);

            Assert.Equal(id, read.ID);
            Assert.Equal("Class II", read.Occlusion);
            Assert.Equal(new DateTime(2026, 12, 1), read.Date);
        }

        [Fact]
        public void RouteParametersGoInThePath()
        {
            Guid id = SaveChart("Class III");

            DentalChart read = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.App, new[] { id.ToString() });

            Assert.Equal("Class III", read.Occlusion);
        }

        [Fact]
        public void UploadedFileComesBackAsAResult()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, "x-ray notes");
            try
            {
                var files = new List<FileProxy> { new FileProxy { FileName = "notes.txt", Path = path, Type = "text/plain" } };
                List<FileResultProxy> results = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, files, SourceIdenfifier.App);

                FileResultProxy result = Assert.Single(results);
                Assert.Equal("notes.txt", result.FileName);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SignInChecksThePassword()
        {
            var logon = new LogonProxy { Email = "vet@practice.example", Password = EVVETIAHelper.GetMD5HashData("vet-pass"), IsApp = true };
            LogonResponseProxy accepted = APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logon, SourceIdenfifier.App);
            Assert.Equal("vet@practice.example", accepted.User.Email);

            logon.Password = EVVETIAHelper.GetMD5HashData("wrong");
            LogonResponseProxy refused = APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logon, SourceIdenfifier.App);
            Assert.False(refused.Response.Status);
            Assert.Null(refused.User);
        }

        [Fact]
        public void FailedCallGivesNull()
        {
            ResponseProxy answer = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, new DentalChart(), SourceIdenfifier.App, baseUrl: "http://127.0.0.1:9");

            Assert.Null(answer);
        }
    }
}
