/*
 * Checks APIHelper's two results: a dental chart saved through the shared fixture comes back by
 * its returned id with its fields intact, and a post that cannot reach a server yields null.
 */
using System;
using System.Dynamic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies;
using Xunit;

namespace EVVETIA.Tests.Api
{
    /// <summary>
    /// APIHelper through RequestHelper against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class RequestHelperTests
    {
        [Fact]
        public void SavedChartIsReadBackByItsId()
        {
            var chart = new DentalChart { PatientID = Guid.NewGuid(), Occlusion = "Class II", Date = new DateTime(2026, 12, 1) };
            Guid id = PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);

            dynamic query = new ExpandoObject();
            query.dentalChartId = id;
            // The id the save returned is the only key the read is given, so the asserts below
            // prove the save and the read meet on the same chart.
            DentalChart read = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.App, query);

            Assert.Equal(id, read.ID);
            Assert.Equal("Class II", read.Occlusion);
            Assert.Equal(new DateTime(2026, 12, 1), read.Date);
        }

        [Fact]
        public void FailedCallGivesNull()
        {
            // The baseUrl argument sends this post to port 9 on the local host, where no answer is
            // expected, so the test pins a failed call to a null result rather than an exception.
            ResponseProxy answer = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, new DentalChart(), SourceIdenfifier.App, baseUrl: "http://127.0.0.1:9");

            Assert.Null(answer);
        }
    }
}
