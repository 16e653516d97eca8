using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// One row of a note's flowsheet; GroupId names the flowsheet group (monitoring, fluid
    /// therapy, drug dosage, diagnostics) the row belongs to.
    /// </summary>
    public class NoteFlowsheetModel
    {
        public Guid GroupId { get; set; }
    }
}
