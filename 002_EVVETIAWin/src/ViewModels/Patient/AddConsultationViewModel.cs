using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a consultation record, as the medical history
    /// opens it.
    /// </summary>
    public class AddConsultationViewModel : GenericFormViewModel
    {
        public AddConsultationViewModel(IGenericView view) : base(view)
        {
        }
    }
}
