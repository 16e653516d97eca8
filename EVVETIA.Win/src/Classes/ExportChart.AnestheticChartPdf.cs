/*
 * Builds the anesthetic monitoring chart PDF for one chart and uploads it as a patient report,
 * with an optional audit-log entry that gets its own copy of the file. PdfExportAnestheticChart
 * resets the shared static dsAnestheticChart and fills it through AnestheticChart, which calls the
 * chart API and adds the monitoring, time-detail and pivot tables. It then copies the main RDLC
 * template and sets the show/hide parameters. It renders to PDF in the user's Temp folder and
 * posts the file. During rendering, SetSubDataSource runs for each subreport and binds tables from
 * the same shared DataSet by name. AnestheticChart must run before the file name is built, because
 * it sets pAnesDate, which the names use.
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

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// pActionType picks the "Created by" or "Edited by" label and is stored in the audit
        /// entry. The audit entry is posted only when IsAuditLogEntry is true and the first upload
        /// returned at least one result. pCreationDate sets the audit CreatedDate only when it is
        /// neither null nor DateTime.MinValue.
        /// </summary>
        public static void PdfExportAnestheticChart(Guid ChartId, ActionType pActionType, bool IsAuditLogEntry, DateTime? pCreationDate = null)
        {
            // The DataSet must be empty before AnestheticChart runs, because that method adds
            // named tables to this same static instance. Adding a table whose name already exists
            // raises DuplicateNameException.
            dsAnestheticChart = new DataSet();
            string oFilePath = currentUser.BasePath + "\\Temp\\";
            if (!Directory.Exists(oFilePath))
            {
                DirectoryInfo oDirectoryInfo = Directory.CreateDirectory(oFilePath);
            }
            // SetSubDataSource uses AnesChartId to reload the data if it finds the shared DataSet
            // empty.
            AnesChartId = ChartId;
            // AnestheticChart returns the static instance itself, so this assignment keeps
            // dsAnestheticChart unchanged. When the API has no monitoring record, it returns a new
            // empty DataSet, and the export stops at the check below.
            dsAnestheticChart = AnestheticChart(ChartId);
            if (dsAnestheticChart.Tables.Count <= 0)
            {
                return;
            }
            string vetName = string.Empty, lastname = string.Empty, firstName = string.Empty;
            Guid patientId = Guid.Empty;
            string DateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // Slashes cannot appear in Windows file names, so a format such as MM/dd/yyyy becomes
            // MM-dd-yyyy before it is used in the report and PDF names.
            DateFormat = DateFormat.Replace("/", "-");
            ReportViewer reportViewer = new ReportViewer();
            string path = currentUser.BasePath;
            // The handler must be attached before Render, because the local report raises
            // SubreportProcessing for each subreport while rendering.
            reportViewer.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(SetSubDataSource);
            // Table 0 is Anesthetic_Monitoring_Chart, the first table AnestheticChart adds, and
            // only its first row is read.
            string PatientName = dsAnestheticChart.Tables[0].Rows[0]["PatientName"].ToString();
            vetName = dsAnestheticChart.Tables[0].Rows[0]["ClientName"].ToString();
            patientId = new System.Guid(dsAnestheticChart.Tables[0].Rows[0]["PatientID"].ToString());
            pPreanestheticNotes = dsAnestheticChart.Tables[0].Rows[0]["PreanestheticNotes"].ToString();

            lastname = dsAnestheticChart.Tables[0].Rows[0]["ClientLastName"].ToString();
            lastname = CommonResource.RemoveSpecialChars(dsAnestheticChart.Tables[0].Rows[0]["ClientLastName"].ToString());
            firstName = CommonResource.RemoveSpecialChars(PatientName);
            // Special characters and dots are removed so the names are valid in a file name. For
            // example, patient "Max." with client "O'Neil" and date 03-04-2024 could give
            // "Anesthetic Monitoring Chart for Max ONeil 03-04-2024.rdlc", depending on what
            // RemoveSpecialChars strips.
            string sourceName = "Anesthetic Monitoring Chart for " + firstName.Replace(".", "") + " " + lastname.Replace(".", "") + " " + pAnesDate.ToString(DateFormat) + ".rdlc";
            string mainReportPath = path + "\\System\\Reports\\Main.rdlc";
            string destReportPath = path + "\\System\\Reports\\" + sourceName;
            string reportDirectory = path + "\\System\\Reports\\";
            // The pattern matches any report copy whose name contains "Chart for ", so copies left
            // by earlier exports that use this naming are removed as well.
            string DeleteReportPath = "*Chart for *.rdlc";
            foreach (string f in Directory.GetFiles(reportDirectory, DeleteReportPath))
            {
                if (File.Exists(f))
                {

                    // The attributes are cleared first because File.Delete throws on a read-only
                    // file.
                    File.SetAttributes(f, FileAttributes.Normal);
                    File.Delete(f);
                }
            }

            // Main.rdlc is copied under a per-chart name, and the copy is what the viewer loads.
            // Passing true overwrites a copy with the same name.
            File.Copy(mainReportPath, destReportPath, true);

            reportViewer.LocalReport.ReportPath = destReportPath;
            ReportParameter showDetails;
            // The first and second page sections are shown only when their time-detail tables have
            // rows. Param2 is always Show.
            if (dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details"].Rows.Count > 0)
            {
                showDetails = new ReportParameter("Param", "Show");
            }
            else
            {
                showDetails = new ReportParameter("Param", "Hide");
            }
            ReportParameter showDetails1;
            if (dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details2"].Rows.Count > 0)
            {
                showDetails1 = new ReportParameter("Param1", "Show");
            }
            else
            {
                showDetails1 = new ReportParameter("Param1", "Hide");
            }
            ReportParameter showDetails2 = new ReportParameter("Param2", "Show");
            ReportParameter showCDI;
            // The notes section (Param3) is shown when the first cell of the notes table's first
            // row is non-empty or when preanesthetic notes exist. It is hidden only when both are
            // empty.
            if (!string.IsNullOrEmpty(dsAnestheticChart.Tables["Anesthetic_Chart_Notes_Detail"].Rows[0][0].ToString()))
            {
                showCDI = new ReportParameter("Param3", "Show");
            }
            else if (!string.IsNullOrEmpty(pPreanestheticNotes))
            {
                showCDI = new ReportParameter("Param3", "Show");
            }
            else
            {
                showCDI = new ReportParameter("Param3", "Hide");
            }

            reportViewer.LocalReport.SetParameters(new ReportParameter[] { showDetails, showDetails1, showDetails2, showCDI });
            reportViewer.LocalReport.EnableExternalImages = true;
            reportViewer.RefreshReport();
            string device = "PDF";
            string mimeType;
            string encoding;
            string extension;
            Warning[] warnings;
            string[] streams;
            // Passing null device info renders with the PDF renderer's default settings. The
            // subreport data sources are bound during this call.
            byte[] bytes = reportViewer.LocalReport.Render(
              device, null, out mimeType, out encoding, out extension, out streams, out warnings);

            string FileName = "Anesthetic Monitoring Chart for " + firstName.Replace(".", "") + " " + lastname.Replace(".", "") + " " + pAnesDate.ToString(DateFormat) + ".pdf";
            // FileMode.Create overwrites an earlier PDF with the same name in Temp.
            using (FileStream fs = new FileStream(path + "\\Temp\\" + FileName, FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
            }

            // The sandbox domain is released and the viewer is disposed only after the bytes have
            // been written. An exception before this point skips the cleanup.
            reportViewer.LocalReport.ReleaseSandboxAppDomain();
            reportViewer.LocalReport.Dispose();
            reportViewer.Dispose();

            string PdfOutputDirectory = path + "\\Temp\\" + FileName;
            string PdfUploadedBy = string.Empty;

            if (pActionType == ActionType.Add)
            {
                PdfUploadedBy = "Created by " + currentUser.CurrentUser.FullName;
            }
            else
            {
                PdfUploadedBy = "Edited by " + currentUser.CurrentUser.FullName;
            }

            string directoryPath = path + "\\Temp\\";
            List<FileProxy> lstFiles = new List<FileProxy>();
            // The same file list is sent again with the audit-log upload below, so both uploads
            // point at the one PDF in Temp.
            lstFiles.Add(new FileProxy
            {
                Path = directoryPath,
                FileName = FileName
            });
            var patientReport = new PatientReportProxy
            {
                PatientID = patientId,
                Type = ChartType.AnestheticMonitoringChart,
                Files = lstFiles,
                ChartID = ChartId,
                PdfSignatureBy = PdfUploadedBy
            };
            // The upload result is used as a collection, and the audit step runs only when it
            // holds at least one entry.
            var fileResult = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, patientReport, SourceIdenfifier.Desktop);
            if (fileResult != null && fileResult.Count() > 0)
            {
                if (IsAuditLogEntry == true)
                {
                    var auditLogProxy = new AuditlogModel
                    {
                        PracticeID = new System.Guid(Application.Current.Properties["PracticeID"].ToString()),
                        ClientID = new System.Guid(dsAnestheticChart.Tables[0].Rows[0]["ClientID"].ToString()),
                        PatientID = patientId,
                        EVVETIAUserID = new System.Guid(dsAnestheticChart.Tables[0].Rows[0]["VetID"].ToString()),
                        RecordType = (int)NoteType.AnestheticMonitoringChart,
                        ActionType = (int)pActionType,
                        MedicalRecordDate = CommonResource.ParseRdrDateTime(dsAnestheticChart.Tables[0].Rows[0]["Date"].ToString()),
                        IsFile = false,
                        IsPdfUpload = true
                    };
                    if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                    {
                        auditLogProxy.CreatedDate = Convert.ToDateTime(pCreationDate);
                    }
                    auditLogProxy.RecordID = ChartId;

                    var response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, auditLogProxy, SourceIdenfifier.NONE, null, SourceIdenfifier.EVVETIA_APP);

                    ResponseProxyStatus responseMessage = ResponseProxyStatus.NONE;
                    // If Message does not parse, the out value becomes the enum's zero value. The
                    // second upload happens only when Message parses to SUCCESS.
                    Enum.TryParse(response.Message, out responseMessage);
                    if (responseMessage != ResponseProxyStatus.NONE)
                    {
                        if (responseMessage == ResponseProxyStatus.SUCCESS)
                        {
                            // This copy is filed with type AuditLog under the id returned in
                            // response.Data, which must be a Guid string, rather than under the
                            // chart id.
                            var pdfProxy = new PatientReportProxy
                            {
                                PatientID = patientId,
                                Type = ChartType.AuditLog,
                                Files = lstFiles,
                                ChartID = new Guid(response.Data.ToString()),
                                PdfSignatureBy = PdfUploadedBy
                            };
                            var oFileResult = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, pdfProxy, SourceIdenfifier.Desktop);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Reloads the chart if the shared DataSet is empty, then binds data by subreport name. The
        /// two page subreports share the monitoring and chart-detail sources, but each gets its own
        /// time-detail, pivot and notes names. AnestheticNotes receives only the notes table. Any
        /// other report path gets no data sources from here.
        /// </summary>
        private static void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            if (dsAnestheticChart.Tables.Count <= 0)
            {
                dsAnestheticChart = new DataSet();
                dsAnestheticChart = AnestheticChart(AnesChartId);
            }
            string reportPath = e.ReportPath;

            ReportDataSource monitorChartDataSource = new ReportDataSource("Anesthetic_Monitoring_Chart",
             dsAnestheticChart.Tables["Anesthetic_Monitoring_Chart"]);

            ReportDataSource monitorChartDetailDataSource = new ReportDataSource("Anesthetic_Chart_Details",
             dsAnestheticChart.Tables["Anesthetic_Chart_Details"]);

            if (reportPath == "AnestheticMonitoringChartReport")
            {
                #region First Page Record

                ReportDataSource monitorChartTimeDetailDataSource = new ReportDataSource("Anesthetic_Chart_Time_Details",
                  dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details"]);

                ReportDataSource monitorChartTimeDetailDataSourcePivot = new ReportDataSource("Anesthetic_Chart_Time_Details_Pivot",
                  dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details_Pivot"]);


                ReportDataSource monitorChartNotesDataSource = new ReportDataSource("Notes",
              dsAnestheticChart.Tables["Anesthetic_Chart_Notes_Detail"]);

                e.DataSources.Add(monitorChartDataSource);
                e.DataSources.Add(monitorChartTimeDetailDataSource);
                e.DataSources.Add(monitorChartDetailDataSource);
                e.DataSources.Add(monitorChartTimeDetailDataSourcePivot);
                e.DataSources.Add(monitorChartNotesDataSource);

                #endregion
            }

            if (reportPath == "AnestheticMonitoringChartReport1")
            {
                #region second page Record

                // The second page reads the Anesthetic_Chart_Time_Details2 and Pivot2 tables, but
                // exposes them under names ending in 1, which the subreport's datasets must match.
                ReportDataSource monitorChartTimeDetailDataSourceSub = new ReportDataSource("Anesthetic_Chart_Time_Details1",
                  dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details2"]);

                ReportDataSource monitorChartTimeDetailDataSourcePivot= new ReportDataSource("Anesthetic_Chart_Time_Details_Pivot1",
                  dsAnestheticChart.Tables["Anesthetic_Chart_Time_Details_Pivot2"]);


                ReportDataSource monitorChartNotesDataSource = new ReportDataSource("Notes1",
              dsAnestheticChart.Tables["Anesthetic_Chart_Notes_Detail"]);

                e.DataSources.Add(monitorChartDataSource);

                e.DataSources.Add(monitorChartTimeDetailDataSourceSub);
                e.DataSources.Add(monitorChartDetailDataSource);
                e.DataSources.Add(monitorChartTimeDetailDataSourcePivot);
                e.DataSources.Add(monitorChartNotesDataSource);
                #endregion
            }
            if (e.ReportPath == "AnestheticNotes")
            {
                DataTable dtNoteList = dsAnestheticChart.Tables["Anesthetic_Chart_Notes_Detail"];
                // The columns are added to the shared notes table and stay on it until the next
                // export replaces the DataSet. Each row gets the same pValue and
                // pPreanestheticNotes, and pPreanestheticNotes is set by the export from the first
                // monitoring row.
                dtNoteList.Columns.Add("FinalNotesDetails", typeof(string));
                dtNoteList.Columns.Add("PreanestheticNotes", typeof(string));
                foreach (DataRow row in dtNoteList.Rows)
                {
                    row["FinalNotesDetails"] = pValue;
                    row["PreanestheticNotes"] = pPreanestheticNotes;
                }
                ReportDataSource monitorChartNotesDataSource = new ReportDataSource("Notes",
                    dsAnestheticChart.Tables["Anesthetic_Chart_Notes_Detail"]);
                e.DataSources.Add(monitorChartNotesDataSource);
            }
        }

        /// <summary>
        /// Fetches the chart by id and builds the report tables in the static dsAnestheticChart. It
        /// sets pAnesDate as a side effect. A null AnestheticMonitoring replaces the static with an
        /// empty DataSet.
        /// </summary>
        static DataSet AnestheticChart(Guid chartId)
        {
            dynamic parameterInfo = new System.Dynamic.ExpandoObject();
            parameterInfo.id = chartId;
            var response = APIHelper<AnestheticMonitoringChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_ANESTHETIC_MONITORING_CHART, SourceIdenfifier.NONE, parameterInfo);
            if (response.AnestheticMonitoring == null)
            {
                dsAnestheticChart = new DataSet();
                return dsAnestheticChart;
            }
            else
            {
                DataTable ds = ((DataTable)(ToDataTable(response.AnestheticMonitoring)));
                ds.TableName = "Anesthetic_Monitoring_Chart";

                DataTable dt = ((DataTable)(ToDataTable(response.AnaestheticChartTimeDetail)));
                // Induction time, units, CRI values and the date come from the first monitoring
                // row. The induction time is the starting point for building the time-detail
                // pages.
                DateTime inductionDateTime = Convert.ToDateTime(ds.Rows[0]["InductionTime"].ToString());
                string sUnit = ds.Rows[0]["PracticeUOM"].ToString();
                string TemperatureUnit = "°C";
                // Any Temperature_UOM_ID other than the literal compared here labels temperatures
                // °F. Only that one id keeps °C.
                if (ds.Rows[0]["Temperature_UOM_ID"].ToString() != "423")
                {
                    TemperatureUnit = "°F";
                }
                string CRI1 = ds.Rows[0]["CRI1"].ToString();
                string CRI2 = ds.Rows[0]["CRI2"].ToString();
                pAnesDate = CommonResource.ParseRdrDateTime(ds.Rows[0]["Date"].ToString());
                DataSet dataSet = GetAnestheticChartTimeDetailDataSet(inductionDateTime, chartId, dt);
                // The last argument selects the page: 1 pivots the first page's time details and 2
                // pivots Anesthetic_Chart_Time_Details2.
                DataTable dtPivot = GetPivotChartTimeDetailDataTable(dataSet.Tables["Anesthetic_Chart_Time_Details"], sUnit, TemperatureUnit, CRI1, CRI2, 1);
                dtPivot.TableName = "Anesthetic_Chart_Time_Details_Pivot";
                DataTable dtPivot1 = GetPivotChartTimeDetailDataTable(dataSet.Tables["Anesthetic_Chart_Time_Details2"], sUnit, TemperatureUnit, CRI1, CRI2, 2);
                dtPivot1.TableName = "Anesthetic_Chart_Time_Details_Pivot2"; 
                
                dsAnestheticChart.Tables.Add(ds);
                // Tables that SetSubDataSource and the export look up by name, such as the two
                // time-detail tables, come from this merged set rather than being added one by
                // one.
                dsAnestheticChart.Merge(dataSet);
                dsAnestheticChart.Tables.Add(dtPivot);
                dsAnestheticChart.Tables.Add(dtPivot1);

                return dsAnestheticChart;
            }
        }
    }
}
