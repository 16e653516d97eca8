using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a consultation record, as the medical history
    /// opens it.
    /// </summary>
    public class AddConsultationViewModel : NoteFormViewModel
    {
        public AddConsultationViewModel(IGenericView view) : base(view, NoteType.Consultation)
        {
        }

        protected override string ScreenName => "_Consultation";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._Consultation();
        }
    }
}
