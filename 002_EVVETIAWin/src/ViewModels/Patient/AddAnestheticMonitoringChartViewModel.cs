using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a anesthetic monitoring chart record, as the medical history
    /// opens it.
    /// </summary>
    public class AddAnestheticMonitoringChartViewModel : GenericFormViewModel
    {
        public AddAnestheticMonitoringChartViewModel(IGenericView view) : base(view)
        {
        }
    }
}
