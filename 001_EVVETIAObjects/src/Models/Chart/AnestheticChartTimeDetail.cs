using System;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// The readings of an anaesthetic monitoring chart at one point in time.
    /// </summary>
    public class AnestheticChartTimeDetail
    {
        public Guid ID { get; set; }

        public Guid ChartID { get; set; }

        public DateTime Time { get; set; }
    }
}
