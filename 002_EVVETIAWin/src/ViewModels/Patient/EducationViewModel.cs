using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the client education screen (_ClientEducation); the screen browses the
    /// practice's education folder and handles its own tabs and searches.
    /// </summary>
    public class EducationViewModel : GenericFormViewModel
    {
        public EducationViewModel()
        {
        }
    }
}
