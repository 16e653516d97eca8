using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// One finding the data analysis search returns (Get_DataAnalysisDetails): a diagnosis or
    /// procedure abbreviation recorded on one tooth of one chart of a patient, with the record it
    /// stands in.
    /// </summary>
    public class DataAnalysisDetailModel : BaseClass
    {
        public Guid PatientID { get; set; }
        public Guid ChartID { get; set; }

        /// <summary>
        /// Abbreviation of the diagnosis or procedure.
        /// </summary>
        public string Abbreviation { get; set; }

        public int ToothNumber { get; set; }

        /// <summary>
        /// Date of the record (chart) the finding is in.
        /// </summary>
        public DateTime Date { get; set; }

        public string RecordType { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// The patient's age in months on the record's date.
        /// </summary>
        public int AgeInMonths { get; set; }
    }
}
