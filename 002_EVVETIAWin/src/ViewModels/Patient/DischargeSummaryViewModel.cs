using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's discharge summary records screen (_DischargeSummary); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class DischargeSummaryViewModel : GenericFormViewModel
    {
        public DischargeSummaryViewModel()
        {
        }

        public DischargeSummaryViewModel(IGenericView view) : base(view)
        {
        }
    }
}
