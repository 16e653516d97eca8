using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's master problem list records screen (_MasterProblemList): the master problem list notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class MasterProblemListViewModel : NoteTilesViewModel
    {
        public MasterProblemListViewModel()
        {
        }

        public MasterProblemListViewModel(IGenericView view) : base(view, NoteType.MasterProblemList, "Master Problem List")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddMasterProblemListViewModel(null);
        }
    }
}
