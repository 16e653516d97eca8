using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a hospital flowsheet and notes (progress notes) record, as the medical history
    /// opens it: a note with its flowsheet procedure and flowsheet notes.
    /// </summary>
    public class AddProgressNotesViewModel : NoteFormViewModel
    {
        public AddProgressNotesViewModel(IGenericView view) : base(view, NoteType.HospitalFlowsheetandNotes)
        {
        }

        public string FlowsheetProcedure { get; set; }

        public string FlowsheetNotes { get; set; }

        protected override void Show(NotesModel note)
        {
            base.Show(note);
            FlowsheetProcedure = note.FlowsheetProcedure;
            FlowsheetNotes = note.FlowsheetNotes;
        }

        protected override NotesModel Note()
        {
            NotesModel note = base.Note();
            note.IsFlowsheet = true;
            note.FlowsheetProcedure = FlowsheetProcedure;
            note.FlowsheetNotes = FlowsheetNotes;
            return note;
        }

        protected override string ScreenName => "_ProgressNotes";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._ProgressNotes();
        }
    }
}
