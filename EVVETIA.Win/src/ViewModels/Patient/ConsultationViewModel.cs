using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's consultation records screen (_Consultation): the consultation notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class ConsultationViewModel : NoteTilesViewModel
    {
        public ConsultationViewModel()
        {
        }

        public ConsultationViewModel(IGenericView view) : base(view, NoteType.Consultation, "Consultation")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddConsultationViewModel(null);
        }
    }
}
