using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// One calendar appointment (booking) as the appointment form shows it for editing: its type,
    /// day and times, who it is with, and the note kept with it.
    /// </summary>
    public class AppointmentModel : BaseClass
    {
        public Guid ID { get; set; }
        /// <summary>
        /// Appointment type code (an AppointmentType value).
        /// </summary>
        public int Type { get; set; }
        public DateTime Date { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Guid ClientID { get; set; }
        public string ClientName { get; set; }
        public Guid PatientID { get; set; }
        public string PatientName { get; set; }
        public Guid ReferringVetID { get; set; }
        public string ReferringVetName { get; set; }
        public Guid AttendingVetID { get; set; }
        public Guid PracticeUserID { get; set; }
        public Guid NoteID { get; set; }
        /// <summary>
        /// The note kept with the appointment (title and text); null when there is none.
        /// </summary>
        public NotesModel NotesDetail { get; set; }
    }
}
