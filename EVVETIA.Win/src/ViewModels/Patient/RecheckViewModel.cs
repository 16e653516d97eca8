using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's re-check records screen (_Recheck): the re-check notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class RecheckViewModel : NoteTilesViewModel
    {
        public RecheckViewModel()
        {
        }

        public RecheckViewModel(IGenericView view) : base(view, NoteType.Recheck, "Recheck")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddRecheckViewModel(null);
        }
    }
}
