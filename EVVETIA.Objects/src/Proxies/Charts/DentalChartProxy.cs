using System.Collections.Generic;
using EVVETIA.Objects.Models.Chart;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// A dental chart as the chart service returns it for a report: the chart rows, the per-tooth
    /// readings and details, and the chart's diagnosis and procedure codes.
    /// </summary>
    public class DentalChartProxy
    {
        public List<DentalChart> Dental { get; set; }
        public List<DentalChartDetailsProxy> PALPPD { get; set; }
        public List<DentalOtherDetails> OtherDetailDiagnosis { get; set; }
        public List<DentalOtherDetails> OtherDetailProcedure { get; set; }
        public List<DentalChartMasterDetailsProxy> MasterOtherDetailDiagnosisProcedure { get; set; }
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
