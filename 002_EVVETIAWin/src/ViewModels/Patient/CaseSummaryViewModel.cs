using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's case summary records screen (_CaseSummary); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class CaseSummaryViewModel : GenericFormViewModel
    {
        public CaseSummaryViewModel()
        {
        }

        public CaseSummaryViewModel(IGenericView view) : base(view)
        {
        }
    }
}
