using System;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the screen that edits a bone and soft tissue chart (or its summary), as the
    /// medical history opens it with the chart's record ID.
    /// </summary>
    public class AddBoneandSoftTissueChartViewModel : GenericFormViewModel
    {
        public AddBoneandSoftTissueChartViewModel(string recordID)
        {
            Guid id;
            RecordID = Guid.TryParse(recordID, out id) ? id : Guid.Empty;
        }

        /// <summary>
        /// The chart opened; Guid.Empty for a new chart or an ID that is not a GUID.
        /// </summary>
        public Guid RecordID { get; private set; }
    }
}
