using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a re-check record, as the medical history
    /// opens it.
    /// </summary>
    public class AddRecheckViewModel : GenericFormViewModel
    {
        public AddRecheckViewModel(IGenericView view) : base(view)
        {
        }
    }
}
