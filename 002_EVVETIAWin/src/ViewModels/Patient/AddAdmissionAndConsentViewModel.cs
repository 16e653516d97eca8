using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the admission and consent form (_AddAdmissionAndConsent). The view fills
    /// its fields itself in Display; this holds the record the form was opened for.
    /// </summary>
    public class AddAdmissionAndConsentViewModel : GenericFormViewModel
    {
        public AddAdmissionAndConsentViewModel(Animal model)
        {
            Model = model;
        }

        /// <summary>
        /// The record the form was opened for (an empty one for a new form).
        /// </summary>
        public Animal Model { get; private set; }
    }
}
