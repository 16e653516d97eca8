using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a annotated client education record, as the medical history
    /// opens it.
    /// </summary>
    public class AddAnotedClientEducationViewModel : GenericFormViewModel
    {
        public AddAnotedClientEducationViewModel(IGenericView view) : base(view)
        {
        }
    }
}
