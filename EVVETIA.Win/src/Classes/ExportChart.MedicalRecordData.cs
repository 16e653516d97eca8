/*
 * Builds the data behind a medical record report and adjusts the report layout to match.
 * MedicalRecordsReport fetches a note through the API and loads a DataSet with note rows, attached
 * files and report images (downloading and resizing those images first), plus four flowsheet
 * tables on request. ConvertHTMLTablesToDataSet turns HTML tables into DataTables with regular
 * expressions, collecting first-row cell widths into a caller-supplied list.
 * ResetTableCilumanWidth writes those widths into an RDLC report file. The two share the static
 * IsTableBordercollapse flag, which conversion sets and the reset reads, so conversion must run
 * before the reset.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        #region PrivateMethods

        /// <summary>
        /// Returns a DataSet holding "Medical_Record_Report", "File_Details_Table" and
        /// "Images_ShownOnReport_FileDetails", plus four flowsheet tables when pIsFlowSheet is
        /// true. Each table is added even when it has no rows, so the table names are always
        /// present for the report to bind.
        /// </summary>
        private static DataSet MedicalRecordsReport(Guid pNoteId, bool pIsFlowSheet = false)
        {
            List<NotesModel> lstNotes = new List<NotesModel>();
            List<NotesModel> lstMedicalRecordsReports = new List<NotesModel>();
            DataSet dataSet = new DataSet();
            // The ExpandoObject carries noteId as the only request parameter for the API call
            // below.
            dynamic noteInfo = new ExpandoObject();
            noteInfo.noteId = pNoteId;
            lstNotes = APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_ANNOTATED_CLIENT_EDUCATION_CHART_BY_ID, SourceIdenfifier.Wpf, noteInfo);
            if (lstNotes.Count > 0)
            {
                // Each returned note is copied into a fresh model holding only the listed fields.
                // ID receives the patient id while NoteId receives the note's own ID, so in the
                // report table the ID column holds the patient id.
                foreach (NotesModel note in lstNotes)
                {
                    NotesModel nt = new NotesModel();
                    nt.PatientName = note.PatientName;
                    nt.ClientName = note.ClientName;
                    nt.ClientLastName = note.ClientLastName;
                    nt.Title = note.Title;
                    nt.Notes = note.Notes;
                    nt.Date = Convert.ToDateTime(note.Date);
                    nt.ID = note.PatientID;
                    nt.PatientID = note.PatientID;
                    nt.ClientID = note.ClientID;
                    nt.NoteId = note.ID;
                    nt.PatientCode = note.PatientCode;
                    nt.VetName = note.VetName;
                    nt.VetID = note.VetID;
                    nt.IsFlowsheet = note.IsFlowsheet;
                    nt.FlowsheetProcedure = note.FlowsheetProcedure;
                    nt.FlowsheetNotes = note.FlowsheetNotes;
                    lstMedicalRecordsReports.Add(nt);
                }
            }
            // The column layout of this table comes from the NotesModel properties via
            // ToDataTable.
            DataTable dataTable = ExportChart.ToDataTable<NotesModel>(lstMedicalRecordsReports);
            dataTable.TableName = "Medical_Record_Report";

            dataSet.Tables.Add(dataTable);
            //Medical_Record_Report table
            DataTable mdt = dataSet.Tables["Medical_Record_Report"];
            // These three columns are added after the rows exist and get no values in this method.
            mdt.Columns.Add("LogoPath", typeof(String));
            mdt.Columns.Add("FilePath", typeof(String));
            mdt.Columns.Add("IsFileShowPageBreak", typeof(bool));

            //File_Details_Table grid data source
            List<Models.File> lstFileDetails = new List<Models.File>();
            // Only the first returned note's FileDetails are read, and entries with a null
            // FilePath are skipped.
            if (lstNotes != null && lstNotes.Count != 0 && lstNotes[0].FileDetails != null && lstNotes[0].FileDetails.Count > 0)
            {
                for (int i = 0; i < lstNotes[0].FileDetails.Count; i++)
                {
                    if (lstNotes[0].FileDetails[i].FilePath != null)
                    {
                        Models.File file = new Models.File();
                        file.FileName = lstNotes[0].FileDetails[i].FileName.ToString();
                        file.FilePath = lstNotes[0].FileDetails[i].FilePath;
                        if (!string.IsNullOrEmpty(file.FilePath))
                        {
                            // Drops the first character of the stored path, then prefixes the file
                            // name and a backslash. For example FileName "a.pdf" with FilePath
                            // "\docs\a.pdf" becomes "docs\a.pdf" and then "a.pdf\docs\a.pdf".
                            file.FilePath = file.FilePath.Substring(1, file.FilePath.Length - 1);
                            file.FilePath = file.FileName + "\\" + file.FilePath;
                        }

                        file.FileType =
                            lstNotes[0].FileDetails[i].FileType != null
                                ? lstNotes[0].FileDetails[i].FileType.ToString()
                                : string.Empty;
                        file.CreatedDate = lstNotes[0].FileDetails[i].ModifiedDate;
                        file.ID = lstNotes[0].FileDetails[i].ID;
                        file.Size = lstNotes[0].FileDetails[i].Size;
                        // Files whose name contains "AdmissionandConsent" are left out of the file
                        // grid.
                        if (!file.FileName.Contains("AdmissionandConsent"))
                        {
                            lstFileDetails.Add(file);
                        }                 
                    }
                }
            }

            // The static IsImageViewShow flag records whether any file rows remain after
            // filtering.
            if (lstFileDetails.Count != 0)
            {
                IsImageViewShow = true;
            }
            else
            {
                IsImageViewShow = false;
            }
            // Uses the reflection helper below, whose columns are created by name only.
            DataTable dataFileDetailsTable =
                ExportChart.ToDataTableFirFileDetails<Models.File>(lstFileDetails);
            dataFileDetailsTable.TableName = "File_Details_Table";
            dataSet.Tables.Add(dataFileDetailsTable);

            // ViewImagePath is added empty; nothing in this method fills it.
            dataSet.Tables["File_Details_Table"].Columns.Add("ViewImagePath", typeof(String));

            //Images_ShownOnReport_FileDetails grid data source
            List<BaseFileModel> lstImagesShownOnReportDetails = new List<BaseFileModel>();
            // Report images are gathered only when the first note is an AnnotatedMedicalCharts
            // note; for other notes this table stays empty.
            if (lstNotes != null && lstNotes.Count != 0 && lstNotes[0].NoteType == (int)NoteType.AnnotatedMedicalCharts)
            {
                // The image list fetched by note id replaces whatever the API returned on the
                // first note.
                lstNotes[0].ImagesShownOnReportDetails =
                    CommonResource.GetImagesShownOnReportByNoteId(pNoteId);
                if (lstNotes[0].ImagesShownOnReportDetails != null &&
                    lstNotes[0].ImagesShownOnReportDetails.Count > 0)
                {
                    List<Guid> imagesIds =
                        lstNotes[0].ImagesShownOnReportDetails.Select(l => l.ID).ToList();
                    if (imagesIds.Count > 0)
                    {
                        // Both download calls pass the same ids, patient and note; they differ
                        // only in the extra trailing true argument on the second call.
                        CommonResource.DownloadFiles(imagesIds, NoteType.AnnotatedMedicalCharts.ToString(),
                            lstNotes[0].PatientID.ToString(), lstNotes[0].ID.ToString(), true);
                        CommonResource.DownloadFiles(imagesIds, NoteType.AnnotatedMedicalCharts.ToString(),
                           lstNotes[0].PatientID.ToString(), lstNotes[0].ID.ToString(), true, true);
                    }
                    for (int i = 0; i < lstNotes[0].ImagesShownOnReportDetails.Count; i++)
                    {
                        
                        BaseFileModel baseFileModel = new BaseFileModel();
                        baseFileModel.FileId = lstNotes[0].ImagesShownOnReportDetails[i].ID;
                        baseFileModel.FileName = lstNotes[0].ImagesShownOnReportDetails[i].FileName;
                        baseFileModel.FileName2 = lstNotes[0].ImagesShownOnReportDetails[i].FileName2;
                        if (!string.IsNullOrEmpty(baseFileModel.FileName))
                        {
                            // The local path is built as
                            // BasePath\PracticeID\PatientID\CaseSummary\noteId\ followed by the
                            // last segment of the stored FilePath, and that file is passed to
                            // resizeImage with 300 and 254.
                            baseFileModel.filePath = Path.Combine(currentUser.BasePath,
                                currentUser.CurrentUser.PracticeID.ToString(),
                                lstNotes[0].PatientID + "\\CaseSummary\\" +
                                pNoteId.ToString()) + "\\" + Path.GetFileName(lstNotes[0].ImagesShownOnReportDetails[i].FilePath);
                            CommonResource.resizeImage(baseFileModel.filePath, 300, 254);
                        }
                        // The second image of each entry follows the same path pattern, using
                        // FilePath2.
                        if (!string.IsNullOrEmpty(baseFileModel.FileName2))
                        {
                            baseFileModel.filePath2 = Path.Combine(currentUser.BasePath,
                                currentUser.CurrentUser.PracticeID.ToString(),
                                lstNotes[0].PatientID + "\\CaseSummary\\" +
                                pNoteId.ToString()) + "\\" + Path.GetFileName(lstNotes[0].ImagesShownOnReportDetails[i].FilePath2);
                            CommonResource.resizeImage(baseFileModel.filePath2, 300, 254);
                        }
                        baseFileModel.CreatedDate =
                            lstNotes[0].ImagesShownOnReportDetails[i].ModifiedDate;
                        // Size is stored as its string form.
                        baseFileModel.Size = lstNotes[0].ImagesShownOnReportDetails[i].Size.ToString();
                        baseFileModel.ImageTitle = lstNotes[0].ImagesShownOnReportDetails[i].ImageTitle;
                        baseFileModel.ImageTitle2 = lstNotes[0].ImagesShownOnReportDetails[i].ImageTitle2;
                        baseFileModel.DisplayPriority =
                            lstNotes[0].ImagesShownOnReportDetails[i].DisplayPriority;
                        lstImagesShownOnReportDetails.Add(baseFileModel);
                    }
                }
            }
            DataTable dataImagesShownOnReportDetailsTable =
                ExportChart.ToDataTable<BaseFileModel>(lstImagesShownOnReportDetails);
            dataImagesShownOnReportDetailsTable.TableName = "Images_ShownOnReport_FileDetails";
            dataSet.Tables.Add(dataImagesShownOnReportDetailsTable);
            if (pIsFlowSheet)
            {
                // These fixed group ids pick which flowsheet rows go to each of the four tables;
                // rows with any other GroupId are not included in any table.
                Guid MonitorGroupId = new Guid("A711214A-6907-46F0-BA2D-1EE7340E576C");
                Guid FluidTherapyGroupId = new Guid("1BB85305-85B1-4343-89B4-5804643F8973");
                Guid DrugDosageGroupId = new Guid("60252462-9597-47C9-A582-81D0011919BC");
                Guid DiagnosticsGroupId = new Guid("EA8BD0DA-A0D9-42F8-8AF7-B78C3A18368E");
                dynamic noteInfoID = new ExpandoObject();
                noteInfoID.noteId = pNoteId;
                // One API call fetches all flowsheet rows for the note, and they are split in
                // memory by GroupId; a group with no rows gives an empty table that is still
                // added.
                List<NoteFlowsheetModel> getAllNoteFlowsheet = APIHelper<List<NoteFlowsheetModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_FLOWSHEET_DETAIL_BY_NOTEID, SourceIdenfifier.Wpf, noteInfoID);

                DataTable formatNoteFlowsheetDetailsTable = ExportChart.ToDataTable<NoteFlowsheetModel>(getAllNoteFlowsheet.Where(x => x.GroupId == MonitorGroupId).ToList());
                formatNoteFlowsheetDetailsTable.TableName = "Note_Flowsheet_Table";
                dataSet.Tables.Add(formatNoteFlowsheetDetailsTable);

                DataTable formatNoteFlowsheetFluidTherapyDetailsTable = ExportChart.ToDataTable<NoteFlowsheetModel>(getAllNoteFlowsheet.Where(x => x.GroupId == FluidTherapyGroupId).ToList());
                formatNoteFlowsheetFluidTherapyDetailsTable.TableName = "Note_Flowsheet_FluidTherapy_Table";
                dataSet.Tables.Add(formatNoteFlowsheetFluidTherapyDetailsTable);

                DataTable formatNoteFlowsheetDrugDosageDetailsTable = ExportChart.ToDataTable<NoteFlowsheetModel>(getAllNoteFlowsheet.Where(x => x.GroupId == DrugDosageGroupId).ToList());
                formatNoteFlowsheetDrugDosageDetailsTable.TableName = "Note_Flowsheet_DrugDosage_Table";
                dataSet.Tables.Add(formatNoteFlowsheetDrugDosageDetailsTable);

                DataTable formatNoteFlowsheetDiagnosticsDetailsTable = ExportChart.ToDataTable<NoteFlowsheetModel>(getAllNoteFlowsheet.Where(x => x.GroupId == DiagnosticsGroupId).ToList());
                formatNoteFlowsheetDiagnosticsDetailsTable.TableName = "Note_Flowsheet_Diagnostics_Table";
                dataSet.Tables.Add(formatNoteFlowsheetDiagnosticsDetailsTable);
            }
            return dataSet;
        }

        /// <summary>
        /// Builds a DataTable named after T with one column per public instance property.
        /// Columns.Add(name) gives each column the default string type.
        /// </summary>
        private static DataTable ToDataTableFirFileDetails<T>(List<T> items)
        {
            var tb = new DataTable(typeof(T).Name);
            try
            {
                PropertyInfo[] props = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                foreach (var prop in props)
                {
                    tb.Columns.Add(prop.Name);
                }
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        var values = new object[props.Length];
                        // When T is string, every column of the row receives the string itself
                        // instead of property values.
                        if (item.GetType().FullName != "System.String")
                        {
                            for (int i = 0; i < props.Length; i++)
                            {
                                values[i] = props[i].GetValue(item, null);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < props.Length; i++)
                            {
                                values[i] = item;
                            }
                        }
                        tb.Rows.Add(values);
                    }
                }
            }
            catch (Exception) { }
            return tb;
        }


        /// <summary>
        /// Converts all HTML tables within the String into a DataSet.
        /// </summary>
        /// <param name="HTML">The String containing the HTML.</param>
        /// <returns>A DataSet containing all of the Tables in HTML.</returns>
        private static DataSet ConvertHTMLTablesToDataSet(String HTML, ref List<string> widthParams)
        {
            // Declarations    
            DataSet ds = new DataSet();
            DataTable dt = null;
            DataRow dr = null;
            // Each pattern captures a tag's inner content lazily; with Singleline the dot spans
            // newlines, and IgnoreCase lets lowercase tags match. A table match ends at the first
            // closing TABLE tag after its opening tag.
            String TableExpression = "<TABLE[^>]*>(.*?)</TABLE>";
            String HeaderExpression = "<TH[^>]*>(.*?)</TH>";
            String RowExpression = "<TR[^>]*>(.*?)</TR>";
            String ColumnExpression = "<TD[^>]*>(.*?)</TD>";
            bool HeadersExist = false;
            int iCurrentColumn = 0;
            int iCurrentRow = 0;
            // The flag is set from the whole HTML string, so a "border:none;" anywhere affects
            // every table, the colspan handling below and ResetTableCilumanWidth.
            if (HTML.Contains("border:none;"))
            {
                IsTableBordercollapse = true;
            }
            else
            {
                IsTableBordercollapse = false;
            }

            // Get a match for all the tables in the HTML    
            MatchCollection Tables = Regex.Matches(HTML, TableExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            // Loop through each table element    
            foreach (Match Table in Tables)
            {
                // Row counter and header state are reset for every table, so each table's first
                // row is handled on its own.
                iCurrentRow = 0;
                HeadersExist = false;
                dt = new DataTable();

                // See if we have TH elements to use for column headers
                if (Table.Value.Contains("<TH"))
                {
                    HeadersExist = true;
                    // Column 0, "Recordnumber", precedes the data columns, which is why cell
                    // values start at index 1.
                    dt.Columns.Add("Recordnumber");
                    MatchCollection Headers = Regex.Matches(Table.Value, HeaderExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    foreach (Match Header in Headers)
                    {
                        dt.Columns.Add(Header.Groups[1].ToString());
                    }
                }
                else
                {
                    dt.Columns.Add("Recordnumber");
                    // The column count is the number of TD cells in the table's first TR. For
                    // example, a first row with three cells gives Recordnumber, Notes1, Notes2 and
                    // Notes3.
                    for (int iColumn = 1; iColumn <= Regex.Matches(Regex.Matches(Regex.Matches(Table.Value, TableExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase)[0].ToString(), RowExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase)[0].ToString(), ColumnExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase).Count; iColumn++)
                    {
                        dt.Columns.Add("Notes" + iColumn.ToString());
                    }
                }

                // Transform the body information of the table to a DataRow inside the DataTable
                foreach (Match row in Regex.Matches(Table.Value, RowExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    // With TH headers the first TR is treated as the header row and produces no
                    // DataRow; it also never reaches the width capture below, so such a table adds
                    // no widths.
                    if (iCurrentRow == 0 && HeadersExist)
                    {
                        // This means we've already set the header row so move along
                    }
                    else
                    {
                        // Create a blank row, and set its first member to be an empty string (in case some rows
                        // contain rows <td></td> -empty cells-).
                        
                            dr = dt.NewRow();
                            // Column 0 starts as an empty string, so rows without a colspan cell
                            // still have a value there.
                            dr[0] = string.Empty;
                                                  // Set the current column to 1 because the row header is 0
                            iCurrentColumn = 1;
                        
                        // Loop through all the column values
                        foreach (Match column in Regex.Matches(row.Value, ColumnExpression, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase))
                        {
                            var HTMLMessage = String.Empty;

                            // Widths are taken only from cells of the first row that becomes a
                            // DataRow.
                            if (iCurrentRow == 0)
                            {
                                // This is our first row, so grap some metadata for Tables widths.
                                var sWidth = string.Empty;
                                sWidth = column.Groups[0].ToString();

                                // Each cell in a table's first row may carry an inline
                                // "width:…pt;" style; a cell without one adds a null entry. The
                                // points are turned into inches, so "width:144pt;" gives
                                // 144 / 72 = 2, which is added as "2in".
                                int iWidthStart = sWidth.IndexOf("width:");
                                if (iWidthStart >= 0 && sWidth.IndexOf("pt;", iWidthStart) >= 0)
                                {
                                    sWidth = sWidth.Substring(iWidthStart + 6);
                                    sWidth = sWidth.Substring(0, sWidth.IndexOf("pt;"));
                                    var Width = Convert.ToDouble(sWidth) / 72;

                                    // widthParams is passed by ref and not cleared here, so the
                                    // widths of several tables are appended one after another in
                                    // table order.
                                    widthParams.Add(Width.ToString() + "in");
                                }
                                else
                                {
                                    widthParams.Add(null);
                                }
                            }

                            HTMLMessage = column.Groups[1].ToString();
                            // Only opening tags in the exact form <p style=" become divs, while
                            // every </p> becomes </div>.
                            HTMLMessage = HTMLMessage.Replace("<p style=\"", "<div style=\"");
                            HTMLMessage = HTMLMessage.Replace("</p>", "</div>");

                            // A colspan cell with the border flag set is stored in its column like
                            // any other cell. Without the flag its content goes to column 0 and
                            // its own column receives the string "121".
                            if (column.Groups[0].ToString().Contains("colspan") == true)
                            {
                                if (IsTableBordercollapse)
                                {
                                    dr[iCurrentColumn] = HTMLMessage;
                                }
                                else
                                {
                                    dr[0] = HTMLMessage;
                                    dr[iCurrentColumn] = "121";
                                }


                            }
                            else
                            {
                                dr[iCurrentColumn] = HTMLMessage;
                            }

                            // The column index advances once per matched cell, whichever branch
                            // stored it.
                            iCurrentColumn += 1;
                        }

                        // Add the DataRow to our DataTable
                        dt.Rows.Add(dr);
                    }
                    // Increment our counter so we know if we are in the first row or not (this way we max grab the headers when we need them)
                    iCurrentRow += 1;
                }

                // Add the DataTable to our DataSet
                ds.Tables.Add(dt);
            }

            // Return the entire DataTable
            return ds;
        }
        /// <summary>
        /// Picks an RDLC file by report type, rewrites its border styles and the column widths of
        /// the tblNotesDetails tablix, and saves the result over the same file, so the change
        /// remains for later loads of that report.
        /// </summary>
        private static void ResetTableCilumanWidth(List<string> TableColumanWidthParams, string pReportType)
        {
            var reportPath = string.Empty;

            // "2" and "0" pick their own report files; any other value, null included, uses
            // MedicalRecordNotesTableReport.rdlc.
            if (pReportType == "2")
            {
                reportPath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport2.rdlc";
            }
            else if (pReportType == "0")
            {
                reportPath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport0.rdlc";
            }
            else
            {
                reportPath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport.rdlc";
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the file are not resolved during
            // Load.
            doc.XmlResolver = null;
            doc.Load(reportPath);
            // The swap is a plain text replacement on InnerXml, so only border elements written
            // exactly in these forms change. Assigning InnerXml reparses the whole document.
            if (IsTableBordercollapse == true)
            {
                doc.InnerXml = doc.InnerXml.Replace("<Border><Style>Solid</Style></Border>", "<Border><Color>White</Color><Style>None</Style></Border>");
            }
            else
            {
                doc.InnerXml = doc.InnerXml.Replace("<Border><Color>White</Color><Style>None</Style></Border>", "<Border><Style>Solid</Style></Border>");
            }

            XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(doc.NameTable);
            // The "ab" prefix is bound to the 2008/01 report definition namespace; a file using
            // another namespace yields no matches, and its widths stay unchanged.
            nsmgr1.AddNamespace("ab", "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition");

            // Selects the Width element of each tablix column, in document order, for the named
            // table.
            XmlNodeList nl = doc.SelectNodes(
               "//ab:Report//ab:Body//ab:ReportItems//ab:Tablix [@Name='tblNotesDetails']//ab:TablixBody//ab:TablixColumns//ab:TablixColumn//ab:Width",
                nsmgr1);

            if (nl != null && nl.Count > 0)
            {
                for (int i = 0; i < nl.Count; i++)
                {
                    // Widths map to columns by position: a null entry becomes "0in", and columns
                    // beyond the list get "0.53638in". For example, ["2in", null] with three
                    // columns gives 2in, 0in and 0.53638in.
                    if (i < TableColumanWidthParams.Count)
                    {
                        if (nl[i] != null)
                        {
                            nl[i].InnerText = (TableColumanWidthParams[i]!=null? TableColumanWidthParams[i]:"0in");
                        }
                    }
                    else
                    {
                        nl[i].InnerText = "0.53638in";
                    }
                }
            }
            // Saving overwrites the report file chosen above.
            doc.Save(reportPath);
        }

        #endregion
    }
}
