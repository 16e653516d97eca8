using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the abbreviations screen (_Abbreviation): the diagnoses and procedures
    /// with their chart colours. The screen fills its grids and popups itself.
    /// </summary>
    public class AbbreviationViewModes : GenericFormViewModel
    {
        public AbbreviationViewModes(DiagnosisProcedureModel model)
        {
            Model = model;
        }

        /// <summary>
        /// The diagnosis or procedure being added or edited (an empty one to start with).
        /// </summary>
        public DiagnosisProcedureModel Model { get; private set; }
    }
}
