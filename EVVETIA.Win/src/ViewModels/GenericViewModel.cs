/*
 * Extends the generic form view model with a publicly settable reference to its view.
 */
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels
{
    public class GenericViewModel : GenericFormViewModel
    {
        public IGenericView View { get; set; }
    }
}
