using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's case summary records screen (_CaseSummary): the case summary notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class CaseSummaryViewModel : NoteTilesViewModel
    {
        public CaseSummaryViewModel()
        {
        }

        public CaseSummaryViewModel(IGenericView view) : base(view, NoteType.CaseSummary, "Case Summary")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddCaseSummaryViewModel(null);
        }
    }
}
