/*
 * Builds a PDF of one annotated client-education note, uploads it as a patient report, then
 * records an audit log entry. AnnotatedClientEducationChart fetches the note from the API, copies
 * selected fields into new NotesModel rows and returns them as a DataTable named
 * "Annotated_Client_Education_Chart", with empty FilePath and LogoPath columns added.
 * PdfExportAnnotatedClientEducationChart reads its header values from the first row and downloads
 * the note's attachment. It fills the two path columns, renders a per-note copy of the RDLC
 * template to BasePath\Temp and posts that PDF. Both methods depend on currentUser and on
 * Application.Current.Properties holding "UserSetting" and "PracticeID".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Reporting.WinForms;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        #region Charts

        #region PdfExportAnnotatedClientEducationChart

        /// <summary>
        /// After insert new Note a PDF file is created and saved automatically for that patient even no user action
        /// Create pdf after insert and update operation  
        /// </summary>
        public static void PdfExportAnnotatedClientEducationChart(Guid pNotesID, ActionType pActionType,
            DateTime? pCreationDate = null)
        {
            // The rendered PDF is written into this Temp folder later, so it is created first if
            // it is missing.
            var paggingDetailsPath = currentUser.BasePath + @"\Temp\";
            if (!Directory.Exists(paggingDetailsPath))
            {
                Directory.CreateDirectory(paggingDetailsPath);
            }

            string clientFirstName = "";
            string Name = "";
            string clientSurName = string.Empty;
            string patientFirstName = string.Empty;
            string patientSurName = string.Empty;
            string pdfName = "";
            string notesfilepath = string.Empty;

            ReportViewer rptViewerChart = new ReportViewer();
            string f_location = currentUser.BasePath;
            var ds = new DataSet();
            // Every header value below is read from row 0, so a query that yields no rows makes
            // these reads throw before anything is rendered.
            ds = AnnotatedClientEducationChart(pNotesID);
            clientFirstName = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientName"].ToString();
            Name = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientName"].ToString();
            Guid pID = new Guid(ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientID"].ToString());
            notesfilepath = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["NotesFilePath"].ToString();
            Guid pFileId = new Guid(ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["NotesFileID"].ToString());
            Guid pFileMedId = new Guid(ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["NoteId"].ToString());
            clientSurName = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientLastName"].ToString();
            // patientFirstName holds the cleaned client surname and patientSurName holds the
            // cleaned patient name. The two are used only to build the .rdlc and .pdf file names,
            // with dots stripped.
            patientFirstName = CommonResource.RemoveSpecialChars(clientSurName);
            patientSurName = CommonResource.RemoveSpecialChars(Name);
            DataTable dt = ds.Tables["Annotated_Client_Education_Chart"];
            var imgLogo = "";
            // The logo is used only when UserSetting has a logo path. If that file exists under
            // BasePath it is used; otherwise the path falls back to BasePath\PracticeID\<logo file
            // name>. With no setting, imgLogo stays empty.
            if ((System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath !=
                null)
            {
                if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    imgLogo = Path.Combine(currentUser.BasePath, (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                else
                {
                    imgLogo = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                }
            }
            var DateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            var DateFormat2 = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;

            var chartDate =
                CommonResource.ParseRdrDateTime(
                    ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["Date"].ToString());

            var LabDate = chartDate.ToString(DateFormat);
            // The slash-free format is used only in file names, because "/" would act as a path
            // separator there. For example, "dd/MM/yyyy" becomes "dd-MM-yyyy". LabDate keeps the
            // original format for the report parameter.
            DateFormat = DateFormat.Replace("/", "-");
            var ClientName = ((Name == null ? "" : Name) + (clientSurName == null ? "" : " " + clientSurName));
            var Date = LabDate;
            // Date, code and title each fall back to a single space, so no report parameter
            // receives an empty string.
            if (string.IsNullOrEmpty(Date))
            {
                Date = " ";
            }

            var code = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientCode"].ToString();
            if (string.IsNullOrEmpty(code))
            {
                code = " ";
            }

            var title = ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["Title"].ToString();
            if (string.IsNullOrEmpty(title))
            {
                title = " ";
            }

            var species = " ";

            // Requests the note's attachment by its file ID. filePath is then built as
            // BasePath\PracticeID\PatientID\NotesFile\NoteId\<attachment file name>.
            CommonResource.DownloadFiles(new List<Guid>() {pFileId},
                NoteType.NotesFile.ToString(), pID.ToString(),
                pFileMedId.ToString(), false);
            var filePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(),
                pID.ToString(), NoteType.NotesFile.ToString() + "\\",
                pFileMedId.ToString() + @"\" + Path.GetFileName(notesfilepath));

            // AnnotatedClientEducationChart added these two columns empty. Every row now gets the
            // same attachment and logo path, which pairs with EnableExternalImages below.
            foreach (DataRow dr in dt.Rows)
            {
                dr["FilePath"] = filePath;
                dr["LogoPath"] = imgLogo;
            }

            var _UserSetting = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting);
            var reportPath = "";
            var reportPathT = "";
            var reportpath = "";
            var fileName = "";

            // These parameters are applied only when LabDate is not empty; see the check before
            // rendering.
            var reportParameterCollection = new[]
            {
                new ReportParameter("DateFormate", Date),
                new ReportParameter("chartName", "Annotated Client Education"),
                new ReportParameter("PracticeName", (currentUser.CurrentUser.PracticeName)),
                new ReportParameter("ClientSirName", ClientName),
                new ReportParameter("PatientID", code),
                new ReportParameter("Title", title),
                new ReportParameter("Species", species),
            };
            // Name of the per-note template copy: "Annotated Client Education for <patient name>
            // <client surname> <dashed date>.rdlc". The PDF uses the same stem with ".pdf".
            pdfName = "Annotated Client Education for " + patientSurName.Replace(".", "") + " " +
                      patientFirstName.Replace(".", "") + " " + chartDate.ToString(DateFormat) + ".rdlc";
            reportPath = currentUser.BasePath + @"\System\Reports\AnnotatedClientEducationChartReport.rdlc";
            reportPathT = currentUser.BasePath + @"\System\Reports\" + pdfName;
            var directory = currentUser.BasePath + @"\System\Reports\";
            // Before the template is copied, files in the Reports folder that match this pattern
            // are deleted. Their attributes are reset to Normal first, so read-only copies can be
            // removed too.
            var filter = "*Chart for *.rdlc";
            var sourceFiles = Directory.GetFiles(directory, filter);
            foreach (var sourceFile in sourceFiles)
            {
                if (File.Exists(sourceFile))
                {
                    File.SetAttributes(sourceFile, FileAttributes.Normal);
                    File.Delete(sourceFile);
                }
            }

            // Overwrite is on, so exporting the same names and date again replaces the earlier
            // copy instead of throwing.
            File.Copy(reportPath, reportPathT, true);

            // The data source name must match the DataTable name set in
            // AnnotatedClientEducationChart.
            rptViewerChart.LocalReport.ReportPath = reportPathT;
            ReportDataSource rdsClientEducationChart = new ReportDataSource("Annotated_Client_Education_Chart",
                ds.Tables["Annotated_Client_Education_Chart"]);
            rptViewerChart.LocalReport.EnableExternalImages = true;
            rptViewerChart.LocalReport.DataSources.Add(rdsClientEducationChart);
            if (LabDate != "")
            {
                rptViewerChart.LocalReport.SetParameters(reportParameterCollection);
                rptViewerChart.LocalReport.Refresh();
            }
            // Refresh the report
            rptViewerChart.RefreshReport();
            //write the pdf
            string mimeType;
            string encoding;
            string extension;
            string[] streamIds;
            Warning[] warnings;
            string encodingType = null;
            // Render returns the whole PDF as one byte array. FileMode.Create then writes it to
            // Temp, replacing any earlier export with the same file name.
            var streamOutput = rptViewerChart.LocalReport.Render("PDF", encodingType, out mimeType, out encoding, out extension, out streamIds, out warnings);
            fileName = "Annotated Client Education for " + patientSurName.Replace(".", "") + " " +
                       patientFirstName.Replace(".", "") + " " + chartDate.ToString(DateFormat) + ".pdf";
            using (var stream = new FileStream(f_location + @"\Temp\" + fileName, FileMode.Create))
            {
                stream.Write(streamOutput, 0, streamOutput.Length);
            }

            // close the file
            rptViewerChart.LocalReport.ReleaseSandboxAppDomain();
            // The viewer is released and disposed once the bytes are written. The using block has
            // already closed the file, so the upload below can read it.
            rptViewerChart.LocalReport.Dispose();
            rptViewerChart.Dispose();
            var fileTempPath = f_location + @"\Temp\" + fileName;
            string pdfSig = string.Empty;
            // The signature reads "Created by" for Add and "Edited by" for any other action type,
            // followed by the user's full name.
            if (pActionType == ActionType.Add)
            {
                pdfSig = "Created by " + currentUser.CurrentUser.FullName;
            }
            else
            {
                pdfSig = "Edited by " + currentUser.CurrentUser.FullName;
            }
            var fApiFileTempPath = f_location + @"\Temp\";
            // FileProxy carries the folder and the file name separately. The same list is reused
            // for the audit-log upload further down.
            var fileListProxy = new List<FileProxy>();
            fileListProxy.Add(new FileProxy() { Path = fApiFileTempPath, FileName = fileName });
            // The report is tied to the patient and uses the note ID as ChartID, so the upload is
            // linked to this note.
            PatientReportProxy patientReportProxy = new PatientReportProxy()
            {
                PatientID = new Guid(pID.ToString()),
                Type = ChartType.AnnotatedClientEducationChart,
                Files = fileListProxy,
                ChartID = pFileMedId,
                PdfSignatureBy = pdfSig
            };
            var responseUploadAPIProxy = APIHelper<FileResultProxy>.PostFilesAsync(
               ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT,
                 patientReportProxy, SourceIdenfifier.Desktop);
            // The audit log is written only when the upload response is non-null and has at least
            // one entry.
            if (responseUploadAPIProxy != null && responseUploadAPIProxy.Count() > 0)
            {
                var auditLogModel = new AuditlogModel
                {

                    PracticeID = new Guid((System.Windows.Application.Current.Properties["PracticeID"]).ToString()),
                    ClientID = new Guid(ds.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientID"].ToString()),
                    PatientID = pID,
                    EVVETIAUserID = currentUser.CurrentUser.ID,
                    RecordType = Convert.ToInt32(NoteType.AnnotatedClientEducation),
                    ActionType = Convert.ToInt32(pActionType),
                     MedicalRecordDate = chartDate,
                    IsFile = false,
                    IsPdfUpload = true
                };

                // CreatedDate is overridden only when the caller passes a real creation date. Null
                // and DateTime.MinValue leave the model's default in place.
                if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                {
                    auditLogModel.CreatedDate = Convert.ToDateTime(pCreationDate);
                }

                auditLogModel.RecordID = pFileMedId;

                var responseAuditLog = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, auditLogModel);
                ResponseProxyStatus status = ResponseProxyStatus.Success;
                // The response message is parsed into ResponseProxyStatus. If parsing fails,
                // TryParse sets status to the enum's zero value, not the Success it was
                // initialised with.
                Enum.TryParse(responseAuditLog.Message, out status);
                if (status != ResponseProxyStatus.Success && status == ResponseProxyStatus.True)
                {
                    // In this branch the same PDF is uploaded again as an AuditLogChart. Its
                    // ChartID is the Guid parsed from the audit response's Data, so Data must be a
                    // valid Guid string.
                    PatientReportProxy patientReportProxyAudit = new PatientReportProxy()
                    {
                        PatientID = new Guid(pID.ToString()),
                        Type = ChartType.AuditLogChart,
                        Files = fileListProxy,
                        ChartID = new Guid(Convert.ToString(responseAuditLog.Data)),
                        PdfSignatureBy = pdfSig
                    };
                    var responseUploadAPIProxyAudit = APIHelper<FileResultProxy>.PostFilesAsync(
                       ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT,
                         patientReportProxyAudit, SourceIdenfifier.Desktop);


                }
            }
        }
        /// <summary>
        /// Queries the notes endpoint with an ExpandoObject that carries noteId, then builds one
        /// NotesModel per returned item. Temp.ID and Temp.PatientID both take the patient ID, while
        /// NoteId takes the note's own ID. The resulting DataSet feeds both the header reads and
        /// the report data source in the export method.
        /// </summary>
        static DataSet AnnotatedClientEducationChart(Guid pNoteId)
        {
            var getNotesDetails = new List<NotesModel>();
            var NotesList = new List<NotesModel>();
            var dsGroupSession = new DataSet();
            dynamic requestModel = new ExpandoObject();
            requestModel.noteId = pNoteId;
            getNotesDetails =
            APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_ANNOTATED_CLIENT_EDUCATION_CHART_BY_ID, SourceIdenfifier.App, requestModel);
            // A non-empty response is required before the loop runs; with no items, NotesList
            // stays empty and the table gets no rows.
            if (getNotesDetails.Count > 0)
            {
                foreach (NotesModel l_Notes in getNotesDetails)
                {
                    NotesModel Temp = new NotesModel();
                    Temp.PatientName = l_Notes.PatientName;
                    Temp.ClientName = l_Notes.ClientName;
                    Temp.ClientLastName = l_Notes.ClientLastName;
                    Temp.Title = l_Notes.Title;
                    Temp.Notes = l_Notes.Notes;
                    Temp.Date = Convert.ToDateTime(l_Notes.Date);
                    Temp.ID = l_Notes.PatientID;
                    Temp.PatientID = l_Notes.PatientID;
                    Temp.ClientID = l_Notes.ClientID;
                    Temp.NoteId = l_Notes.ID;
                    Temp.PatientCode = l_Notes.PatientCode;
                    if (l_Notes.FileDetails != null && l_Notes.FileDetails.Count > 0)
                    {
                        // Each pass overwrites the same four fields, so only the last attachment's
                        // name, path, type and ID remain on the row. The path is prefixed with
                        // FileUploadedPath.
                        for (int i = 0; i < l_Notes.FileDetails.Count; i++)
                        {
                            Temp.NotesFileName = l_Notes.FileDetails[i].FileName.ToString();
                            Temp.NotesFilePath = @Path.Combine(FileUploadedPath, l_Notes.FileDetails[i].FilePath.ToString());
                            Temp.NotesFileType = l_Notes.FileDetails[i].FileType.ToString();
                            Temp.NotesFileID = l_Notes.FileDetails[i].ID;
                        }
                    }
                    NotesList.Add(Temp);
                }
            }
            var dt = ToDataTable(NotesList);
            // The table name is the key the export method uses for every lookup and for the
            // ReportDataSource.
            dt.TableName = "Annotated_Client_Education_Chart";
            dsGroupSession.Tables.Add(dt);
            DataTable reportTable = dsGroupSession.Tables["Annotated_Client_Education_Chart"];
            // FilePath and LogoPath start empty; the caller fills them with local paths once the
            // attachment has been downloaded.
            reportTable.Columns.Add("FilePath", typeof(string));
            reportTable.Columns.Add("LogoPath", typeof(string));
            return dsGroupSession;
        }

        #endregion
    }
}
#endregion
