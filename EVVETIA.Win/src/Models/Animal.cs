using System;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One patient record (a note) as the record screens show it and hand it on: the note's
    /// text and date, and the patient and client details that the admission and consent form
    /// prints.
    /// </summary>
    public class Animal
    {
        public Guid ID { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }

        public string Patient { get; set; }
        public string PatientName { get; set; }
        public string Sex { get; set; }
        public string ProcedureDescription { get; set; }

        public string ClientName { get; set; }
        public string ClientLastName { get; set; }
        public string ClientPhone { get; set; }
        public string ClientAltPhone { get; set; }

        // Read by the annotated client education report: the note shown and its attached image.
        public Guid NoteId { get; set; }
        public System.Collections.Generic.List<EVVETIA.Objects.Models.FileModel> FileDetail { get; set; }
    }
}
