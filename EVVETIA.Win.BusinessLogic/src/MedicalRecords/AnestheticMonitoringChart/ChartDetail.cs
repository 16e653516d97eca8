/*
 * Wraps anesthetic monitoring chart calls to the NOVAX service through APIHelper, passing a
 * dynamic parameter object or a model and returning the deserialized reply. Lookups and the
 * first-time status update use GetJsonAsync, and chart saves use PostJsonAsync. GetTimeList makes
 * no service call and builds the chart's time axis locally. The class keeps no fields and relies
 * on BaseController for CurrentUser.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using System.Dynamic;

namespace EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart
{
    public class ChartDetail : BaseController
    {
        public ChartDetail(string screenName = null)
            : base(screenName)
        {

        }

        public ListCommonIdModel GetDiagnosisCategory()
        {
            dynamic inputParams = new ExpandoObject();
            // The dropdown is requested for the current user's weight unit.
            inputParams.UomID = CurrentUser.WeightUOMID;
            ListCommonIdModel result = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_CRI_DROPDOWN, SourceIdenfifier.NOVAX, inputParams);
            // ID 99999 marks the "Add" entry, inserted at index Math.Min(5, Count): a 3-item list
            // gets it at the end, an 8-item list at position 5. An empty list, or one already
            // starting with 99999, is returned unchanged.
            if (result.Count > 0 && result[0].ID != 99999)
                result.Insert(Math.Min(5, result.Count), new CommonIdModel { Name = "Add", ID = 99999 });
            return result;
        }

        public List<DateTime> GetTimeList(DateTime time)
        {
          
            DateTime start = time;
            DateTime end = time.AddHours(3);
            int intervalMinutes = 5;
            var timeList = new List<DateTime>();
            // From 10:00 the loop adds 10:00 through 12:55 (36 entries) and stops when start
            // equals 13:00. The line after it then adds 13:00 once, giving 37 points.
            while (start < end)
            {
                timeList.Add(start);
                start = start.AddMinutes(intervalMinutes);
            }
            timeList.Add(end);
            return timeList;
        }

        public EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart GetChartByID(Guid chartID)
        {
            dynamic inputParams = new ExpandoObject();
            inputParams.ChartId = chartID;
            var result = APIHelper<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_ANESTHETIC_CHART_BY_ID, SourceIdenfifier.NOVAX, inputParams);
            return result;
        }

        public ResponseProxy UpdateFirstTimeStatus(Guid chartID)
        {
            dynamic inputParams = new ExpandoObject();
            inputParams.id = chartID;
            var result = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Chart.UPDATE_ISFIRSTTIMESAVE_STATUS, SourceIdenfifier.NOVAX, inputParams);
            return result;
        }
        public ResponseProxy SaveChartTimeDetails(Guid chartID, int crt1ID, int crt2ID, int TemperatureUOMID, List<AnestheticChartTimeDetail> chartDetails)
        {
            dynamic inputParams = new ExpandoObject();
            inputParams.ChartID = chartID;
            inputParams.CRI1ID = crt1ID;
            inputParams.CRI2ID = crt2ID;
            inputParams.TemperatureUOMID=TemperatureUOMID;
            // ModifiedBy is filled from the logged-in user, so callers do not supply it.
            inputParams.ModifiedBy = CurrentUser.CurrentUser.ID;
            inputParams.ChartTimeDetailsList = chartDetails;
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_ANESTHETIC_CHART_TIME_DETAILS, inputParams, SourceIdenfifier.NOVAX);
            return result;
        }

        public ResponseProxy SaveChartTimeDetails(InputParamsChart chartDetails)
        {
            // This posts to the same route as the overload above, but the caller's object is sent
            // as-is and nothing such as ModifiedBy is added here.
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_ANESTHETIC_CHART_TIME_DETAILS, chartDetails, SourceIdenfifier.NOVAX);
            return result;
        }
    }
}
