using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a medical history (SOAP) record, as the medical history
    /// opens it.
    /// </summary>
    public class AddMedicalHistoryViewModel : NoteFormViewModel
    {
        public AddMedicalHistoryViewModel() : base(null, NoteType.MedicalHistory)
        {
        }

        public AddMedicalHistoryViewModel(IGenericView view) : base(view, NoteType.MedicalHistory)
        {
        }

        protected override string ScreenName => "_MedicalHistory";

        protected override object ListScreen()
        {
            return new MedicalHistoryViewModel();
        }
    }
}
