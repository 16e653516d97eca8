using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's consultation records screen (_Consultation); the screen itself handles
    /// the add, lock and date picker actions.
    /// </summary>
    public class ConsultationViewModel : GenericFormViewModel
    {
        public ConsultationViewModel()
        {
        }

        public ConsultationViewModel(IGenericView view) : base(view)
        {
        }
    }
}
