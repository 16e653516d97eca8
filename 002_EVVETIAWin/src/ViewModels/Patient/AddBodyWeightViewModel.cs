using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a body weight record, as the medical history
    /// opens it.
    /// </summary>
    public class AddBodyWeightViewModel : GenericFormViewModel
    {
        public AddBodyWeightViewModel(IGenericView view) : base(view)
        {
        }
    }
}
