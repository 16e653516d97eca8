/*
 * Builds a dental summary chart report for one chart, writes it to the Temp folder and uploads it
 * to the server, with an optional audit log entry. DentalSummaryChartPdfExport fetches the chart
 * and its note, downloads any files attached to the note, and loads the report tables through
 * DentalChart. It then adds logo, image and note columns and renders a per-patient copy of the
 * DentalSummaryChartReport.rdlc template. When IsProduction is set, the output is a Word .doc; the
 * audit entry is saved first and its ID, kept in the shared pAuditLogID field, goes with the
 * upload. Otherwise the output is a PDF that is uploaded first, and the audit entry and a second
 * audit-typed upload follow only after that upload returns results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows.Controls;
using System.Windows.Documents;
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Path = System.IO.Path;
using Microsoft.Reporting.WinForms;

namespace EVVETIA.Win.Classes
{
    /// <summary>
    /// Exports a medical record that is passed in, to PDF, to the temp folder.
    /// </summary>
    public static partial class ExportChart
    {
        /// <summary>
        /// notes is only a fallback when the chart has no note text. pActionType sets the "Created
        /// by" or "Edited by" signature and is recorded in the audit entry. pCreationDate is sent
        /// as the signed date. IsAuditLogEntry set to false skips every audit step in both
        /// branches.
        /// </summary>
        public static void DentalSummaryChartPdfExport(Guid chartId, string notes, ActionType pActionType, DateTime? pCreationDate = null, bool IsAuditLogEntry = true)
        {
            // The Temp folder under the user's base path receives the output file and may hold a
            // prepared occlusal image, so it is created before anything else runs.
            var path = currentUser.BasePath + "\\Temp\\";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string outputFileName = string.Empty,
                appName = "",
                pdfName = "",
                documentGuid = string.Empty,
                client_LastName = string.Empty,
                cleanclient_LastName = string.Empty,
                cleanclient_PatientName = string.Empty,
                DentalChartNotes = string.Empty,
                DentalChartImgPath = string.Empty,
                CatDogImgPath = string.Empty,
                OtherDogImgPath = string.Empty;

            // An empty or null note becomes a single space, so the Notes parameter and the Note
            // column still get a non-empty value when the chart has no note text either.
            if (string.IsNullOrEmpty(notes))
            {
                notes = " ";
            }

            // With an empty chart ID, nothing is fetched, rendered or uploaded; the method ends
            // after making sure the Temp folder exists.
            if (chartId != Guid.Empty)
            {
                int speciesId;
                var chart = new DentalChart();
                dynamic content = new System.Dynamic.ExpandoObject();
                content.id = chartId;
                // The chart ID travels in the id member of a dynamic object passed as the request
                // content.
                chart = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.ServiceClient, content);
                var clientName = chart.ClientName;
                var patientName = chart.PatientName;
                documentGuid = chartId.ToString();

                // Note text stored with the chart takes precedence over the notes argument.
                if (chart.NotesDetail != null && !string.IsNullOrEmpty(chart.NotesDetail.Notes))
                {
                    notes = chart.NotesDetail.Notes;
                }

                client_LastName = chart.ClientLastName;
                // Special characters are stripped from the last name and patient name because both
                // become part of the report copy name and the output file name.
                cleanclient_LastName = CommonResource.RemoveSpecialChars(chart.ClientLastName);
                cleanclient_PatientName = CommonResource.RemoveSpecialChars(patientName);

                NotesModel notesModel = new NotesModel();
                // The chart's linked note supplies the attached files; their IDs go to
                // DownloadFiles with the dental chart note type, patient ID and chart ID, and no
                // call is made when the list is null or empty.
                notesModel = CommonResource.GetNoteById(chart.NoteID);
                notesModel.FileDetails = notesModel.FileDetails;

                if (notesModel.FileDetails != null)
                {
                    var fileIDs = notesModel.FileDetails.Select(l => l.ID).ToList();

                    if (fileIDs.Count > 0)
                    {
                        CommonResource.DownloadFiles(fileIDs, NoteType.DentalChart.ToString(), chart.PatientID.ToString(),
                            documentGuid.ToString());
                    }
                }

                DataSet dsDentalChart = new DataSet();
                // The dataset's named tables feed the report. Dental_Chart must have at least one
                // row, because its first row supplies species, date, patient code and vet name.
                // SpeciesID is read as text and converted, so a blank or non-numeric value throws.
                dsDentalChart = DentalChart(chartId);
                speciesId = Convert.ToInt32(dsDentalChart.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());
                var setting = System.Windows.Application.Current.Properties["UserSetting"] as UserSetting;

                var dtDentalChartotherDetail = dsDentalChart.Tables["Dental_Chart_Other_Detail"];

                // The default logo is the trademark logo in the System folder; it is replaced only
                // when the user setting names a practice logo.
                var practiceLogoPath = Path.Combine(currentUser.BasePath, "System", "Logo-with-trademark.jpg");

                var UserSettings = System.Windows.Application.Current.Properties["UserSetting"] as UserSetting;
                if (UserSettings.PracticeLogoFilePath != null)
                {
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                        practiceLogoPath = Path.Combine(currentUser.BasePath,
                            (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    else
                        practiceLogoPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(),
                            Path.GetFileName(currentUser.PracticeLogoFilePath));
                }

                var DentalOcclusalImgPath = "";

                // An occlusal image already in Temp is preferred. If none is there, the path
                // points into the chart's own folder,
                // BasePath\<PracticeID>\<PatientID>\Teeth\<chartId>\Occlusal.Jpeg, where Teeth
                // comes from ChartType.Teeth.
                DentalOcclusalImgPath = currentUser.BasePath + "\\Temp\\Occlusal.Jpeg";
                if (!File.Exists(DentalOcclusalImgPath))
                {
                    DentalOcclusalImgPath = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString();
                    DentalOcclusalImgPath += "\\" + chart.PatientID.ToString();
                    DentalOcclusalImgPath += "\\" + ChartType.Teeth.ToString();
                    DentalOcclusalImgPath += "\\" + documentGuid;
                    DentalOcclusalImgPath += "\\Occlusal.Jpeg";
                }

                // No values are written to the Flag column here, so every row of the other-detail
                // table holds DBNull for it.
                dtDentalChartotherDetail.Columns.Add("Flag", typeof(bool));

                var dtDentalChart = dsDentalChart.Tables["Dental_Chart"];
                // These columns carry the index setting and the two image paths into the report as
                // data fields; the loop below gives every row the same values.
                dtDentalChart.Columns.Add("IsPICode", typeof(bool));
                dtDentalChart.Columns.Add("LogoPath", typeof(string));
                dtDentalChart.Columns.Add("ChartImagePath", typeof(string));

                foreach (DataRow dr in dtDentalChart.Rows)
                {
                    dr["IsPICode"] = setting.IsPlaqueandCalculusIndex;
                    dr["LogoPath"] = practiceLogoPath;
                    dr["ChartImagePath"] = DentalOcclusalImgPath;
                    // Note is not added above, so it must already exist in the Dental_Chart table,
                    // or the row indexer throws.
                    dr["Note"] = notes;
                }

                string sDateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                // The first row's date is formatted with the user's format for the DateFormate
                // parameter.
                DateTime date = CommonResource.ParseRdrDateTime(dsDentalChart.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                var getdate = date.ToString(sDateFormat);
                // Slashes become dashes, so dd/MM/yyyy turns into dd-MM-yyyy; the dashed format is
                // used for file names, where a slash would act as a path separator.
                sDateFormat = sDateFormat.Replace("/", "-");
                string ClientSirName = string.Empty;
                // For patient name P and last name L this gives "P L"; a null last name gives "P",
                // and a null patient name gives " L".
                ClientSirName = (patientName == null ? "" : patientName) + (client_LastName == null ? "" : " " + client_LastName);
                string getdateFormat = getdate;

                // Blank date, patient code and vet name are each replaced by a single space,
                // matching the note handling, so no report parameter receives an empty string.
                if (string.IsNullOrEmpty(getdateFormat))
                    getdateFormat = " ";

                string getpatientCode = dsDentalChart.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();

                if (string.IsNullOrEmpty(getpatientCode))
                    getpatientCode = " ";

                string getvetName = dsDentalChart.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();

                if (string.IsNullOrEmpty(getvetName))
                    getvetName = " ";

                string purchaseOrderToPracticeReportPath = "";
                string reportFileName = "";
                string basePath = "";

                string exportLocation = "";

                // The parameters fill six fixed slots. Slot 0 holds the chart title chosen from
                // the species; slots 1 to 5 are filled before SetParameters. Each name must match
                // a parameter declared in the RDLC template.
                var reportParameters = new ReportParameter[6];

                // delete copied report files
                foreach (string file in Directory.GetFiles(Path.Combine(currentUser.BasePath, "System\\Reports\\"),
                             "*Chart for *.rdlc"))
                {
                    if (File.Exists(file)) // If file found, delete it    
                    {
                        // The read-only attribute is cleared first because File.Delete fails on a
                        // read-only file. The pattern matches the per-patient copies made below,
                        // so copies left by earlier exports are removed before a new one is
                        // written.
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                }

                byte[] bytes = null;
                string FileName = string.Empty;

                string output = string.Empty;
                output = currentUser.BasePath + "\\Temp\\" + FileName;

                string createrName = string.Empty;

                // ActionType.Added gives "Created by <full name>", and any other action type gives
                // "Edited by <full name>". The text goes out as PdfSignatureBy with every upload
                // in both branches.
                if (pActionType == ActionType.Added)
                {
                    createrName = "Created by " + currentUser.CurrentUser.FullName;
                }
                else
                {
                    createrName = "Edited by " + currentUser.CurrentUser.FullName;
                }

                string strPath = currentUser.BasePath + "\\Temp\\";
                var FileProxyDetails = new List<FileProxy>();

                // Species ID 1 selects the canine title; any other species ID selects the feline
                // title.
                if (speciesId == 1)
                {
                    if (chart.DentitionID == (int)DentitionType.Permanent)
                    {
                        reportParameters[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                    }
                    else
                    {
                        reportParameters[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                    }
                }
                else
                {
                    if (chart.DentitionID == (int)DentitionType.Permanent)
                    {
                        reportParameters[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                    }
                    else
                    {
                        reportParameters[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                    }
                }

                var report = new ReportViewer();

                // The template copy is named from the names with dots removed and the dashed date,
                // for example "Dental Summary Chart for P L dd-MM-yyyy.rdlc". Copy overwrites any
                // file of that name, and the viewer loads the report from the copy.
                pdfName = "Dental Summary Chart for " + cleanclient_PatientName.Replace(".", "") + " " + cleanclient_LastName.Replace(".", "") + " " + date.ToString(sDateFormat) + ".rdlc";
                string ReportFileNameOriginal = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalSummaryChartReport.rdlc");
                purchaseOrderToPracticeReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\" + pdfName);
                System.IO.File.Copy(ReportFileNameOriginal, purchaseOrderToPracticeReportPath, true);

                report.LocalReport.ReportPath = purchaseOrderToPracticeReportPath;

                // Each ReportDataSource name must match a dataset name in the report definition,
                // and all six tables must be present in the dataset returned by DentalChart.
                var rdrDentalChart = new ReportDataSource("Dental_Chart", dsDentalChart.Tables["Dental_Chart"]);
                var rdrDentalChart_PALPPD_Detail = new ReportDataSource("Dental_Chart_PALPPD_Detail",
                    dsDentalChart.Tables["Dental_Chart_PALPPD_Detail"]);
                var rdrDentalChart_Other_Detail = new ReportDataSource("Dental_Chart_Other_Detail",
                    dsDentalChart.Tables["Dental_Chart_Other_Detail"]);
                var rdrDental_Chart_Diagnosis_Desc = new ReportDataSource("Dental_Chart_Diagnosis_Desc",
                    dsDentalChart.Tables["Dental_Chart_Diagnosis_Desc"]);
                var rdrDental_Chart_Procedure_Desc = new ReportDataSource("Dental_Chart_Procedure_Desc",
                    dsDentalChart.Tables["Dental_Chart_Procedure_Desc"]);
                var rdrDental_Chart_Tooth_Header = new ReportDataSource("Dental_Chart_Tooth_Header",
                    dsDentalChart.Tables["Dental_Chart_Tooth_Header"]);

                // External images must be enabled for a local report to load images from file
                // paths such as the LogoPath and ChartImagePath values.
                report.LocalReport.EnableExternalImages = true;

                report.LocalReport.DataSources.Add(rdrDentalChart);
                report.LocalReport.DataSources.Add(rdrDentalChart_PALPPD_Detail);
                report.LocalReport.DataSources.Add(rdrDentalChart_Other_Detail);
                report.LocalReport.DataSources.Add(rdrDental_Chart_Diagnosis_Desc);
                report.LocalReport.DataSources.Add(rdrDental_Chart_Procedure_Desc);
                report.LocalReport.DataSources.Add(rdrDental_Chart_Tooth_Header);

                reportParameters[1] = new ReportParameter("DateFormate", getdateFormat);
                reportParameters[2] = new ReportParameter("Notes", notes);
                reportParameters[3] = new ReportParameter("ClientSirName", ClientSirName);
                reportParameters[4] = new ReportParameter("PatientID", getpatientCode);
                reportParameters[5] = new ReportParameter("Veterinarian", getvetName);

                // Both data sources and parameters are in place before Render is called in either
                // branch.
                report.LocalReport.SetParameters(reportParameters);
                report.LocalReport.Refresh();
                report.RefreshReport();

                if (IsProduction)
                {
                    // Production renders with the WORD format; the file name matches the PDF
                    // branch except for the .doc extension.
                    bytes = report.LocalReport.Render("WORD", null, out _, out _, out _, out _, out _);
                    FileName = "Dental Summary Chart for " + cleanclient_PatientName.Replace(".", "") + " " + cleanclient_LastName.Replace(".", "") + " " + date.ToString(sDateFormat) + ".doc";

                    // FileMode.Create overwrites an earlier export of the same name in Temp.
                    using (System.IO.FileStream stream = new FileStream(currentUser.BasePath + "\\Temp\\" + FileName, FileMode.Create))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }

                    // Report resources are released only after the bytes are on disk; the viewer
                    // is not used again in this method.
                    report.LocalReport.ReleaseSandboxAppDomain();
                    report.LocalReport.Dispose();
                    report.Dispose();

                    if (IsAuditLogEntry)
                    {
                        //EVVETIA - 649 Audit Log must be added for each Dental Chart creation and update
                        try
                        {
                            // ClientID is parsed from the chart's string value and PracticeID from
                            // the application property, so a value not in GUID form throws here
                            // and is passed on by the catch below.
                            var _auditLog = new AuditlogModel()
                            {
                                PracticeID = new Guid(System.Windows.Application.Current.Properties["PracticeID"].ToString()),
                                ClientID = new Guid(chart.ClientID),
                                PatientID = chart.PatientID,
                                EVVETIAUserID = chart.VetID,
                                RecordType = (int)NoteType.DentalSummaryChart,
                                ActionType = (int)pActionType,
                                MedicalRecordDate = date,
                                Filename = chartId + ".pdf",
                                IsFile = false,
                                IsPdfUpload = false
                            };

                            // When the caller's creation date differs from DateTime.MinValue, it
                            // replaces the audit entry's CreatedDate.
                            if (pCreationDate != DateTime.MinValue)
                            {
                                _auditLog.CreatedDate = Convert.ToDateTime(pCreationDate);
                            }
                            _auditLog.RecordID = chartId;

                            var oResult = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, _auditLog, SourceIdenfifier.ServiceClient);

                            // The audit ID is set before the upload below so the Word file is
                            // linked to this log entry. Any exception in the audit step is
                            // passed on to the caller, so the upload does not happen without it.
                            pAuditLogID = Guid.Empty;
                            // The service returns the new audit log ID in Data, which must be a
                            // GUID string; a null Data or any other format throws.
                            pAuditLogID = new Guid(oResult.Data.ToString());
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }

                    // The upload describes the file by folder and name, pointing at the .doc
                    // written above, and carries pAuditLogID as its audit link.
                    strPath = currentUser.BasePath + "\\Temp\\";
                    FileProxyDetails = new List<FileProxy>();
                    FileProxyDetails.Add(new FileProxy()
                    {
                        Path = strPath,
                        FileName = FileName
                    });

                    var filedata = new PatientReportProxy()
                    {
                        PatientID = chart.PatientID,
                        Type = ChartType.DentalChart,
                        Files = FileProxyDetails,
                        ChartID = chartId,
                        AuditLogID = pAuditLogID,
                        PdfSignedDate = pCreationDate,
                        PdfSignatureBy = createrName
                    };


                    // Word output is posted to the Word-specific upload route.
                    var entireResponse = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT_WORD, filedata, SourceIdenfifier.ServiceClient);

                    if (entireResponse != null)
                    {
                        var iFileCount = entireResponse.Count();
                    }
                }
                else
                {
                    // Outside production, the same base name is rendered as a PDF with a .pdf
                    // extension.
                    bytes = report.LocalReport.Render("PDF", null, out _, out _, out _, out _, out _);
                    FileName = "Dental Summary Chart for " + cleanclient_PatientName.Replace(".", "") + " " + cleanclient_LastName.Replace(".", "") + " " + date.ToString(sDateFormat) + ".pdf";

                    using (System.IO.FileStream stream = new FileStream(currentUser.BasePath + "\\Temp\\" + FileName, FileMode.Create))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }

                    report.LocalReport.ReleaseSandboxAppDomain();
                    report.LocalReport.Dispose();
                    report.Dispose();

                    // output ends as the full Temp path of the written PDF.
                    output = currentUser.BasePath + "\\Temp\\" + FileName;
                    strPath = currentUser.BasePath + "\\Temp\\";
                    FileProxyDetails = new List<FileProxy>();
                    FileProxyDetails.Add(new FileProxy()
                    {
                        Path = strPath,
                        FileName = FileName
                    });

                    // This first PDF upload carries no audit log ID; the audit copy below makes
                    // that link.
                    var pdfFile = new PatientReportProxy()
                    {
                        PatientID = chart.PatientID,
                        Type = ChartType.DentalChart,
                        Files = FileProxyDetails,
                        ChartID = chartId,
                        PdfSignedDate = pCreationDate,
                        PdfSignatureBy = createrName
                    };

                    var pdfFileResponse = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, pdfFile, SourceIdenfifier.ServiceClient);

                    // Audit logging here depends on the upload: a null or empty response skips
                    // both the audit entry and the audit copy.
                    if (pdfFileResponse != null && pdfFileResponse.Count() > 0)
                    {
                        if (IsAuditLogEntry)
                        {
                            //EVVETIA - 649 Audit Log must be added for each Dental Chart creation and update
                            var _auditLog = new AuditlogModel()
                            {
                                PracticeID = new Guid(System.Windows.Application.Current.Properties["PracticeID"].ToString()),
                                ClientID = new Guid(chart.ClientID),
                                PatientID = chart.PatientID,
                                EVVETIAUserID = chart.VetID,
                                RecordType = (int)NoteType.DentalSummaryChart,
                                ActionType = (int)pActionType,
                                MedicalRecordDate = date,
                                IsFile = false,
                                IsPdfUpload = true,
                                CreatedDate = Convert.ToDateTime(pCreationDate),
                                RecordID = chartId
                            };

                            // In this branch, IsPdfUpload is true, CreatedDate is always taken
                            // from pCreationDate, and exceptions from the save are not caught
                            // locally.
                            var oResult = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, _auditLog, SourceIdenfifier.ServiceClient);
                            ResponseProxyStatus iRetStatus = ResponseProxyStatus.Exception;
                            // The message is parsed as a ResponseProxyStatus. When parsing fails,
                            // TryParse sets the out value to the enum's default, so only a message
                            // that parses to Created leads to the audit copy.
                            Enum.TryParse(oResult.Message, out iRetStatus);

                            if (iRetStatus != ResponseProxyStatus.Exception && iRetStatus == ResponseProxyStatus.Created)
                            {
                                // The same PDF is sent again under the DentalChartAudit type, with
                                // ChartID set to the audit log ID returned in Data rather than the
                                // chart ID.
                                var _filedata = new PatientReportProxy()
                                {
                                    PatientID = chart.PatientID,
                                    Type = ChartType.DentalChartAudit,
                                    Files = FileProxyDetails,
                                    ChartID = new Guid(oResult.Data.ToString()),
                                    PdfSignedDate = pCreationDate,
                                    PdfSignatureBy = createrName
                                };

                                var _pdfFileResponse = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, _filedata, SourceIdenfifier.ServiceClient);

                            }
                        }
                    }

                }
            }
        }
    }
}
