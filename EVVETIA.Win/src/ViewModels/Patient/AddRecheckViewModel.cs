using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a re-check record, as the medical history
    /// opens it.
    /// </summary>
    public class AddRecheckViewModel : NoteFormViewModel
    {
        public AddRecheckViewModel(IGenericView view) : base(view, NoteType.Recheck)
        {
        }

        protected override string ScreenName => "_Recheck";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._Recheck();
        }
    }
}
