/*
 * Extends DiagnosisProcedureModel with the identifiers and modification date that tie a diagnosis
 * or procedure to a dental chart detail row.
 */
namespace BusinessObjects.Model.Chart
{
    using BusinessObjects.Model.Master;
    using System;

    public class DentalChartDiagProcDetail : DiagnosisProcedureModel
    {
        public System.Guid ID
        {
            get; set;
        }
        public System.Guid ChartDetailID
        {
            get; set;
        }
        public System.Guid DiagProcID
        {
            get; set;
        }
        public System.DateTime ModifiedDate
        {
            get; set;
        }
    }
}
