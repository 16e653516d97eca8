using System;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// One drug row (premedication or induction) of an anaesthetic monitoring chart.
    /// </summary>
    public class AnestheticChartDetail
    {
        public Guid ID { get; set; }

        public Guid ChartID { get; set; }
    }
}
