using System;
using EVVETIA.Win.ReportModels;

namespace EVVETIA.Win.Models.Chart
{
    /// <summary>
    /// A dental chart of a patient as the chart screens hand it to the dental chart reports: the
    /// chart, its patient, its dentition and its notes.
    /// </summary>
    public class DentalChartModels : IDentalChartRpt
    {
        public Guid ChartID { get; set; }
        public Guid PatientID { get; set; }
        public int DentitionID { get; set; }
        public string Notes { get; set; }

        // What the occlusal chart screen (_EditOcclusalDentalChart) shows of the chart.
        public string PatientCode { get; set; }
        public string PatientName { get; set; }
        public string ClientID { get; set; }
        public string ClientName { get; set; }
        public string VetName { get; set; }
        public DateTime Date { get; set; }
        public int SpeciesID { get; set; }
        public string DentitionType { get; set; }

        /// <summary>
        /// True when the chart's controls are enabled (the chart may be edited).
        /// </summary>
        public bool IsViewOnly { get; set; }

        // What the dental summary chart list (DentalSummaryChartViewModel) shows and hands on.
        public DateTime ModifiedDate { get; set; }
        public string ClientLastName { get; set; }
        public Guid VetID { get; set; }
        public Guid NotesID { get; set; }
        public string Alert { get; set; }
        public string ClientAlert { get; set; }
        public bool IsDisplayAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }

        /// <summary>
        /// Visible when the patient or the client carries an alert that is to be shown.
        /// </summary>
        public System.Windows.Visibility IsExclamation { get; set; }

        /// <summary>
        /// Visible when the user may open the chart's report.
        /// </summary>
        public System.Windows.Visibility IsReport { get; set; }

        /// <summary>
        /// The files of the chart's note (the occlusal image among them).
        /// </summary>
        public System.Collections.Generic.List<EVVETIA.Objects.Models.FileModel> FileDetails { get; set; }

        /// <summary>
        /// The chart's date as the report titles show it (month-day-year).
        /// </summary>
        public string FormattedDate => Date.ToString("MM-dd-yyyy");
    }
}
