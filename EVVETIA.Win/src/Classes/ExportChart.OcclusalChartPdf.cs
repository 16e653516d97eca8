/*
 * Builds the occlusal dental chart report for one chart with the RDLC local report engine, renders
 * it to a file in the Temp folder, uploads it, and then runs the summary chart export for the same
 * chart. OcclusalDentalChart supplies a DataSet whose "Dental_Chart" first row gives client,
 * patient, species, dentition, date and vet fields; the method adds a logo path and the notes to
 * that table and binds three of its tables to a per-patient copy of the report definition. When
 * IsProduction is set it renders Word, posts the audit log first and uploads with that log id;
 * otherwise it renders PDF, uploads it, then logs and uploads it again under the new audit log id.
 * It reads and writes static state shared with the rest of the class (currentUser, IsProduction,
 * pAuditLogID) and resets the application property "IsDentalChartPdfConversion" to false.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// Occlusal dental chart export
        /// </summary>
        public static void OcclusalDentalChartExport(Guid chartId, string notes, ActionType pActionType,
            DateTime? pCreationDate = null, bool IsAuditLogEntry = true)
        {
            // With an empty chart id nothing is built or uploaded, and the summary chart export at
            // the end is skipped as well, because that call sits inside this block.
            if (chartId != Guid.Empty)
            {
                string clientName = "";
                string patientName = "";
                string patientID;
                string chartID = "";
                int speciesID;
                int DertionID;
                string LastName = string.Empty;
                string FileName = string.Empty;
                string PatientNmaeFile = string.Empty;
                DataSet ds = new DataSet();

                // Everything below reads Rows[0] of the "Dental_Chart" table, so that table must
                // exist and hold at least one row or the indexers throw.
                ds = ExportChart.OcclusalDentalChart(chartId);

                // A null or empty note becomes a single space; that value goes both into every
                // row's Note column and into the Notes report parameter.
                if (string.IsNullOrEmpty(notes))
                {
                    notes = " ";
                }

                clientName = ds.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
                patientName = ds.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
                patientID = ds.Tables["Dental_Chart"].Rows[0]["PatientID"].ToString();
                chartID = chartId.ToString();
                // Convert.ToInt32 throws FormatException when SpeciesID or DentitionID is empty or
                // not numeric, which stops the whole export.
                speciesID = Convert.ToInt32(ds.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());
                DertionID = Convert.ToInt32(ds.Tables["Dental_Chart"].Rows[0]["DentitionID"].ToString());

                LastName = ds.Tables["Dental_Chart"].Rows[0]["ClientLastName"].ToString();
                // FileName keeps the client last name passed through RemoveSpecialChars for use in
                // file names, while LastName keeps the raw value for the report title.
                FileName = CommonResource.RemoveSpecialChars(ds.Tables["Dental_Chart"].Rows[0]["ClientLastName"].ToString());
                PatientNmaeFile = CommonResource.RemoveSpecialChars(patientName);

                string practiceLogo = "";
                // A logo is used only when the user setting has a path. If the current user's logo
                // file exists under BasePath, the setting's path is combined with BasePath;
                // otherwise the file name is looked for under BasePath\<PracticeID>, with no
                // existence check, e.g. "logos\a.png" becomes BasePath\<PracticeID>\a.png.
                if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        practiceLogo = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        practiceLogo = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }
                string dateformat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;

                // The chart date is formatted with the user's date format for the report text,
                // before the format is altered below.
                DateTime data = (CommonResource.ParseRdrDateTime(ds.Tables["Dental_Chart"].Rows[0]["Date"].ToString()));

                String month = data.ToString(dateformat);
                // Slashes become hyphens so the date can go into file names; "dd/MM/yyyy" turns
                // into "dd-MM-yyyy", and every file name built below uses this altered format.
                dateformat = dateformat.Replace("/", "-");

                // Both values come from ToString on row fields, so the title is the patient name,
                // a space and the client last name, with a trailing space when the last name is
                // empty.
                string title = (patientName == null ? "" : patientName) + (LastName == null ? "" : " " + LastName);

                string DentialChartDate = month;
                // Like the notes, a blank date string or patient code or vet name is replaced with
                // one space before it becomes a report parameter.
                if (string.IsNullOrEmpty(DentialChartDate))
                {
                    DentialChartDate = " ";

                }

                string PatientCode = ds.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();
                if (string.IsNullOrEmpty(PatientCode))
                {
                    PatientCode = " ";
                }
                string VetName = ds.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();
                if (string.IsNullOrEmpty(VetName))
                {
                    VetName = " ";
                }

                DataTable mytable = ds.Tables["Dental_Chart"];
                // Columns.Add throws if the table already has a LogoPath column; Note, by
                // contrast, must already exist in the table because it is only assigned. Every row
                // gets the same logo and note.
                mytable.Columns.Add("LogoPath", typeof(string));
                foreach (DataRow row in mytable.Rows)
                    row["LogoPath"] = practiceLogo;

                foreach (DataRow row in mytable.Rows)
                    row["Note"] = notes;

                // Periods are stripped from both name parts; for patient "Max", client "Smith" and
                // format "dd-MM-yyyy" this gives "Occlusal Dental Chart for Max Smith
                // <date>.rdlc".
                var ReportFileName = "Occlusal Dental Chart for " + PatientNmaeFile.Replace(".", "") + " " +
                                FileName.Replace(".", "") + " " + data.ToString(dateformat) + ".rdlc";
                var basePath = currentUser.BasePath;
                var source = basePath + "\\System\\Reports\\OcclusalDentalChartReport.rdlc";
                var target = basePath + "\\System\\Reports\\" + ReportFileName;
                // Every earlier copy matching "*Chart for *.rdlc" is removed, including copies
                // made by other chart exports; attributes are set to Normal first so read-only
                // files can be deleted. The template name has no "Chart for " in it, so it is not
                // matched.
                foreach (string fileName1 in Directory.GetFiles(basePath + "\\System\\Reports\\", "*Chart for *.rdlc"))
                {
                    if (File.Exists(fileName1))
                    {
                        File.SetAttributes(fileName1, FileAttributes.Normal);
                        File.Delete(fileName1);
                    }
                }
                var reportViewer = new ReportViewer();
                // The template is copied over the per-patient name with overwrite, and the viewer
                // loads that copy rather than the template.
                File.Copy(source, target, true);
                reportViewer.LocalReport.ReportPath = target;

                // Each data source name must match a dataset name declared in the report
                // definition, or rendering fails.
                ReportDataSource rptDS = new ReportDataSource("Dental_Chart", ds.Tables["Dental_Chart"]);

                ReportDataSource rptDS1 = new ReportDataSource("Dental_Chart_Diagnosis_Desc", ds.Tables["Dental_Chart_Diagnosis_Desc"]);

                ReportDataSource rptDS2 = new ReportDataSource("Dental_Chart_Procedure_Desc", ds.Tables["Dental_Chart_Procedure_Desc"]);

                reportViewer.LocalReport.DataSources.Add(rptDS);
                reportViewer.LocalReport.DataSources.Add(rptDS1);
                reportViewer.LocalReport.DataSources.Add(rptDS2);

                string ImageName = string.Empty;
                // The chart image is taken from Temp\Occlusal.Jpeg when present; otherwise the
                // path under BasePath\<PracticeID>\<patient id>\Dental\<chart id> is used without
                // checking that it exists.
                ImageName = currentUser.BasePath + "\\Temp\\Occlusal.Jpeg";
                if (!File.Exists(ImageName))
                {
                    ImageName = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + patientID + "\\" + ChartType.Dental.ToString() + "\\" + chartID + "\\Occlusal.Jpeg";
                }


                // Seven parameters, each of which the report must declare. The title depends only
                // on speciesID: 1 gives "Canine", any other value gives "Feline", and both
                // dentition branches give the same text.
                ReportParameter[] param = new ReportParameter[7];
                if (speciesID == 1)
                {
                    if (DertionID == (int)DentitionType.Permanent)
                    {
                        param[0] = new ReportParameter("chartName", "Canine Occlusal Dental Chart");
                    }
                    else
                    {
                        param[0] = new ReportParameter("chartName", "Canine Occlusal Dental Chart");
                    }
                }
                else
                {
                    if (DertionID == (int)DentitionType.Permanent)
                    {
                        param[0] = new ReportParameter("chartName", "Feline Occlusal Dental Chart");
                    }
                    else
                    {
                        param[0] = new ReportParameter("chartName", "Feline Occlusal Dental Chart");
                    }
                }
                param[1] = new ReportParameter("rpt_path", "file:///" + ImageName);
                param[2] = new ReportParameter("DateFormate", DentialChartDate);

                param[3] = new ReportParameter("Notes", notes);
                reportViewer.LocalReport.EnableExternalImages = true;
                param[4] = new ReportParameter("ClientSirName", title);

                param[5] = new ReportParameter("PatientID", PatientCode);

                param[6] = new ReportParameter("Veterinarian", VetName);

                reportViewer.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.FullPage;
                reportViewer.LocalReport.SetParameters(param);
                reportViewer.LocalReport.Refresh();
                reportViewer.RefreshReport();
                string CreatedBy = string.Empty;
                // Insert gives "Created by", any other action type gives "Edited by"; the text is
                // sent as PdfSignatureBy with each upload.
                if (pActionType == ActionType.Insert)
                {
                    CreatedBy = "Created by " + currentUser.CurrentUser.FullName;
                }
                else
                {
                    CreatedBy = "Edited by " + currentUser.CurrentUser.FullName;
                }
                string deviceInfo = null;
                string[] streamids;

                string mimeType, encoding, filenameExtension;

                Warning[] warnings;

                // IsProduction alone chooses the Word path with audit log first, or the PDF path
                // with upload first.
                if (IsProduction)
                {
                    #region Create Dental Chart doc

                    //to Create Word (.doc) document
                    byte[] bytes = reportViewer.LocalReport.Render("WORD", deviceInfo, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);

                    var DCTextFile = "Occlusal Dental Chart for " + PatientNmaeFile.Replace(".", "") + " " +
                                FileName.Replace(".", "") + " " + data.ToString(dateformat) + ".doc";

                    // FileMode.Create overwrites any file of the same name already in Temp.
                    using (FileStream fs = new FileStream(currentUser.BasePath + "\\Temp\\" + DCTextFile, FileMode.Create))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }

                    #endregion
                    #region Uploading

                    // The viewer is released here, before any upload; only the file written to
                    // Temp is uploaded.
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                    reportViewer.LocalReport.Dispose();
                    reportViewer.Dispose();

                    /************* Creating Audit Log **************/
                    if (IsAuditLogEntry)
                    {
                        // Any failure while building or posting the audit log is passed on to the
                        // caller, so the Word upload below does not run without a current audit
                        // log id.
                        try
                        {
                            AuditlogModel auditlog = new AuditlogModel();
                            // Each Guid constructor throws FormatException when the stored value
                            // is not a GUID string, and the rethrow below passes that on.
                            auditlog.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                            auditlog.ClientID = new Guid(ds.Tables["Dental_Chart"].Rows[0]["ClientID"].ToString());
                            auditlog.PatientID = new Guid(patientID);
                            auditlog.EVVETIAUserID = new Guid(ds.Tables["Dental_Chart"].Rows[0]["VetID"].ToString());
                            auditlog.RecordType = (int)NoteType.OcclusalDentalChart;
                            auditlog.ActionType = (int)pActionType;
                            auditlog.MedicalRecordDate = (data);
                            auditlog.Filename = chartId.ToString() + ".Pdf";
                            auditlog.IsFile = false;
                            auditlog.IsPdfUpload = false;

                            // CreatedDate is set only when a creation date is given and is not
                            // DateTime.MinValue; otherwise the model keeps its own default.
                            if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                            {
                                auditlog.CreatedDate = Convert.ToDateTime(pCreationDate);
                            }

                            auditlog.RecordID = chartId;

                            var auditLogentry = APIHelper<ResponseProxy>
                                .PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG,
                                          auditlog);

                            pAuditLogID = Guid.Empty;
                            // pAuditLogID is the class-wide field read by the Word upload below;
                            // it is parsed from the response Data, so a non-GUID Data throws.
                            pAuditLogID = new Guid(auditLogentry.Data.ToString());

                            // Remove comes before Add because Add throws when the key already
                            // exists; together they leave the flag at false whether or not it was
                            // present.
                            Application.Current.Properties.Remove("IsDentalChartPdfConversion");
                            Application.Current.Properties.Add("IsDentalChartPdfConversion", false);
                        }
                        catch (Exception)
                        {
                            throw;
                        }

                    }
                    /******************** End *****************/

                    string BasePath = basePath + "\\Temp\\";
                    var attachmentProxyList = new List<FileProxy>();
                    attachmentProxyList.Add(new FileProxy
                    {
                        Path = BasePath,
                        FileName = DCTextFile
                    });

                    // When IsAuditLogEntry is false, AuditLogID carries whatever value pAuditLogID
                    // already held from an earlier call.
                    var request = new PatientReportProxy
                    {
                        PatientID = new Guid(patientID),
                        Type = ChartType.Generic,
                        Files = attachmentProxyList,
                        ChartID = chartId,
                        AuditLogID = pAuditLogID,
                        PdfSignedDate = pCreationDate,
                        PdfSignatureBy = CreatedBy
                    };
                    // The Word file goes to the Word upload route as a Generic chart tied to the
                    // chart id and the audit log id.
                    var result = APIHelper<FileResultProxy>
                      .PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT_WORD,
                      request, SourceIdenfifier.Desktop);
                    #endregion
                }
                else
                {
                    // Outside production the same report is rendered as PDF and written to Temp
                    // under a ".pdf" name built the same way as the Word one.
                    var reportData = reportViewer.LocalReport.Render("PDF", deviceInfo, out mimeType, out encoding, out filenameExtension,
                        out streamids, out warnings);
                    string ReportFileName1 = "Occlusal Dental Chart for " + PatientNmaeFile.Replace(".", "") + " " +
                       FileName.Replace(".", "") + " " + data.ToString(dateformat) + ".pdf";


                    using (FileStream fs = new FileStream(currentUser.BasePath + "\\Temp\\" + ReportFileName1, FileMode.Create))
                    {
                        fs.Write(reportData, 0, reportData.Length);
                    }
                    #region Uploading
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                    reportViewer.LocalReport.Dispose();
                    reportViewer.Dispose();
                    string fileName = currentUser.BasePath + "\\Temp\\" + ReportFileName1;
                    string BasePath = basePath + "\\Temp\\";
                    var attachmentProxyList = new List<FileProxy>();
                    attachmentProxyList.Add(new FileProxy
                    {
                        Path = BasePath,
                        FileName = ReportFileName1
                    });

                    // This first upload carries no audit log id; the audit log is written only
                    // after it succeeds.
                    var request = new PatientReportProxy
                    {
                        PatientID = new Guid(patientID),
                        Type = ChartType.Generic,
                        Files = attachmentProxyList,
                        ChartID = chartId,
                        PdfSignedDate = pCreationDate,
                        PdfSignatureBy = CreatedBy
                    };
                    var result = APIHelper<FileResultProxy>
                      .PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT,
                      request, SourceIdenfifier.Desktop);

                    // The audit log and the second upload happen only when this upload returns at
                    // least one result.
                    if (result != null && result.Count() > 0)
                    {
                        if (IsAuditLogEntry)
                        {
                            AuditlogModel auditlog = new AuditlogModel();
                            auditlog.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                            auditlog.ClientID = new Guid(ds.Tables["Dental_Chart"].Rows[0]["ClientID"].ToString());
                            auditlog.PatientID = new Guid(patientID);
                            auditlog.EVVETIAUserID = new Guid(ds.Tables["Dental_Chart"].Rows[0]["VetID"].ToString());
                            auditlog.RecordType = (int)NoteType.OcclusalDentalChart;
                            auditlog.ActionType = (int)pActionType;
                            auditlog.MedicalRecordDate = (data);
                            auditlog.IsFile = false;
                            auditlog.IsPdfUpload = true;

                            if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                            {
                                auditlog.CreatedDate = Convert.ToDateTime(pCreationDate);
                            }

                            auditlog.RecordID = chartId;

                            // The flag is reset before the audit log is posted here, whereas the
                            // Word path resets it after posting.
                            Application.Current.Properties.Remove("IsDentalChartPdfConversion");
                            Application.Current.Properties.Add("IsDentalChartPdfConversion", false);

                            var auditLogentry = APIHelper<ResponseProxy>
                                .PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG,
                                          auditlog);

                            // The response Message is parsed as a ResponseProxyStatus, and the
                            // second upload happens only when it parses to Success.
                            Enum.TryParse(auditLogentry.Message, out ResponseProxyStatus parseResult1);
                            if (parseResult1 != ResponseProxyStatus.Undefined && parseResult1 == ResponseProxyStatus.Success)
                            {
                                // The same Temp file is uploaded again with type
                                // OccusalDentalChart, and ChartID holds the new audit log id
                                // instead of the chart id.
                                var request1 = new PatientReportProxy
                                {
                                    PatientID = new Guid(patientID),
                                    Type = ChartType.OccusalDentalChart,
                                    Files = attachmentProxyList,
                                    ChartID = new Guid(auditLogentry.Data.ToString()),
                                    PdfSignedDate = pCreationDate,
                                    PdfSignatureBy = CreatedBy
                                };

                                APIHelper<FileResultProxy>
                                    .PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, request1, SourceIdenfifier.Desktop);
                            }
                        }
                    }
                    #endregion
                }

                #region Occlusal Summary Chart PDF
                // The summary chart export receives the same arguments after either path; an
                // exception anywhere above means it never runs.
                DentalSummaryChartPdfExport(chartId, notes, pActionType, pCreationDate, IsAuditLogEntry);
                #endregion
            }
        }
    }
}
