using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's discharge summary records screen (_DischargeSummary): the discharge summary notes as tiles, with search,
    /// refresh, lock and the form that adds or opens one; the screen handles the date picker.
    /// </summary>
    public class DischargeSummaryViewModel : NoteTilesViewModel
    {
        public DischargeSummaryViewModel()
        {
        }

        public DischargeSummaryViewModel(IGenericView view) : base(view, NoteType.DischargeSummary, "Discharge Summary")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddDischargeSummaryViewModel(null);
        }
    }
}
