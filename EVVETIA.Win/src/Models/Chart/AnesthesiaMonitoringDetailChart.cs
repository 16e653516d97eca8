using EVVETIA.Objects.Models.Chart;

namespace EVVETIA.Win.Models.Chart
{
    /// <summary>
    /// One row of the anaesthetic monitoring chart's time grid (_AddAnestheticMonitoringDetailChart):
    /// the time and readings of the row (saved as they are) and the row's note.
    /// </summary>
    public class AnesthesiaMonitoringDetailChart : AnestheticChartTimeDetail
    {
        public AnesthesiaMonitoringDetailChart()
        {
        }

        /// <summary>
        /// A row holding what was saved at that time.
        /// </summary>
        public AnesthesiaMonitoringDetailChart(AnestheticChartTimeDetail saved)
        {
            foreach (var property in typeof(AnestheticChartTimeDetail).GetProperties())
            {
                property.SetValue(this, property.GetValue(saved));
            }
        }

        /// <summary>
        /// The time as the grid's first column shows it (24-hour clock, e.g. "13:05").
        /// </summary>
        public string DisplayTime
        {
            get { return Time.ToString("HH:mm"); }
        }

        public string Notes { get; set; }
    }
}
