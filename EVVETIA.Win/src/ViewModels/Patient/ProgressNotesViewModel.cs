using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's progress notes records screen (_ProgressNotes): the progress notes notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class ProgressNotesViewModel : NoteTilesViewModel
    {
        public ProgressNotesViewModel()
        {
        }

        public ProgressNotesViewModel(IGenericView view) : base(view, NoteType.HospitalFlowsheetandNotes, "Hospital Flowsheet and Notes")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddProgressNotesViewModel(null);
        }
    }
}
