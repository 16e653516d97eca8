using System;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// The readings of an anaesthetic monitoring chart at one time. The first three members (ID,
    /// ChartID, Time) are the first three columns of the report's time table, in that order.
    /// </summary>
    public class AnaestheticChartTimeDetailProxy
    {
        public Guid ID { get; set; }
        public Guid ChartID { get; set; }

        /// <summary>
        /// The reading's time as "MM-dd-yyyy HH:mm:ss".
        /// </summary>
        public string Time { get; set; }
        public string InhalantPercentage { get; set; }
        public string Oxygen { get; set; }
        public string Temperature { get; set; }
        public string CRI1Value { get; set; }
        public string CRI2Value { get; set; }
        public string Notes { get; set; }
    }
}
