using System;
using System.Dynamic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Reports
{
    /// <summary>
    /// View model of the medical records report of one note (a consultation or a re-check),
    /// made with the record whose ID names the note.
    /// </summary>
    public class MedicalRecordsReportViewModel : GenericFormViewModel
    {
        public MedicalRecordsReportViewModel(Animal record)
        {
            RecordID = record != null ? record.ID : Guid.Empty;
        }

        public MedicalRecordsReportViewModel(Recheck record)
        {
            RecordID = record != null ? record.ID : Guid.Empty;
        }

        /// <summary>
        /// The note the report shows; Guid.Empty when none was named.
        /// </summary>
        public Guid RecordID { get; private set; }

        /// <summary>
        /// The note from the web API (Notes/GetNoteById); null when no note is named or the API
        /// has none.
        /// </summary>
        public NotesModel GetNote()
        {
            if (RecordID == Guid.Empty)
            {
                return null;
            }
            dynamic parameters = new ExpandoObject();
            parameters.noteId = RecordID;
            return APIHelper<NotesModel>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_BY_ID, SourceIdenfifier.APP, parameters);
        }
    }
}
