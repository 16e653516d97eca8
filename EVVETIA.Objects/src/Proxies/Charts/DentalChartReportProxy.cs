using System;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// What the chart service needs to build the PDF report of a saved dental chart: the chart,
    /// the practice and its logo, the user's chart settings, the notes and who signs the PDF.
    /// </summary>
    public class DentalChartReportProxy
    {
        public Guid ChartID { get; set; }

        public Guid PracticeID { get; set; }

        public string PracticeLogoFilePath { get; set; }

        /// <summary>
        /// Whether the report records an added or a changed chart.
        /// </summary>
        public ActionType ActionType { get; set; }

        /// <summary>
        /// True when the chart is a copy of another chart (DuplicateChartID).
        /// </summary>
        public bool IsDuplicate { get; set; }

        public Guid DuplicateChartID { get; set; }

        public DateTime? CreationDate { get; set; }

        public string DateFormat { get; set; }

        public bool IsAuditLogEntry { get; set; }

        public bool IsDentalChartSettings { get; set; }

        public string Notes { get; set; }

        public string PdfSignatureBy { get; set; }

        /// <summary>
        /// The chart settings (which scores are charted) of the user who saved the chart.
        /// </summary>
        public UserSetting UserSetting { get; set; }
    }
}
