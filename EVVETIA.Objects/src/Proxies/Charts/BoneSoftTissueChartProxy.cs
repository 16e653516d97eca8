using System.Collections.Generic;
using EVVETIA.Objects.Models.Chart;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// A bone and soft tissue chart as the chart service returns it for a report: the chart rows
    /// and its diagnoses and procedures.
    /// </summary>
    public class BoneSoftTissueChartProxy
    {
        public List<BoneSoftTissueChart> BoneSoftTissue { get; set; }
        public List<BoneSoftTissueChartRecordProxy> Diagnosis { get; set; }
        public List<BoneSoftTissueChartRecordProxy> Procedure { get; set; }
    }
}
