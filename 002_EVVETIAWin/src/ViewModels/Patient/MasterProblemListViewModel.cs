using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's master problem list records screen (_MasterProblemList); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class MasterProblemListViewModel : GenericFormViewModel
    {
        public MasterProblemListViewModel()
        {
        }

        public MasterProblemListViewModel(IGenericView view) : base(view)
        {
        }
    }
}
