using System.Collections.Generic;
using System.Data;
using EVVETIA.Objects.Models.AuditLog;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// The audit log rows of a patient's medical history report as a table: one column a
        /// public property of AuditlogModel, one row an entry (the rules of ToDataTable), each
        /// value kept as text, as _AuditlogReport.ToDataTable keeps it, since the Audit Log button
        /// writes the dates back as display text. A null list gives the columns and no rows.
        /// </summary>
        public static DataTable ToDataTableForAuditlog(List<AuditlogModel> items)
        {
            DataTable typed = ToDataTable(items);
            DataTable table = typed.Clone();
            foreach (DataColumn column in table.Columns)
            {
                column.DataType = typeof(string);
            }
            foreach (DataRow row in typed.Rows)
            {
                table.Rows.Add(row.ItemArray);
            }
            return table;
        }
    }
}
