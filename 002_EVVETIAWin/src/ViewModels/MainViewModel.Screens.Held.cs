using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// The screens of MainViewModel's commands whose classes are not in the build yet; this piece
    /// stays out of the build until they are, and its commands do nothing meanwhile.
    /// </summary>
    public partial class MainViewModel
    {
        partial void OpenDentalSummaryChart()
        {
            Open(new Views.Partial.Chart._ListDentalSummaryChart(), "Dental Summary Chart");
        }

        partial void OpenShowMedicalHistory()
        {
            Open(new Views.Partial.Patient._MedicalHistory(), "Medical History");
        }
    }
}
