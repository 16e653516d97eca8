using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's re-check records screen (_Recheck); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class RecheckViewModel : GenericFormViewModel
    {
        public RecheckViewModel()
        {
        }

        public RecheckViewModel(IGenericView view) : base(view)
        {
        }
    }
}
