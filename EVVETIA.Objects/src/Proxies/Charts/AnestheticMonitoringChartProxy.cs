using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// An anaesthetic monitoring chart as the chart service returns it for a report: its header
    /// and its timed readings.
    /// </summary>
    public class AnestheticMonitoringChartProxy
    {
        public List<AnestheticMonitoringProxy> AnestheticMonitoring { get; set; }
        public List<AnaestheticChartTimeDetailProxy> AnaestheticChartTimeDetail { get; set; }
    }
}
