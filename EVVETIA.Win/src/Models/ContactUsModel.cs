using System;
using EVVETIA.Objects.Models.Patient;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// A contact request as the contact form builds it: the enquiry type, who sends it from which
    /// practice, and the note (title, text, date, attached files).
    /// </summary>
    public class ContactUsModel
    {
        public int TypeID { get; set; }
        public Guid UserID { get; set; }
        public Guid PracticeID { get; set; }
        public NotesModel NoteDetail { get; set; }
    }
}
