using System;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// One bone and soft tissue chart as the chart lists show it: the chart, its patient, client
    /// and vet, and its dates.
    /// </summary>
    public class BoneSoftTissueChart : BaseClass
    {
        public Guid ID { get; set; }
        public Guid PatientID { get; set; }
        public Guid ClientID { get; set; }
        public Guid VetID { get; set; }

        /// <summary>
        /// The chart's date (the day it was made for).
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Date in the signed-in user's date format, set by the screen that lists the chart.
        /// </summary>
        public string FormattedDate { get; set; }

        public string PatientName { get; set; }
        public string ClientName { get; set; }
        public string VetName { get; set; }

        // Read by the bone and soft tissue report (its table columns and the report view).
        public string PatientCode { get; set; }
        public string ClientLastName { get; set; }
        public int SpeciesID { get; set; }
        public int DentitionID { get; set; }
        public string Note { get; set; }
        public Guid? ChartFileID { get; set; }

        /// <summary>
        /// Path of the chart's jaw image file.
        /// </summary>
        public string FilePath { get; set; }
        public EVVETIA.Objects.Models.Patient.NotesModel NoteDetail { get; set; }
    }
}
