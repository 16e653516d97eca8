using System;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// The header of an anaesthetic monitoring chart as the report shows it: patient, client and
    /// vet, the induction time, the units and the CRI labels, and the notes.
    /// </summary>
    public class AnestheticMonitoringProxy
    {
        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public Guid PatientID { get; set; }
        public Guid ClientID { get; set; }
        public Guid VetID { get; set; }
        public DateTime Date { get; set; }
        public DateTime InductionTime { get; set; }
        public string PatientName { get; set; }
        public string PatientCode { get; set; }
        public string ClientName { get; set; }
        public string ClientLastName { get; set; }
        public string VetName { get; set; }

        /// <summary>
        /// The practice's weight unit (kg when empty).
        /// </summary>
        public string PracticeUOM { get; set; }

        /// <summary>
        /// 423 is degrees Celsius; any other value is Fahrenheit.
        /// </summary>
        public int Temperature_UOM_ID { get; set; }

        /// <summary>
        /// Label of the first constant-rate infusion, a format with {0} for the weight unit.
        /// </summary>
        public string CRI1 { get; set; }

        /// <summary>
        /// Label of the second constant-rate infusion, a format with {0} for the weight unit.
        /// </summary>
        public string CRI2 { get; set; }
        public string PreanestheticNotes { get; set; }
        public string FinalNotesDetails { get; set; }
        public string LogoPath { get; set; }
    }
}
