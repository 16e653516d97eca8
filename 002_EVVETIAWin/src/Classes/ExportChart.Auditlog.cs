using System.Collections.Generic;
using System.Data;
using EVVETIA.Objects.Models.AuditLog;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// The audit log rows of a patient's medical history report as a table: one column a
        /// public property of AuditlogModel, one row an entry (the rules of ToDataTable). A null
        /// list gives the columns and no rows.
        /// </summary>
        public static DataTable ToDataTableForAuditlog(List<AuditlogModel> items)
        {
            return ToDataTable(items);
        }
    }
}
