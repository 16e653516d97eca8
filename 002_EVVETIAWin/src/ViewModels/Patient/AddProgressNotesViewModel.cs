using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a hospital flowsheet and notes (progress notes) record, as the medical history
    /// opens it.
    /// </summary>
    public class AddProgressNotesViewModel : GenericFormViewModel
    {
        public AddProgressNotesViewModel(IGenericView view) : base(view)
        {
        }
    }
}
