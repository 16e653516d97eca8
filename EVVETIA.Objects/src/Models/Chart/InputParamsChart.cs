using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// What a save of an anaesthetic chart's timed readings sends: the chart, its CRI drugs, the
    /// temperature unit and the readings.
    /// </summary>
    public class InputParamsChart
    {
        public Guid ChartID { get; set; }
        public int CRI1ID { get; set; }
        public int CRI2ID { get; set; }
        public int TemperatureUOMID { get; set; }
        public Guid ModifiedBy { get; set; }
        public List<AnestheticChartTimeDetail> ChartTimeDetailsList { get; set; }
    }
}
