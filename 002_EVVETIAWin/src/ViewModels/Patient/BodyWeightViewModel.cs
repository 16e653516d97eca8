using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's body weight records screen (_BodyWeight); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class BodyWeightViewModel : GenericFormViewModel
    {
        public BodyWeightViewModel()
        {
        }

        public BodyWeightViewModel(IGenericView view) : base(view)
        {
        }
    }
}
