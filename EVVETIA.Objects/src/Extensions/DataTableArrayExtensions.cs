using System.Data;
using System.Linq;

namespace EVVETIA.Objects.Extensions
{
    public static class DataTableArrayExtensions
    {
        /// <summary>
        /// Turns the table into one object[] per row, cell values in column order, with DBNull
        /// given as null. With includeColumnNames the first element holds the column names, so
        /// the receiver can match cells to columns.
        /// </summary>
        public static object[] ToArray(this DataTable table, bool includeColumnNames)
        {
            if (table == null)
            {
                return new object[0];
            }

            var rows = table.Rows.Cast<DataRow>()
                .Select(r => (object)r.ItemArray.Select(v => v == System.DBNull.Value ? null : v).ToArray());

            if (includeColumnNames)
            {
                object header = table.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName).ToArray();
                rows = new[] { header }.Concat(rows);
            }

            return rows.ToArray();
        }
    }
}
