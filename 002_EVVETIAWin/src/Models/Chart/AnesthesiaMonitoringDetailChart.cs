using System;

namespace EVVETIA.Win.Models.Chart
{
    /// <summary>
    /// One row of the anaesthetic monitoring chart's time grid (_AddAnestheticMonitoringDetailChart):
    /// the time of the readings and the row's note.
    /// </summary>
    public class AnesthesiaMonitoringDetailChart
    {
        /// <summary>
        /// The row's saved record; empty while the row is new.
        /// </summary>
        public Guid ID { get; set; }

        public DateTime Time { get; set; }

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
