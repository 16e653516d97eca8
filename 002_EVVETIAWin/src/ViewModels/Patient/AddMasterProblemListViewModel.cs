using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a master problem list record, as the medical history
    /// opens it.
    /// </summary>
    public class AddMasterProblemListViewModel : GenericFormViewModel
    {
        public AddMasterProblemListViewModel(IGenericView view) : base(view)
        {
        }
    }
}
