using System;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One re-check record as the record screens hand it on: its ID, and the patient and client
    /// details that the admission and consent form prints.
    /// </summary>
    public class Recheck
    {
        public Guid ID { get; set; }

        public string Patient { get; set; }
        public string PatientName { get; set; }
        public string Sex { get; set; }
        public string ProcedureDescription { get; set; }

        public string ClientName { get; set; }
        public string ClientLastName { get; set; }
        public string ClientPhone { get; set; }
        public string ClientAltPhone { get; set; }
    }
}
