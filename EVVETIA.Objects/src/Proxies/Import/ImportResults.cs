/*
 * Holds the result of an import: its type and status, the rows that failed, duplicate clients and
 * SQL provider settings. ErrorsToDataTable turns the failed rows into a table. It uses the entry
 * with RowNumber -1 as the header and numbers the other rows according to the import type.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Client;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace EVVETIA.Objects.Proxies.Import
{
    public class ImportResults
    {
        public ImportType ImportType { get; set; }

        public ResponseProxyStatus Status { get; set; }

        public List<ErrorRow> ErrorRows { get; set; }

        public List<ClientModel> ClientDuplicates { get; set; }

        /// <summary>
        /// Zero when ErrorRows is null or empty.
        /// </summary>
        public int ErrorRowCount
        {
            get
            {
                if (this.ErrorRows != null && this.ErrorRows.Count > 0) return this.ErrorRows.Count;
                return 0;
            }
        }

        public DataTable ErrorsToDataTable()
        {
            DataTable dt = null;

            // Returns null when there are no error rows, and a table without columns when none of
            // them is the header entry.
            if(this.ErrorRowCount > 0)
            {
                dt = new DataTable();

                var headerRow = this.ErrorRows.Where(r => r.RowNumber == -1).FirstOrDefault();
                if(headerRow != null && headerRow.Row != null)
                {
                    dt.Columns.Add(new DataColumn("Row Number"));
                    dt.Columns.Add(new DataColumn("Error Desc"));

                    (headerRow.Row).ToList().ForEach(col => {
                        // Header cells become column names after "Row Number" and "Error Desc". A
                        // repeated name, including either of those two, makes Columns.Add throw.
                        dt.Columns.Add(new DataColumn(col as string));
                    });

                    // If only the header entry exists, DefaultIfEmpty yields a single null, which
                    // the null check below skips, leaving headers and no rows.
                    var rows = this.ErrorRows.Where(r => r.RowNumber != -1).DefaultIfEmpty();
                    if(rows != null)
                    {
                        rows.ToList().ForEach(row => {
                            if(row != null && row.Row != null)
                            {
                                DataRow dr = dt.NewRow();
                                // Example: RowNumber 4 shows as 5 for QuickBooks and Excel but as
                                // 4 for Impromed. Other import types leave the first cell blank.
                                switch(this.ImportType)
                                {
                                    case ImportType.QuickBooks:
                                    case ImportType.Excel:
                                        dr[0] = row.RowNumber + 1;

                                        break;
                                    case  ImportType.Impromed:
                                        dr[0] = row.RowNumber;
                                        break;
                                }

                                dr[1] = row.ErrorDesc;

                                // Values fill columns from index 2 onward, so a row with more
                                // values than the header has cells makes the indexer throw.
                                for (int j = 0; j <= row.Row.Count - 1; j++)
                                {
                                    dr[j + 2] = row.Row[j];
                                }

                                dt.Rows.Add(dr);
                            }
                        });
                    }
                }
            }

            return dt;
        }

        public SQLProviderResults SQLProviderResults { get; set; }
    }

    /// <summary>
    /// One failed import row: its number, an error description and the raw cell values. RowNumber
    /// -1 marks the header entry.
    /// </summary>
    public class ErrorRow
    {
        public int RowNumber { get; set; }

        public string ErrorDesc { get; set; }

        public List<object> Row { get; set; }
    }

    /// <summary>
    /// SQL provider query text and the chunk size used when receiving data.
    /// </summary>
    public class SQLProviderResults
    {
        public string SQLProviderQuery { get; set; }

        public int ChunkSizeForDataReceiving { get; set; }
    }
}
