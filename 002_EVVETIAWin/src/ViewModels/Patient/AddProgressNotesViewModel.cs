using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a hospital flowsheet and notes (progress notes) record, as the medical history
    /// opens it.
    /// </summary>
    public class AddProgressNotesViewModel : NoteFormViewModel
    {
        public AddProgressNotesViewModel(IGenericView view) : base(view, NoteType.HospitalFlowsheetandNotes)
        {
        }

        protected override string ScreenName => "_ProgressNotes";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._ProgressNotes();
        }
    }
}
