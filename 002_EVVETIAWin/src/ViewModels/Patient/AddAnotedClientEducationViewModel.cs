using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a annotated client education record, as the medical history
    /// opens it.
    /// </summary>
    public class AddAnotedClientEducationViewModel : NoteFormViewModel
    {
        public AddAnotedClientEducationViewModel(IGenericView view) : base(view, NoteType.AnnotatedClientEducation)
        {
        }

        protected override string ScreenName => "_AnotedClientEducation";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._AnotedClientEducation();
        }
    }
}
