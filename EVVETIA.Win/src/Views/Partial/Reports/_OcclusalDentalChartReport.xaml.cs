/*
 * Renders an occlusal dental chart as a local RDLC report inside a ReportViewer. Display works
 * from a DentalChartModels context or, when none is passed, from a history record ID held in
 * application properties. Both paths call OcclusalDentalChart to fetch the chart from the service
 * and shape it into a DataSet of three named tables. They then copy the report template to a
 * patient-named file, bind the tables as data sources and pass seven report parameters.
 * OcclusalDentalChart uses ToDataTable for the main rows and GetDiagnosisProcedureDataTable to
 * pair and renumber per-tooth codes, and stores the first row's note in pHistoryNotes, which the
 * history path reads afterwards.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _OcclusalDentalChartReport.xaml
    /// </summary>
    public partial class _OcclusalDentalChartReport : UserControl, IGenericView
    {
        /// <summary>
        /// Written by OcclusalDentalChart from the Note column of the first Dental_Chart row,
        /// before Display converts notes to RTF, so it holds plain text; the history branch of
        /// Display reads it as the Notes report parameter.
        /// </summary>
        public string pHistoryNotes = string.Empty;
        /// <summary>
        /// Captured once when the control is created; base paths, practice logo, practice ID and
        /// the date format used by ToDataTable all come from this object.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// constructor
        /// </summary>
        public _OcclusalDentalChartReport()
        {
            InitializeComponent();
            // The view model gets an empty DentalChartModels and a back-reference to this view, so
            // it can later call Display with a populated context.
            this.DataContext = new OcclusalDentalChartReportViewModel(new DentalChartModels());
            (this.DataContext as OcclusalDentalChartReportViewModel).View = this;
        }

        /// <summary>
        /// Show messages
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(string message)
        {
            // Do nothing
        }

        /// <summary>
        /// Which displays the data set
        /// </summary>
        /// <param name="context"></param>
        public void Display(object context)
        {
            // These locals are shared by both branches below; each branch fills them from its own
            // source before building the report.
            string patientName = "", clientLastName = "", dentalChartId = "";
            int speciesid, iDentitionID;
            string occlusalNotes = "";
            
            // Any context that is not a DentalChartModels, including null, falls through to the
            // history-record branch further down.
            var obj = context as DentalChartModels;
            if (obj != null)
            {
                occlusalNotes = obj.Notes;

                // Empty notes are replaced by one space before being passed as the Notes report
                // parameter; the same is done below for the date, patient code and veterinarian.
                if (String.IsNullOrEmpty(occlusalNotes))
                {
                    occlusalNotes = " ";
                }

                DataSet dtDentalChart = new DataSet();
                // Rows[0] of Dental_Chart is read throughout this branch, so the service must
                // return at least one dental row or the indexer throws.
                dtDentalChart = OcclusalDentalChart(obj.ChartID);

                string clientName = dtDentalChart.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
                patientName = dtDentalChart.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
                dentalChartId = obj.ChartID.ToString();
                // SpeciesID arrives as text in the table because ToDataTable creates string
                // columns; Convert.ToInt32 throws if it is empty or not numeric.
                speciesid = Convert.ToInt32(dtDentalChart.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());

                // The system logo is the default; it is replaced only when the application-wide
                // user setting has a practice logo path.
                string imgPath = Path.Combine(currentUser.BasePath, @"System", "Logo-with-trademark.jpg");

                if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    // If the logo exists under BasePath it is used directly; otherwise only its
                    // file name is looked up under BasePath\PracticeID, without checking that file
                    // exists.
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        imgPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        imgPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }

                string dateformat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                // The Date column was already formatted by ToDataTable with the user's date
                // format, so ParseRdrDateTime reads back that formatted text here.
                DateTime dt = CommonResource.ParseRdrDateTime(dtDentalChart.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                clientLastName = dtDentalChart.Tables["Dental_Chart"].Rows[0]["ClientLastName"].ToString();
                string lName = CommonResource.RemoveSpecialChars(clientLastName);
                string fName = CommonResource.RemoveSpecialChars(patientName);
                string occlusalDate = dt.ToString(dateformat);
                // Slashes cannot appear in a Windows file name, so the format is rewritten with
                // dashes for use in the report file name, for example "MM/dd/yyyy" becomes
                // "MM-dd-yyyy".
                dateformat = dateformat.Replace(@"/", "-");

                // Joins patient name and client last name with one space, e.g. "Max" and "Smith"
                // give "Max Smith"; patientName comes from ToString, so the null check only
                // matters for clientLastName.
                string clientSirName = (patientName == null ? "" : patientName) + (clientLastName == null ? "" : " " + clientLastName);
                string DateFormate = occlusalDate;

                if (String.IsNullOrEmpty(DateFormate))
                {
                    DateFormate = " ";
                }
                string patientId = dtDentalChart.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();

                if (String.IsNullOrEmpty(patientId))
                {
                    patientId = " ";
                }
                string veterinarian = dtDentalChart.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();

                if (String.IsNullOrEmpty(veterinarian))
                {
                    veterinarian = " ";
                }

                DataTable DentalChart = dtDentalChart.Tables["Dental_Chart"];
                // The table is rebuilt on every call by OcclusalDentalChart, so adding LogoPath
                // does not collide with an existing column.
                DentalChart.Columns.Add("LogoPath", typeof(string));

                foreach (DataRow row in DentalChart.Rows)
                {
                    row["LogoPath"] = imgPath;
                    // Each note is converted to RTF for the report; pHistoryNotes was captured
                    // before this loop and stays plain text.
                    row["Note"] = CommonResource.FullPlainTextToRtf(row["Note"].ToString());
                }

                // Dots are removed from both names and the dashed date is appended, giving e.g.
                // "Occlusal Dental Chart for Max Smith 03-15-2024.rdlc" under a MM-dd-yyyy format.
                var reportName = "Occlusal Dental Chart for " + fName.Replace(".", "")+" "+lName.Replace(".", "") + " " + dt.ToString(dateformat) + ".rdlc";
                var path = currentUser.BasePath;
                var reportServerPath = path;
                var sourceReportPath = reportServerPath + "\\System\\Reports\\OcclusalDentalChartReport.rdlc";
                var destinationReportPath = reportServerPath + "\\System\\Reports\\" + reportName;
                var dirToAttachTo = reportServerPath + "\\System\\Reports\\";
                var searchPattern = @"*Chart for *.rdlc";

                // Every earlier generated report matching "*Chart for *.rdlc" is removed first;
                // clearing attributes lets File.Delete succeed on read-only files, which it
                // otherwise rejects.
                foreach (var tmpFile in Directory.GetFiles(dirToAttachTo, searchPattern))
                {
                    File.SetAttributes(tmpFile, FileAttributes.Normal);
                    File.Delete(tmpFile);
                }

                // The template is copied under the patient-specific name, overwriting any file of
                // the same name, and the viewer is pointed at the copy rather than the template.
                File.Copy(sourceReportPath, destinationReportPath, true);

                reportViewer.LocalReport.ReportPath = destinationReportPath;
                // Data source names must match the dataset names inside the RDLC, and they match
                // the table names set in OcclusalDentalChart.
                Microsoft.Reporting.WinForms.ReportDataSource reportDataSource = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart", dtDentalChart.Tables["Dental_Chart"]);
                Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart_Diagnosis_Desc", dtDentalChart.Tables["Dental_Chart_Diagnosis_Desc"]);
                Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart_Procedure_Desc", dtDentalChart.Tables["Dental_Chart_Procedure_Desc"]);
                reportViewer.LocalReport.DataSources.Add(reportDataSource);
                reportViewer.LocalReport.DataSources.Add(reportDataSource1);
                reportViewer.LocalReport.DataSources.Add(reportDataSource2);

                // Expected image layout is
                // BasePath\PracticeID\PatientID\Dental\ChartID\Occlusal.Jpeg; the file is passed
                // as a URI parameter and is not checked for existence here.
                string filepath1 = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + obj.PatientID.ToString() + @"\" + ChartType.Dental.ToString() + @"\" + dentalChartId + @"\Occlusal.Jpeg";

                // Seven parameters fill indices 0 to 6; SetParameters receives the whole array, so
                // each slot must be assigned below.
                Microsoft.Reporting.WinForms.ReportParameter[] reportParam = new Microsoft.Reporting.WinForms.ReportParameter[7];

                // Species ID 1 gives the Canine title; every other species ID gives the Feline
                // title.
                if (speciesid == 1)
                {
                    if (obj.DentitionID == (int)DentitionType.Permanent)
                    {
                        reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Canine Occlusal Dental Chart");
                    }
                    else
                    {
                        reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Canine Occlusal Dental Chart");
                    }
                }
                else
                {
                    if (obj.DentitionID == (int)DentitionType.Permanent)
                    {
                        reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Feline Occlusal Dental Chart");
                    }
                    else
                    {
                        reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Feline Occlusal Dental Chart");
                    }
                }


                // The report loads the chart image from this file URI, which only works because
                // EnableExternalImages is set below.
                reportParam[1] = new Microsoft.Reporting.WinForms.ReportParameter("rpt_path", "file:///" + filepath1);
                reportParam[2] = new Microsoft.Reporting.WinForms.ReportParameter("DateFormate", DateFormate);
                reportParam[3] = new Microsoft.Reporting.WinForms.ReportParameter("Notes", occlusalNotes);
                reportParam[4] = new Microsoft.Reporting.WinForms.ReportParameter("ClientSirName", clientSirName);
                reportParam[5] = new Microsoft.Reporting.WinForms.ReportParameter("PatientID", patientId);
                reportParam[6] = new Microsoft.Reporting.WinForms.ReportParameter("Veterinarian", veterinarian);

                reportViewer.LocalReport.EnableExternalImages = true;
                // Parameters are set after ReportPath so they apply to the copied report
                // definition that was just loaded.
                reportViewer.LocalReport.SetParameters(reportParam);

                reportViewer.LocalReport.Refresh();
                this.reportViewer.RefreshReport();
            }
            else
            {
                // The stored value is converted with new Guid, which throws FormatException if it
                // is not GUID text; a missing value yields Guid.Empty and the method does nothing.
                Guid historyRecordID = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());

                if (historyRecordID != Guid.Empty)
                {
                    DentalChart dentalChartEntity = new DentalChart();
                    DataSet dtDentalChart = new DataSet();
                    // This call must come before pHistoryNotes is read further down, because it is
                    // what fills that field for this record.
                    dtDentalChart = OcclusalDentalChart(historyRecordID);

                    dynamic inputData = new ExpandoObject();
                    inputData.id = historyRecordID;
                    // The full chart entity is fetched separately because it carries the patient
                    // ID, client last name and attached file list, none of which this branch takes
                    // from the report tables.
                    var sourcefiles = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.Desktop, inputData);
                    dentalChartEntity = sourcefiles;
                    List<Guid> fileIDList = new List<Guid>();
                    if(dentalChartEntity.NotesDetail != null && dentalChartEntity.NotesDetail.FileDetails != null)
                    {
                        foreach (var item in  dentalChartEntity.NotesDetail.FileDetails)
                        {  
                            // Only the first attachment whose name equals "Occlusal.Jpeg" exactly,
                            // with case-sensitive comparison, is collected.
                            if(item.FileName == "Occlusal.Jpeg")
                            {
                                fileIDList.Add(item.ID);
                                break;
                            }                            
                        }

                        if(fileIDList != null )
                        {
                            // The matched file ID is handed to the download helper together with
                            // the occlusal note type, patient ID and record ID, so the image can
                            // be present locally before the report is built.
                            CommonResource.DownloadFiles(fileIDList, NoteType.Occlusal.ToString(), dentalChartEntity.PatientID.ToString(),historyRecordID.ToString(), false, false);
                        }
                    }

                    dtDentalChart.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
                    patientName = dtDentalChart.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
                    dentalChartId = historyRecordID.ToString();
                    speciesid = Convert.ToInt32(dtDentalChart.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());
                    dtDentalChart.Tables["Dental_Chart"].Rows[0]["PatientID"].ToString();
                    // Unlike the first branch, which uses the context's DentitionID, dentition
                    // here comes from the report row, though it only feeds the title choice below.
                    iDentitionID = Convert.ToInt32(dtDentalChart.Tables["Dental_Chart"].Rows[0]["DentitionID"].ToString());

                    // The client last name comes from the chart entity, not from the
                    // ClientLastName column used in the other branch.
                    clientLastName = dentalChartEntity.ClientLastName;
                    string lName = CommonResource.RemoveSpecialChars(clientLastName);
                    string fName = CommonResource.RemoveSpecialChars(patientName);

                    // Starts empty rather than at the system logo, so without a practice logo path
                    // the LogoPath column holds an empty string.
                    string imagePath = "";
                    if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                    {
                        if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                        {
                            imagePath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                        }
                        else
                        {
                            imagePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                        }
                    }

                    // pHistoryNotes was set by the OcclusalDentalChart call above, so these are
                    // the plain-text notes of this history record.
                    if (string.IsNullOrEmpty(pHistoryNotes))
                    {
                        occlusalNotes = " ";
                    }                       
                    else
                    {
                        occlusalNotes = pHistoryNotes;
                    }

                    string dateformat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                    DateTime dt = CommonResource.ParseRdrDateTime(dtDentalChart.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                    string occlusalDate = dt.ToString(dateformat);
                    dateformat = dateformat.Replace(@"/", "-");

                    string clientSirName = (patientName == null ? "" : patientName) + (clientLastName == null ? "" : " " + clientLastName);
                    string DateFormate = occlusalDate;

                    if (String.IsNullOrEmpty(DateFormate))
                    {
                        DateFormate = " ";
                    }
                    string patientId = dtDentalChart.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();

                    if (String.IsNullOrEmpty(patientId))
                    {
                        patientId = " ";
                    }
                    string veterinarian = dtDentalChart.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();

                    if (String.IsNullOrEmpty(veterinarian))
                    {
                        veterinarian = " ";
                    }

                    DataTable dentalChartTable = dtDentalChart.Tables["Dental_Chart"];
                    dentalChartTable.Columns.Add("LogoPath", typeof(string));

                    foreach (DataRow row in dentalChartTable.Rows)
                    {
                        row["LogoPath"] = imagePath;
                        row["Note"] = (CommonResource.FullPlainTextToRtf(row["Note"].ToString()));
                    }

                    var reportName = "Occlusal Dental Chart for " + fName.Replace(".", "")+" "+lName.Replace(".", "")+" " + dt.ToString(dateformat) + ".rdlc";
                    var path = currentUser.BasePath;
                    var reportServerPath = path;
                    var sourceReportPath = reportServerPath + "\\System\\Reports\\OcclusalDentalChartReport.rdlc";
                    var destinationReportPath = reportServerPath + "\\System\\Reports\\" + reportName;
                    var dirToAttachTo = reportServerPath + "\\System\\Reports\\";
                    var searchPattern = @"*Chart for *.rdlc";

                    foreach (var tmpFile in Directory.GetFiles(dirToAttachTo, searchPattern))
                    {
                        File.SetAttributes(tmpFile, FileAttributes.Normal);
                        File.Delete(tmpFile);
                    }

                    File.Copy(sourceReportPath, destinationReportPath, true);

                    reportViewer.LocalReport.ReportPath = destinationReportPath;
                    Microsoft.Reporting.WinForms.ReportDataSource reportDataSource = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart", dtDentalChart.Tables["Dental_Chart"]);
                    Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart_Diagnosis_Desc", dtDentalChart.Tables["Dental_Chart_Diagnosis_Desc"]);
                    Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource("Dental_Chart_Procedure_Desc", dtDentalChart.Tables["Dental_Chart_Procedure_Desc"]);
                    reportViewer.LocalReport.DataSources.Add(reportDataSource);
                    reportViewer.LocalReport.DataSources.Add(reportDataSource1);
                    reportViewer.LocalReport.DataSources.Add(reportDataSource2);
                    string filepath1 = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + dentalChartEntity.PatientID.ToString() + @"\" + ChartType.Dental.ToString() + @"\" + dentalChartId + @"\Occlusal.Jpeg";
                    // A new GUID prefix gives each display its own temporary image file under
                    // BasePath\Temp.
                    string destPath = Path.Combine(currentUser.BasePath, "Temp", Guid.NewGuid().ToString()+ "_Occlusal" + ".Jpeg");

                    // The image is copied only when the local file exists; the rpt_path parameter
                    // points at destPath either way.
                    if (File.Exists(filepath1))
                    {
                        File.Copy(filepath1, destPath, true);
                    }

                    Microsoft.Reporting.WinForms.ReportParameter[] reportParam = new Microsoft.Reporting.WinForms.ReportParameter[7];

                    if (speciesid == 1)
                    {
                        if (iDentitionID == (int)DentitionType.Permanent)
                        {
                            reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Canine Occlusal Dental Chart");
                        }
                        else
                        {
                            reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Canine Occlusal Dental Chart");
                        }
                    }
                    else
                    {
                        if (iDentitionID == (int)DentitionType.Permanent)
                        {
                            reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Feline Occlusal Dental Chart");
                        }
                        else
                        {
                            reportParam[0] = new Microsoft.Reporting.WinForms.ReportParameter("chartName", "Feline Occlusal Dental Chart");
                        }
                    }

                    // The report shows the temporary copy rather than the file in the patient
                    // folder.
                    reportParam[1] = new Microsoft.Reporting.WinForms.ReportParameter("rpt_path", "file:///" + destPath);
                    reportParam[2] = new Microsoft.Reporting.WinForms.ReportParameter("DateFormate", DateFormate);
                    reportParam[3] = new Microsoft.Reporting.WinForms.ReportParameter("Notes", occlusalNotes);
                    reportParam[4] = new Microsoft.Reporting.WinForms.ReportParameter("ClientSirName", clientSirName);
                    reportParam[5] = new Microsoft.Reporting.WinForms.ReportParameter("PatientID", patientId);
                    reportParam[6] = new Microsoft.Reporting.WinForms.ReportParameter("Veterinarian", veterinarian);

                    reportViewer.LocalReport.EnableExternalImages = true;
                    reportViewer.LocalReport.SetParameters(reportParam);

                    reportViewer.LocalReport.Refresh();
                    this.reportViewer.RefreshReport();
                }
            }
        }

        /// <summary>
        /// Gets occlusal dental chart report details by its id
        /// </summary>
        /// <param name="recordId">id of the dental chart record</param>
        /// <returns></returns>
        private DataSet OcclusalDentalChart(Guid recordId)
        {
            // The service expects an object with an id property, built dynamically here.
            dynamic inputData = new ExpandoObject();
            inputData.id = recordId;
            var sourceFiles = APIHelper<OcclusalDentalChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_OCCLUSAL_DENTAL_CHART, SourceIdenfifier.Desktop, inputData);
            DataTable dtdiagnosis = new DataTable();
            DataTable dtprocedure = new DataTable();

            // The proxy's Dental list becomes the main table, with one string column per public
            // property of its element type.
            DataTable dtDental = ToDataTable(sourceFiles.Dental);
            // The diagnosis table is built only when at least one list exists; otherwise it stays
            // an empty table with no columns.
            if (sourceFiles.Diagnosis != null || sourceFiles.Procedure != null)
            {
                dtdiagnosis = GetDiagnosisProcedureDataTable(recordId, sourceFiles.DentitionID, sourceFiles.Diagnosis, sourceFiles.Procedure);
            }

            // These names are the keys Display uses to look up tables and to create report data
            // sources, so they must stay in step with those names and the RDLC.
            dtDental.TableName = "Dental_Chart";
            dtdiagnosis.TableName = "Dental_Chart_Diagnosis_Desc";
            dtprocedure.TableName = "Dental_Chart_Procedure_Desc";

            DataSet ds = new DataSet();
            ds.Tables.Add(dtDental);
            ds.Tables.Add(dtdiagnosis);
            ds.Tables.Add(dtprocedure);
            pHistoryNotes = String.Empty;
            // Rows[0] throws if the Dental list was empty or null; Convert.ToString turns a DBNull
            // note into an empty string.
            pHistoryNotes = Convert.ToString(ds.Tables["Dental_Chart"].Rows[0]["Note"]);

            return ds;
        }

        /// <summary>
        /// Turns flat diagnosis and procedure code strings into a two-column table with one row per
        /// tooth pairing, ordered by tooth number. Each string must start with a three-digit tooth
        /// number, since Substring(0, 3) and Convert.ToInt32 throw otherwise. A procedure is
        /// matched with the first diagnosis row for the same tooth that has no procedure yet, else
        /// it gets its own row. Codes are then renumbered according to dentition, and a trailing or
        /// embedded "Yes" marker is removed. For example diagnoses "104A", "104B" and procedures
        /// "104X", "104Y", "108Z" give rows (104A, 104X), (104B, 104Y) and ("", 108Z).
        /// </summary>
        private DataTable GetDiagnosisProcedureDataTable(Guid chartID, int pDentitionID, List<string> objDecList, List<string> objProcedureList)
        {
            // Null lists are treated as empty, so either list alone still produces rows.
            if (objProcedureList == null)
            {
                objProcedureList = new List<string>();
            }

            if (objDecList == null)
            {
                objDecList = new List<string>();
            }

            List<DignosisProcedureItems> isDiapro = new List<DignosisProcedureItems>();

            foreach (var dec in objDecList)
            {
                // The first three characters are the tooth number, e.g. "104 Fracture" gives tooth
                // 104.
                int tooth = Convert.ToInt32(dec.Substring(0, 3));
                isDiapro.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = dec, Procedure = string.Empty });
            }

            foreach (var procedure in objProcedureList)
            {
                string key = procedure.Substring(0, 3);
                int tooth = Convert.ToInt32(key);

                // Procedure-only rows have an empty Diagnosis, which never starts with a
                // three-digit key, so later procedures are never paired with them.
                DignosisProcedureItems item = isDiapro.FirstOrDefault(x => x.Diagnosis.StartsWith(key) && string.IsNullOrEmpty(x.Procedure));

                if (item != null && string.IsNullOrEmpty(item.Procedure))
                {
                    item.Procedure = procedure;
                }
                else
                {
                    isDiapro.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = string.Empty, Procedure = procedure });
                }
            }

            // OrderBy is stable, so rows for the same tooth keep their insertion order, and row
            // index i below matches the table row added in the same iteration.
            isDiapro = isDiapro.OrderBy(x => x.Tooth).ToList();

            DataTable diagnosisProcedureDataTable = new DataTable();
            diagnosisProcedureDataTable.Columns.Add("Diagnosis");
            diagnosisProcedureDataTable.Columns.Add("Procedure");
            if(isDiapro !=null && isDiapro.Count > 0)
            {

                // Teeth whose diagnosis or procedure text contains "Yes" are collected; only those
                // teeth are renumbered in the Permanent branch below.
                var diagnosisList = isDiapro.Where(x => x.Diagnosis.Contains("Yes")).Select(x => x.Tooth).ToList();
                var procedureList = isDiapro.Where(x => x.Procedure.Contains("Yes")).Select(x => x.Tooth).ToList();
                var lstIsBabyToothDiapro = diagnosisList.Concat(procedureList).Distinct().ToList();
                for (int i = 0; i < isDiapro.Count; i++)
                {
                    diagnosisProcedureDataTable.Rows.Add();
                    // Under Permanent dentition, only rows of flagged teeth are changed: "Yes" is
                    // cut from the end and the three-digit prefix is moved into the 500 range by
                    // adding 400, unless it is already 500 or above.
                    if (pDentitionID == (int)DentitionType.Permanent) //Baby Tooth
                    {
                        {
                            var diagFinding = string.Empty;

                            diagFinding = isDiapro[i].Diagnosis;
                            // True whenever this row's tooth is in the flagged list, since the
                            // predicate ignores x; unflagged rows are copied unchanged.
                            if (isDiapro.Where(x => lstIsBabyToothDiapro.Contains(isDiapro[i].Tooth)).Count() > 0)
                            {
                                if (!string.IsNullOrEmpty(diagFinding))
                                {
                                    // The text is at least three characters long here, because its
                                    // tooth number was parsed from its first three characters.
                                    if (diagFinding.Substring(diagFinding.Length - 3) == "Yes")
                                    {
                                        diagFinding = diagFinding.Substring(0, diagFinding.Length - 3);
                                    }
                                    var Tooth = isDiapro[i].Tooth >= 500 ? isDiapro[i].Tooth.ToString() : (isDiapro[i].Tooth + 400).ToString();
                                    // Replace swaps every occurrence of the old prefix, not only
                                    // the leading one; e.g. "104 FractureYes" becomes "504
                                    // Fracture".
                                    diagFinding = diagFinding.Replace(diagFinding.Substring(0, 3), Tooth);
                                    diagnosisProcedureDataTable.Rows[i]["Diagnosis"] = diagFinding;

                                }
                                else
                                {
                                    diagnosisProcedureDataTable.Rows[i]["Diagnosis"] = diagFinding;
                                }
                            }
                            else
                            {
                                diagnosisProcedureDataTable.Rows[i]["Diagnosis"] = diagFinding;
                            }
                        }

                        {
                            var procfinding = string.Empty;

                            procfinding = isDiapro[i].Procedure;
                            if (isDiapro.Where(x => lstIsBabyToothDiapro.Contains(isDiapro[i].Tooth)).Count() > 0)
                            {
                                if (!string.IsNullOrEmpty(procfinding))
                                {
                                    if (procfinding.Substring(procfinding.Length - 3) == "Yes")
                                    {
                                        procfinding = procfinding.Substring(0, procfinding.Length - 3);
                                    }

                                    // Same renumbering as for the diagnosis: tooth 208 becomes
                                    // "608", tooth 512 stays "512".
                                    var key1 = isDiapro[i].Tooth >= 500 ? isDiapro[i].Tooth.ToString() : (isDiapro[i].Tooth + 400).ToString();

                                    procfinding = procfinding.Replace(procfinding.Substring(0, 3), key1);
                                    diagnosisProcedureDataTable.Rows[i]["Procedure"] = procfinding;
                                }
                                else
                                {
                                    diagnosisProcedureDataTable.Rows[i]["Procedure"] = procfinding;
                                }
                            }
                            else
                            {
                                diagnosisProcedureDataTable.Rows[i]["Procedure"] = procfinding;
                            }
                        }
                    }
                    else                           //Adult Tooth
                    {
                        {
                            var diagnosisAdultTooth = string.Empty;
                            var procedureAdultTooth = string.Empty;

                            // For any other dentition, a leading quadrant digit of 1, 2, 3 or 4
                            // becomes 5, 6, 7 or 8, e.g. "108 Fracture" becomes "508 Fracture";
                            // the test looks at both texts, but each is rewritten only if it is
                            // non-empty.
                            if (isDiapro[i].Diagnosis.StartsWith("1") || isDiapro[i].Procedure.StartsWith("1"))
                            {
                                if (!string.IsNullOrEmpty(isDiapro[i].Diagnosis))
                                {
                                    diagnosisAdultTooth = "5" + isDiapro[i].Diagnosis.Substring(1);
                                }

                                if (!string.IsNullOrEmpty(isDiapro[i].Procedure))
                                {
                                    procedureAdultTooth = "5" + isDiapro[i].Procedure.Substring(1);
                                }
                            }

                            if (isDiapro[i].Diagnosis.StartsWith("2") || isDiapro[i].Procedure.StartsWith("2"))
                            {
                                if (!string.IsNullOrEmpty(isDiapro[i].Diagnosis))
                                {
                                    diagnosisAdultTooth = "6" + isDiapro[i].Diagnosis.Substring(1);
                                }

                                if (!string.IsNullOrEmpty(isDiapro[i].Procedure))
                                {
                                    procedureAdultTooth = "6" + isDiapro[i].Procedure.Substring(1);
                                }
                            }

                            if (isDiapro[i].Diagnosis.StartsWith("3") || isDiapro[i].Procedure.StartsWith("3"))
                            {
                                if (!string.IsNullOrEmpty(isDiapro[i].Diagnosis))
                                {
                                    diagnosisAdultTooth = "7" + isDiapro[i].Diagnosis.Substring(1);
                                }

                                if (!string.IsNullOrEmpty(isDiapro[i].Procedure))
                                {
                                    procedureAdultTooth = "7" + isDiapro[i].Procedure.Substring(1);
                                }
                            }

                            if (isDiapro[i].Diagnosis.StartsWith("4") || isDiapro[i].Procedure.StartsWith("4"))
                            {
                                if (!string.IsNullOrEmpty(isDiapro[i].Diagnosis))
                                {
                                    diagnosisAdultTooth = "8" + isDiapro[i].Diagnosis.Substring(1);
                                }

                                if (!string.IsNullOrEmpty(isDiapro[i].Procedure))
                                {
                                    procedureAdultTooth = "8" + isDiapro[i].Procedure.Substring(1);
                                }
                            }

                            // Rows whose codes start with none of the digits 1 to 4 keep empty
                            // strings in both cells; every "Yes" is removed, wherever it appears.
                            diagnosisProcedureDataTable.Rows[i]["Diagnosis"] = diagnosisAdultTooth.Replace("Yes", "");
                            diagnosisProcedureDataTable.Rows[i]["Procedure"] = procedureAdultTooth.Replace("Yes", "");
                        }
                    }
                }
            }

            return diagnosisProcedureDataTable;
        }

        /// <summary>
        /// Convert to datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        private DataTable ToDataTable<T>(List<T> items)
        {
            // The table is named after T; OcclusalDentalChart renames it afterwards.
            DataTable dataTable = new DataTable(typeof(T).Name);
            try
            {
                //Get all the properties
                System.Reflection.PropertyInfo[] Props = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                // Columns are added by name only, so every column is a string column and values
                // are stored as their text.
                foreach (System.Reflection.PropertyInfo prop in Props)
                {
                    //Setting column names as Property names
                    dataTable.Columns.Add(prop.Name);
                }
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        var values = new object[Props.Length];
                        // A list of strings has no useful properties, so for string items the item
                        // itself is written into every column.
                        if (item.GetType().FullName != "System.String")
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                // A Date property is parsed and rewritten with the current user's
                                // date format; a null date leaves the cell empty, and Display
                                // later parses this formatted text back.
                                if (Props[i].Name == "Date")
                                {
                                    var datevalue = Props[i].GetValue(item, null);
                                    if (datevalue != null)
                                    {
                                        var date = DateTime.Parse(datevalue.ToString());
                                        values[i] = date.ToString(currentUser.DateFormat);
                                    }
                                }
                                else
                                {
                                    values[i] = Props[i].GetValue(item, null);
                                }

                            }
                        }
                        else
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                values[i] = item;
                            }
                        }
                        // The values array follows the property order used for the columns, so
                        // each value lands in its matching column.
                        dataTable.Rows.Add(values);
                    }
                }
            }
            catch
            {

            }
            return dataTable;
        }

        /// <summary>
        /// Runs when the viewer loads and hides the Excel export formats from the viewer's export
        /// list.
        /// </summary>
        private void reportViewer_Load(object sender, EventArgs e)
        {
            // Extensions are matched by name without regard to case; when an extension is not
            // listed it is left alone.
            string exportOption = "Excel"; //RenderingExtension
            var excelExtension = ((Microsoft.Reporting.WinForms.Report)this.reportViewer.LocalReport).ListRenderingExtensions().ToList()
                .Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));
            if (excelExtension != null)
            {
                // The visibility flag is a non-public field of the rendering extension, so it is
                // set through reflection.
                excelExtension.GetType().GetField("m_isVisible", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(excelExtension, false);
            }

            // The same hiding is applied to the Open XML Excel format, so neither Excel format is
            // offered.
            string exportOption1 = "EXCELOPENXML"; //RenderingExtension
            var excelExtension1 = ((Microsoft.Reporting.WinForms.Report)this.reportViewer.LocalReport).ListRenderingExtensions().ToList()
                .Find(x => x.Name.Equals(exportOption1, StringComparison.CurrentCultureIgnoreCase));
            if (excelExtension1 != null)
            {
                excelExtension1.GetType().GetField("m_isVisible", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(excelExtension1, false);
            }
        }
    }
}
