/*
 * Builds a DataTable for spreadsheet export from a list of items and a map of property names to
 * column headings, and supplies the content type and attachment header for the file name given to
 * the constructor. The extension parsed once in the constructor decides ContentType. GetData fills
 * rows only when the list holds LogonModel items, and GetDataExportToExcel only when it holds
 * DeskTopLicenceReportProxy items. For any other item type, both return a table with headings but
 * no rows.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies.Admin.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace EVVETIA.Objects.Proxies.Common
{
    public class ExcelExportProxy<T> where T : class
    {
        private string _fileName;
        private FileExtns _extn;

        public ExcelExportProxy(string fileName)
        {
            this._fileName = fileName;
            // The file name must carry an extension: with none, Path.GetExtension returns an empty
            // string and Substring(1) throws. The dot is dropped and the rest is parsed
            // case-sensitively, so "report.xlsx" sets xlsx but "REPORT.XLSX" leaves the enum's
            // default.
            System.Enum.TryParse<FileExtns>(Path.GetExtension(fileName).Substring(1), out this._extn);
        }

        public Dictionary<string, string> ColumnNames { get; set; }

        public List<T> DataSource { get; set; }

        public string ContentType
        {
            get
            {
                var retValue = string.Empty;
                // Both spreadsheet extensions give the same content type, and any other extension
                // gives an empty string.
                switch (this._extn)
                {
                    case FileExtns.xlsx:
                    case FileExtns.xls:
                        retValue = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                        break;
                }

                return retValue;
            }
        }

        public string ContentHeader
        {
            get
            {
                return string.Format("attachment;filename={0}", this._fileName);
            }
        }

        public DataTable GetData()
        {
            var dt = new DataTable();

            // Keys are property names on the row items and values are the headings; a repeated
            // heading makes Columns.Add throw.
            if(this.ColumnNames != null && this.ColumnNames.Count > 0)
            {
                foreach (var key in this.ColumnNames.Keys)
                {
                    string columnName = string.Empty;
                    ColumnNames.TryGetValue(key, out columnName);
                
                    DataColumn dc = new DataColumn(columnName);
                    dt.Columns.Add(dc);
                }
            }

            if (this.DataSource != null)
            {
                // List<T> can't be converted straight to a list of a concrete type, so it goes
                // through object. The result is null for any other element type, and then no rows
                // are added.
                var logons = (object)this.DataSource as List<LogonModel>;
                if (logons != null)
                {
                    logons.ForEach(o =>
                    {
                        DataRow dr = dt.NewRow();
                        foreach (var key in this.ColumnNames.Keys)
                        {
                            string columnName = string.Empty;
                            this.ColumnNames.TryGetValue(key, out columnName);

                            if (!string.IsNullOrEmpty(columnName))
                            {
                                // Example: the entry "LogonName" -> "User" puts the value
                                // GetPropertyValue reads for LogonName into the row's User cell.
                                // Entries with an empty heading are skipped.
                                dr[columnName] = EVVETIAHelper.GetPropertyValue(o, key);
                            }
                        }
                        dt.Rows.Add(dr);
                    });
                }
            }

            return dt;
        }

        public DataTable GetDataExportToExcel()
        {
            var dt = new DataTable();

            if (this.ColumnNames != null && this.ColumnNames.Count > 0)
            {
                foreach (var key in this.ColumnNames.Keys)
                {
                    string columnName = string.Empty;
                    ColumnNames.TryGetValue(key, out columnName);

                    DataColumn dc = new DataColumn(columnName);
                    dt.Columns.Add(dc);
                }
            }

            if (this.DataSource != null)
            {
                // Same flow as GetData, applied to licence report rows.
                var licences = (object)this.DataSource as List<DeskTopLicenceReportProxy>;
                if (licences != null)
                {
                    licences.ForEach(o =>
                    {
                        DataRow dr = dt.NewRow();
                        foreach (var key in this.ColumnNames.Keys)
                        {
                            string columnName = string.Empty;
                            this.ColumnNames.TryGetValue(key, out columnName);

                            if (!string.IsNullOrEmpty(columnName))
                            {
                                dr[columnName] = EVVETIAHelper.GetPropertyValue(o, key);
                            }
                        }
                        dt.Rows.Add(dr);
                    });
                }
            }

            return dt;
        }
    }
}
