using System.Collections.Generic;
using EVVETIA.Objects.Models.Chart;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// An occlusal dental chart as the chart service returns it for a report: the chart rows and
    /// the chart's diagnosis and procedure codes.
    /// </summary>
    public class OcclusalDentalChartProxy
    {
        public List<DentalChart> Dental { get; set; }
        public int DentitionID { get; set; }

        /// <summary>
        /// Diagnosis codes, each starting with its three-digit tooth number.
        /// </summary>
        public List<string> Diagnosis { get; set; }

        /// <summary>
        /// Procedure codes, each starting with its three-digit tooth number.
        /// </summary>
        public List<string> Procedure { get; set; }
    }
}
