using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's progress notes records screen (_ProgressNotes); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class ProgressNotesViewModel : GenericFormViewModel
    {
        public ProgressNotesViewModel()
        {
        }

        public ProgressNotesViewModel(IGenericView view) : base(view)
        {
        }
    }
}
