/*
 * Shows one patient's audit log in a local report viewer. Display takes an Auditlog, and
 * AuditlogRecordsReportData fetches the log entries and the patient details from two API routes,
 * turning each list into a named table through ToDataTable. Display then rewrites every log row
 * (logo, view image, file marker, formatted dates) and builds HTML header parameters. It deletes
 * earlier report copies, copies the RDLC template to a per-patient file and binds the table and
 * parameters to reportViewer. reportViewer_Load hides the Excel export formats.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Reports;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _AuditlogReport.xaml
    /// </summary>
    public partial class _AuditlogReport : UserControl, IGenericView
    {
        public string TempPath { get; set; }

        /// <summary>
        /// Read once when the control is created, so the base path, practice and logo values come
        /// from that moment; the date format and the first logo check are read again from
        /// Application.Current.Properties on every Display call.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _AuditlogReport()
        {
            InitializeComponent();
            Auditlog model = new Auditlog();
            // The view model starts with an empty Auditlog and gets a back-reference to this
            // control through its View property.
            DataContext = new AuditlogsReportViewModel(model);
            (DataContext as AuditlogsReportViewModel).View = this;
        }

        public void ShowMessage(string message)
        {

        }

        /// <summary>
        /// Any context that is not an Auditlog, including null, leaves the viewer untouched; of the
        /// Auditlog only PatientID is used.
        /// </summary>
        public void Display(object context)
        {
            Auditlog patientAuditlog = context as Auditlog;
            if (patientAuditlog != null)
            {
                DataSet Tables = new DataSet();
                Tables = AuditlogRecordsReportData(patientAuditlog.PatientID);
                DataTable Audit_Log_Record_Report = Tables.Tables["Audit_Log_Record_Report"];
                string logoPath = "";
                string delImagePath = "";
                string basePath = currentUser.BasePath;

                // With no logo path set, logoPath stays empty. Otherwise the stored path is used
                // under BasePath if that file exists, else the file name is looked for in a
                // per-practice folder: "logos\a.png" becomes BasePath\<PracticeID>\a.png.
                if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        logoPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        logoPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }

                }

                // The header needs the patient-details row, so nothing is shown when the call
                // returned no rows.
                if (Tables.Tables["Audit_Log_Patient_Details"].Rows.Count == 0)
                {
                    return;
                }
                string clientName = Tables.Tables["Audit_Log_Patient_Details"].Rows[0]["PatientName"].ToString();
                string clientSirName = Tables.Tables["Audit_Log_Patient_Details"].Rows[0]["ClientSurName"].ToString();
                // strdate keeps the configured separators for the header, while the dash version
                // built next formats the row dates and the file name, so "MM/dd/yyyy" becomes
                // "MM-dd-yyyy" and no slash ends up in the path. The date is taken in UTC.
                string dateFormate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                var currentDate = DateTime.UtcNow;
                string strdate = currentDate.ToString(dateFormate);
                dateFormate = dateFormate.Replace("/", "-");

                // Every row whose action is not "Deleted" gets this image path; deleted rows get
                // an empty path, so no image is shown for them.
                delImagePath = Path.Combine(basePath, @"System\ShowAuditlogButtion.png");



                // All columns from ToDataTable are string columns, which is why the loop can
                // overwrite dates with formatted text and parse IsFile with Convert.ToBoolean from
                // "True" or "False".
                foreach (DataRow row in Audit_Log_Record_Report.Rows)
                {
                    row["LogoPath"] = logoPath;
                    if (row["ActionTypeDesc"].ToString() == "Deleted")
                    {
                        row["ViewImagePath"] = "";
                    }
                    else
                    {
                        row["ViewImagePath"] = delImagePath;
                    }

                    // Rows backed by a file are marked in the record type, so "Lab Result" shows
                    // as "Lab Result *".
                    if (Convert.ToBoolean(row["IsFile"]))
                    {
                        row["MedicalRecordType"] = row["MedicalRecordType"]?.ToString() + " *";
                    }

                    // The stored value is parsed with the current culture and written back as text
                    // in the dash format.
                    row["MedicalRecordDate"] = Convert.ToDateTime(row["MedicalRecordDate"]).ToString(dateFormate);
                   
                    // Uses "HH", so times show on a 24-hour clock, and 13:05 prints as 13:05.
                    row["CreatedDate"] = Convert.ToDateTime(row["CreatedDate"]).ToString(dateFormate + " HH:mm:ss");
                }

                // Get reorted paths

                string ReportName = "";
                string ReportRDLCFullPath = "";
                string ReportTemplatePath = "";
                string reportTempPath = "";
                // Dots are dropped before the name goes into the file name, so "A.B. Rex" becomes
                // "AB Rex".
                string clientNameForRDLC = clientName.Replace(".", "");
                List<string> reportsToDeleteToday = new List<string>();

                // Create new dynamic report

                ReportParameter[] reportParameter = new ReportParameter[7];
                // Each header value is an HTML fragment with a bold label and a bracketed
                // placeholder that the following Replace fills with data from the first
                // patient-details row.
                string newClientSirName = @"<div style=""margin:0pt 0pt 0pt 0pt;""><span style=""font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold"">&nbsp;&nbsp;&nbsp;&nbsp Patient: </span><span style=""font-family:'Segoe UI';font-size:9pt;color:#000000;"">[CLIENTNAME]</span></div>";
                newClientSirName = newClientSirName.Replace("[CLIENTNAME]", clientSirName);

                string clientPatientId = @"<div style=""margin:0pt 0pt 0pt 0pt;""><span style=""font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold"">Patient ID: </span><span style=""font-family:'Segoe UI';font-size:9pt;color:#000000;"">[PatientID]</span></div>";
                clientPatientId = clientPatientId.Replace("[PatientID]", Tables.Tables["Audit_Log_Patient_Details"].Rows[0]["PatientCode"].ToString());

                string veterinarian = @"<div style=""margin:0pt 0pt 0pt 0pt;""><span style=""font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold"">Veterinarian: </span><span style=""font-family:'Segoe UI';font-size:9pt;color:#000000;"">[Veterinarian]</span></div>";
                veterinarian = veterinarian.Replace("[Veterinarian]", Tables.Tables["Audit_Log_Patient_Details"].Rows[0]["VetName"].ToString());

                String newDateFormate = @"<div style=""margin:0pt 0pt 0pt 0pt;""><span style=""font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold"">Date: </span><span style=""font-family:'Segoe UI';font-size:9pt;color:#000000;"">[DATE]</span></div>";
                newDateFormate = newDateFormate.Replace("[DATE]", strdate);

                // The name has the form "Audited Patient Medical History for AB Rex " followed by
                // the dash-formatted date and ".rdlc".
                ReportName = "Audited Patient Medical History for " + clientNameForRDLC + " " + currentDate.ToString(dateFormate) + ".rdlc";

                reportParameter[0] = new ReportParameter("ReportTitle", "Patient Medical History Audit Log");
                reportParameter[1] = new ReportParameter("DateFormate", newDateFormate);
                reportParameter[2] = new ReportParameter("PracticeLogo", logoPath);
                reportParameter[3] = new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
                reportParameter[4] = new ReportParameter("ClientSirName", newClientSirName);
                reportParameter[5] = new ReportParameter("PatientID", clientPatientId);
                reportParameter[6] = new ReportParameter("Veterinarian", veterinarian);

                ReportTemplatePath = Path.Combine(currentUser.BasePath, @"System\Reports\PatientMedicalHistoryAuditlogReport.rdlc");
                reportTempPath = Path.Combine(currentUser.BasePath, @"System\Reports\");
                ReportRDLCFullPath = currentUser.BasePath + @"\System\Reports\" + ReportName;

                // The wildcard matches every earlier generated copy in the Reports folder,
                // whatever its patient or date. The template does not match, because its name
                // lacks "Audited Patient Medical History for ".
                reportsToDeleteToday.Add("*Audited Patient Medical History for *.rdlc");
                var files = new List<string>();
                foreach (var fileType in reportsToDeleteToday)
                {
                    files.AddRange(Directory.GetFiles(reportTempPath, fileType).ToList());
                }

                foreach (var file in files)
                {
                    // Clearing the attributes first lets read-only copies be deleted too.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                // The viewer loads this copy, not the template; overwrite is allowed in case a
                // file with this name exists.
                File.Copy(ReportTemplatePath, ReportRDLCFullPath, true);
                reportViewer.LocalReport.ReportPath = ReportRDLCFullPath;

                // Load Report RDLC to the viewer
                ReportDataSource dataSetReport = new ReportDataSource("Audit_Log_Record_Report", Tables.Tables["Audit_Log_Record_Report"]);
                // Needed because LogoPath, ViewImagePath and the PracticeLogo parameter are local
                // file paths, which the report viewer does not load unless external images are
                // enabled.
                reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.EnableHyperlinks = true;
                // The data source name matches the table name set in AuditlogRecordsReportData,
                // and the RDLC has to refer to a dataset of that name.
                reportViewer.LocalReport.DataSources.Add(dataSetReport);
                reportViewer.LocalReport.SetParameters(reportParameter);
                reportViewer.LocalReport.Refresh();
                reportViewer.RefreshReport();

            }

        }

        private void reportViewer_Load(object sender, EventArgs e)
        {
            string exportOption = "Excel";
            // Extensions are matched by name, ignoring case; setting the private m_isVisible flag
            // through reflection hides that format from the viewer's export list while the other
            // formats stay.
            var ExcelRenderExtension = reportViewer.LocalReport.ListRenderingExtensions().ToList().Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));

            if (ExcelRenderExtension != null)
                ExcelRenderExtension.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ExcelRenderExtension, false);

            string exportOption1 = "EXCELOPENXML";
            var ExcelRenderExtension1 = reportViewer.LocalReport.ListRenderingExtensions().ToList().Find(x => x.Name.Equals(exportOption1, StringComparison.CurrentCultureIgnoreCase));

            if (ExcelRenderExtension1 != null)
                ExcelRenderExtension1.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ExcelRenderExtension1, false);
        }

        /// <summary>
        /// Runs two API calls in order and returns a DataSet whose table names,
        /// "Audit_Log_Record_Report" and "Audit_Log_Patient_Details", are the keys Display reads.
        /// The request objects send the ID as pPatientID and patientId, respectively.
        /// </summary>
        private DataSet AuditlogRecordsReportData(Guid pPatientID)
        {
            List<AuditlogModel> _dataset = new List<AuditlogModel>();
            DataSet Tables = new DataSet();

            dynamic _data = new System.Dynamic.ExpandoObject();
            _data.pPatientID = pPatientID;
            _dataset = APIHelper<List<AuditlogModel>>.GetJsonAsync(ServiceRouteData.App.AuditLog.GET_AUDIT_LOG_BY_PATIENTID, SourceIdenfifier.EVVETIA, _data);

            DataTable dAuditLogs = ToDataTable<AuditlogModel>(_dataset);

            dAuditLogs.TableName = "Audit_Log_Record_Report";
            Tables.Tables.Add(dAuditLogs);

            //// Patient details
            //// Get patient details
            List<PatientModel> patientDetails = new List<PatientModel>();

            dynamic _dataDetails = new System.Dynamic.ExpandoObject();
            _dataDetails.patientId = pPatientID;
            patientDetails = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_AUDIT_LOG_PATIENT_DETAILS, SourceIdenfifier.EVVETIA, _dataDetails);

            DataTable dAuditLogsPatientDetails = ToDataTable<PatientModel>(patientDetails);

            dAuditLogsPatientDetails.TableName = "Audit_Log_Patient_Details";
            Tables.Tables.Add(dAuditLogsPatientDetails);

            return Tables;
        }

        /// <summary>
        /// Builds one column per public instance property of T, named after the property.
        /// Columns.Add with a name only makes string columns, so every value is stored as its text,
        /// and a null property value becomes DBNull. A null list gives a table with columns and no
        /// rows.
        /// </summary>
        private DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);

            try
            {
                //Get all the properties by using reflection   
                PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo prop in Props)
                {
                    //Setting column names as Property names
                    dataTable.Columns.Add(prop.Name);
                }
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        var values = new object[Props.Length];
                        // For a string item each column gets the string itself, since string
                        // properties such as Length would not describe the item.
                        if (item.GetType().FullName != "System.String")
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                //inserting property values to datatable rows
                                values[i] = Props[i].GetValue(item, null);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                //inserting property values to datatable rows
                                values[i] = item;
                            }
                        }
                        dataTable.Rows.Add(values);
                    }
                }
            }
            catch { }

            return dataTable;
        }
    }
}
