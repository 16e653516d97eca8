using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a medical history (SOAP) record, as the medical history
    /// opens it.
    /// </summary>
    public class AddMedicalHistoryViewModel : GenericFormViewModel
    {
        public AddMedicalHistoryViewModel()
        {
        }

        public AddMedicalHistoryViewModel(IGenericView view) : base(view)
        {
        }
    }
}
