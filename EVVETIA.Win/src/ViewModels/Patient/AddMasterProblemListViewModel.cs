using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a master problem list record, as the medical history
    /// opens it.
    /// </summary>
    public class AddMasterProblemListViewModel : NoteFormViewModel
    {
        public AddMasterProblemListViewModel(IGenericView view) : base(view, NoteType.MasterProblemList)
        {
        }

        protected override string ScreenName => "_MasterProblemList";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._MasterProblemList();
        }
    }
}
