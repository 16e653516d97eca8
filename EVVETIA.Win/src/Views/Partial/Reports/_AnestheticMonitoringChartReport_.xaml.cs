/*
 * Builds an anesthetic monitoring chart and shows it in a local report viewer. Chart rows come
 * from an APIHelper request, or in graph view from lists left in the application properties, and
 * are reshaped into ADO.NET tables before the report is bound. AnestheticChart converts the
 * records with ToDataTable and lays the timed readings onto two pages of 49 five-minute slots. It
 * also gathers every note into one row and pivots each page into fifteen-minute columns; outside
 * graph view that pivot step also rewrites column widths and label positions in the subreport
 * definition files on disk. The result is kept in the ds field, along with pValue, rowsToSkip and
 * TimeInterval, which later steps read. On Loaded the control copies a main report template under
 * a patient-specific name and sets show/hide parameters from the tables, and SetSubDataSource
 * hands each subreport its tables by subreport name.
 */
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Dynamic;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _AnestheticMonitoringChartReport.xaml
    /// </summary>
    public partial class _AnestheticMonitoringChartReport : UserControl
    {
        #region Instance Variables

        /// <summary>
        /// Chart record key. It comes from the view model, or from the HistoryRecordID application
        /// property when the view model lacks a chart, a patient or a client.
        /// </summary>
        private Guid ChartId = Guid.Empty;
        private string PatientName = "";
        private string PatientNameForFileName = "";
        private string ClientName = "";
        private string pClientLastName = string.Empty;
        private string pClientLastNameForFileName = string.Empty;
        /// <summary>
        /// Separator placed before the next note in pValue. It is empty until the first note is
        /// added and CRLF after that, so pValue never starts with a line break.
        /// </summary>
        public string newline = string.Empty;
        /// <summary>
        /// Chart date, parsed from the first monitoring row by AnestheticChart. It holds the
        /// current time only until data loads, and its value goes into the copied report's file
        /// name.
        /// </summary>
        private DateTime pDate = DateTime.Now;
        private string pPreanestheticNotes = "";
        /// <summary>
        /// User setting read once at construction. Its BasePath roots every report file path used
        /// in this control.
        /// </summary>
        private EVVETIA.Objects.Models.Admin.UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// The whole data set for the report. It is filled by the constructor fallback or on
        /// Loaded, and SetSubDataSource reads it each time a subreport is processed, so it must be
        /// loaded before the report renders.
        /// </summary>
        private DataSet ds = new DataSet();
        /// <summary>
        /// Graph-view flag. It picks the data source and the main template, forces the notes
        /// section hidden, and stops the subreport layout files from being rewritten.
        /// </summary>
        private bool IsViewGraph = false;

        /// <summary>
        /// Set true by the page-one pivot when it appends a trailing slot, and false otherwise.
        /// </summary>
        private bool IsAddRow = false;
        /// <summary>
        /// All notes joined by CRLF. GetAnestheticChartTimeDetailDataSet builds it, and
        /// SetSubDataSource copies it into the notes row for the AnestheticNotes subreport.
        /// </summary>
        public string pValue;
        private string LastName;
        private int index;
        /// <summary>
        /// ResetTableCilumanWidth sets this to 1 or 2 from rowsToSkip. It stays 0 in graph view or
        /// when no second tablix column is found. AnestheticChart reads it to stamp ONE or TWO on
        /// each pivot table.
        /// </summary>
        private int TimeInterval = 0;
        /// <summary>
        /// Number of leading slots the pivot loop passes over. It is 1 when the first slot's minute
        /// is a quarter hour and 0 for the other five-minute classes; minutes off the five-minute
        /// grid leave it unchanged. The slot builder and both pivot calls write it, in that order.
        /// </summary>
        private int rowsToSkip = 0;
        #endregion

        #region Constructor

        /// <summary>
        /// The arguments go to the view model, and the values it exposes back decide whether the
        /// fallback below has to load the data itself.
        /// </summary>
        public _AnestheticMonitoringChartReport(bool IsGraph = false, string clientname = null, string patientName = null, Guid chartid = default(Guid))
        {
            InitializeComponent();
            // This must be set before AnestheticChart can run in the fallback, because the flag
            // chooses where the chart rows come from.
            IsViewGraph = IsGraph;

            // Create  view model and set to Data Context.
            this.DataContext = new AnestheticMonitoringChartReportViewModel(chartid, clientname, patientName);
            (this.DataContext as AnestheticMonitoringChartReportViewModel).View = this as EVVETIA.Win.ViewModels.Base.Interface.IGenericView;
            ChartId = (this.DataContext as AnestheticMonitoringChartReportViewModel).gChartId;
            PatientName = (this.DataContext as AnestheticMonitoringChartReportViewModel).gPatientName;
            ClientName = (this.DataContext as AnestheticMonitoringChartReportViewModel).gClientName;

            // Fallback used when any of the three values is missing. The chart id comes from the
            // HistoryRecordID application property (Guid.Empty if the property is unset; a
            // non-GUID string throws in the Guid constructor), and the names are read from the
            // loaded data. The data set is therefore built here instead of on Loaded.
            if (ChartId == Guid.Empty || string.IsNullOrEmpty(PatientName) || string.IsNullOrEmpty(ClientName))
            {
                Guid gChartId = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());
                ChartId = gChartId;
                ds = new DataSet();
                ds = AnestheticChart(ChartId);
                PatientName = ds.Tables[0].Rows[0]["PatientName"].ToString();
                ClientName = ds.Tables[0].Rows[0]["ClientLastName"].ToString();
                pClientLastName = ClientName;
                // File-name-safe copies of the client and patient names, produced by
                // RemoveSpecialChars.
                pClientLastNameForFileName = CommonResource.RemoveSpecialChars(ClientName);
                PatientNameForFileName = CommonResource.RemoveSpecialChars(PatientName);

            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Handles Loaded event of UserControl.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set Report Path.
            string exepath = currentUser.BasePath;
            // Removing the handler before adding it keeps exactly one SubreportProcessing handler
            // when Loaded fires again. Otherwise each subreport would get its data sources added
            // twice.
            this.reportViewer.LocalReport.SubreportProcessing -= new SubreportProcessingEventHandler(SetSubDataSource);
            this.reportViewer.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(SetSubDataSource);
            // Data is loaded here only when the constructor fallback has not already filled ds.
            if (ds.Tables.Count <= 0)
            {
                ds = new DataSet();
                ds = this.AnestheticChart(ChartId);
            }

            // Names and preanesthetic notes are refreshed from the first monitoring row on every
            // load. The cleaned-up versions below feed the generated file name.
            ClientName = ds.Tables[0].Rows[0]["ClientLastName"].ToString();
            PatientName = ds.Tables[0].Rows[0]["PatientName"].ToString();
            pPreanestheticNotes = ds.Tables[0].Rows[0]["PreanestheticNotes"].ToString();
            pClientLastName = ClientName;
            pClientLastNameForFileName = CommonResource.RemoveSpecialChars(ClientName);
            PatientNameForFileName = CommonResource.RemoveSpecialChars(PatientName);

            var app = Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting;
            string sDateValue = app.DateFormat;
            // Slashes in the user's date format become dashes because '/' cannot appear in a
            // Windows file name; for example, MM/dd/yyyy becomes MM-dd-yyyy.
            sDateValue = sDateValue.Replace("/", "-");

            // Periods are removed from both names too. The resulting name matches the cleanup
            // pattern below, so the next load deletes this copy before making its own.
            string filenameForReport = "Anesthetic Monitoring Chart for " + PatientNameForFileName.Replace(".", "") + " " + pClientLastNameForFileName.Replace(".", "") + " " + pDate.ToString(sDateValue) + ".rdlc";


            string reportPath = string.Empty;
            // Graph view and normal view use different main templates, both in the same Reports
            // folder.
            if (IsViewGraph)
            {
                reportPath = exepath + @"\System\Reports\MainViewChart.rdlc";
            }
            else
            {
                reportPath = exepath + @"\System\Reports\Main.rdlc";
            }
            string filePath = exepath + @"\System\Reports\" + filenameForReport;

            string folderPath = exepath + @"\System\Reports\";
            // Every generated copy left from earlier loads is deleted first. The read-only
            // attribute is cleared because File.Delete throws on read-only files. Main.rdlc and
            // MainViewChart.rdlc do not match the pattern, so they survive.
            string filterPattern = "*Chart for *.rdlc";

            // Get all the Files from an existing folder

            foreach (string filepath in Directory.GetFiles(folderPath, filterPattern))
            {
                //Remove attributes if file is write protected
                File.SetAttributes(filepath, FileAttributes.Normal);
                File.Delete(filepath);
            }

            // The template is copied beside the subreport definitions that ResetTableCilumanWidth
            // rewrites, overwriting any file of the same name. The viewer is then pointed at the
            // copy, not at the template.
            File.Copy(reportPath, filePath, true);

            // ReportPath is assigned before SetParameters, so the parameters apply to the copied
            // definition.
            this.reportViewer.LocalReport.ReportPath = filePath;

            ReportParameter param;
            // Param toggles the first page of timed readings and is shown when that page table has
            // rows. GetAnestheticChartTimeDetailDataSet always fills page one with 49 slots, so
            // with loaded data this is Show.
            if (ds.Tables["Anesthetic_Chart_Time_Details"].Rows.Count > 0)
            {
                param = new ReportParameter("Param", "Show");

            }
            else
            {
                param = new ReportParameter("Param", "Hide");
            }

            ReportParameter param1;
            // Param1 toggles the second page. That page's table stays empty unless the slots span
            // more than 240 minutes from the first slot: 300 minutes gives requiredSets 1 and
            // Show, while exactly 240 gives 0 and Hide.
            if (ds.Tables["Anesthetic_Chart_Time_Details2"].Rows.Count > 0)
            {

                param1 = new ReportParameter("Param1", "Show");
            }
            else
            {
                param1 = new ReportParameter("Param1", "Hide");
            }

            ReportParameter param2 = new ReportParameter("Param2", "Show");
            ReportParameter param3;
            // Param3 controls the notes section. It is Show when Note1 has text or preanesthetic
            // notes exist, and Hide in graph view either way. Note1 is column 0 of the single
            // notes row and is filled first, so any timed note makes it non-empty.
            if (!string.IsNullOrEmpty(ds.Tables["Anesthetic_Chart_Notes_Detail"].Rows[0][0].ToString()))
            {
                param3 = new ReportParameter("Param3", "Show");
                if (IsViewGraph)
                {
                    param3 = new ReportParameter("Param3", "Hide");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(pPreanestheticNotes))
                {
                    param3 = new ReportParameter("Param3", "Show");
                    if (IsViewGraph)
                    {
                        param3 = new ReportParameter("Param3", "Hide");
                    }
                }
                else
                {
                    param3 = new ReportParameter("Param3", "Hide");
                }
            }

            // All four named parameters are passed in one call before the report is refreshed.
            this.reportViewer.LocalReport.SetParameters(new ReportParameter[] { param, param1, param2, param3 });

            this.reportViewer.LocalReport.EnableExternalImages = true;
            // Refreshing renders the report, and that raises SubreportProcessing for each
            // subreport instance.
            this.reportViewer.RefreshReport();

        }

        /// <summary>
        /// The viewer calls this for each subreport it processes. e.ReportPath holds the subreport
        /// name, and the matching block adds tables from ds under the dataset names that subreport
        /// expects. A name that matches no block gets no data sources.
        /// </summary>
        public void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            string value = e.ReportPath;

            // These two sources are created on every call but are added only for the page
            // subreports.
            ReportDataSource datasource1 = new ReportDataSource("Anesthetic_Monitoring_Chart", ds.Tables["Anesthetic_Monitoring_Chart"]);
            ReportDataSource datasource2 = new ReportDataSource("Anesthetic_Chart_Details", ds.Tables["Anesthetic_Chart_Details"]);

            // Page-one subreports, normal and graph, get the monitoring table, the first slot
            // page, its pivot and the notes table.
            if (value == "AnestheticMonitoringChartReport" || value == "AnestheticViewGraphReport")
            {
                ReportDataSource datasource3 = new ReportDataSource("Anesthetic_Chart_Time_Details", ds.Tables["Anesthetic_Chart_Time_Details"]);
                ReportDataSource datasource4 = new ReportDataSource("Anesthetic_Chart_Time_Details_Pivot", ds.Tables["Anesthetic_Chart_Time_Details_Pivot"]);
                ReportDataSource datasource5 = new ReportDataSource("Notes", ds.Tables["Anesthetic_Chart_Notes_Detail"]);
                e.DataSources.Add(datasource1);
                e.DataSources.Add(datasource3);
                e.DataSources.Add(datasource2);
                e.DataSources.Add(datasource4);
                e.DataSources.Add(datasource5);
            }

            // Page-two subreports use the same dataset names with a trailing 1, but are fed from
            // the tables built for page two. The notes table is shared by both pages.
            if (value == "AnestheticMonitoringChartReport1" || value == "AnestheticViewGraphReport1")
            {
                ReportDataSource datasource6 = new ReportDataSource("Anesthetic_Chart_Time_Details1", ds.Tables["Anesthetic_Chart_Time_Details2"]);
                ReportDataSource datasource7 = new ReportDataSource("Anesthetic_Chart_Time_Details_Pivot1", ds.Tables["Anesthetic_Chart_Time_Details_Pivot2"]);
                ReportDataSource datasource8 = new ReportDataSource("Notes1", ds.Tables["Anesthetic_Chart_Notes_Detail"]);

                e.DataSources.Add(datasource1);
                e.DataSources.Add(datasource6);
                e.DataSources.Add(datasource2);
                e.DataSources.Add(datasource7);
                e.DataSources.Add(datasource8);
            }

            // The notes subreport receives the one-row notes table, with the combined note text
            // and the preanesthetic notes added as columns.
            if (value == "AnestheticNotes")
            {
                DataTable dt = ds.Tables["Anesthetic_Chart_Notes_Detail"];
                // Columns are added only when missing, because this handler can run more than once
                // on the same table and adding an existing column name throws.
                if (!dt.Columns.Contains("FinalNotesDetails"))
                    dt.Columns.Add("FinalNotesDetails", typeof(string));
                if (!dt.Columns.Contains("PreanestheticNotes"))
                    dt.Columns.Add("PreanestheticNotes", typeof(string));
                // The notes table holds a single row, so this loop writes pValue and
                // pPreanestheticNotes once.
                foreach (DataRow rw in dt.Rows)
                {
                    rw["FinalNotesDetails"] = pValue;
                    rw["PreanestheticNotes"] = pPreanestheticNotes;

                }
                ReportDataSource datasource6 = new ReportDataSource("Notes", ds.Tables["Anesthetic_Chart_Notes_Detail"]);
                e.DataSources.Add(datasource6);
            }
        }
        /// <summary>
        /// Removes Excel and Excel OpenXML from the viewer's export choices. Each rendering
        /// extension is found by name, ignoring case, and a non-public visibility field on it is
        /// set to false through reflection. A format that is not listed is left alone.
        /// </summary>
        private void reportViewer_Load(object sender, System.EventArgs e)
        {
            string exportOption = "Excel";
            var reExts = this.reportViewer.LocalReport.ListRenderingExtensions().ToList();
            var extension = reExts.Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));
            if (extension != null)
            {
                Type type = extension.GetType();
                FieldInfo fieldInfo = type.GetField("m_isVisible", BindingFlags.Instance | BindingFlags.NonPublic);
                fieldInfo.SetValue(extension, false);
            }

            exportOption = "EXCELOPENXML";
            var reExts1 = this.reportViewer.LocalReport.ListRenderingExtensions().ToList();
            var extension1 = reExts1.Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));
            if (extension1 != null)
            {
                Type type = extension1.GetType();
                FieldInfo fieldInfo = type.GetField("m_isVisible", BindingFlags.Instance | BindingFlags.NonPublic);
                fieldInfo.SetValue(extension1, false);
            }
        }
        #endregion

        #region CommonMethods

        /// <summary>
        /// Get Data to populate in view.
        /// </summary>
        private DataSet AnestheticChart(Guid chartId)
        {
            // Builds the full report DataSet: the monitoring table, the two slot pages and the
            // notes table from GetAnestheticChartTimeDetailDataSet, and the two pivot tables. In
            // graph view the rows come from lists stored in application properties. Otherwise one
            // APIHelper call, keyed by chartId, returns both the monitoring records and the timed
            // details.
            dynamic oParams = new ExpandoObject();
            oParams.id = chartId;

            DataTable ds = null;
            DataTable ds0 = null;


            // In graph view either list may be absent, which leaves ds or ds0 null. The code below
            // reads ds.Rows and the slot builder reads ds0, so both lists must be present.
            if (IsViewGraph)
            {
                List<AnestheticMonitoringProxy> objAnestheticMonitoring = Application.Current.Properties["lstViewGraphAnesthetic"] == null ? null : Application.Current.Properties["lstViewGraphAnesthetic"] as List<AnestheticMonitoringProxy>;
                List<EVVETIA.Objects.Proxies.Charts.AnaestheticChartTimeDetailProxy> objAnestheticChartTimeDetail = Application.Current.Properties["lstViewGraphTimeDetail"] == null ? null : Application.Current.Properties["lstViewGraphTimeDetail"] as List<EVVETIA.Objects.Proxies.Charts.AnaestheticChartTimeDetailProxy>;

                if (objAnestheticMonitoring != null)
                {
                    ds = ToDataTable(objAnestheticMonitoring);
                    ds.TableName = "Anesthetic_Monitoring_Chart";
                }
                if (objAnestheticChartTimeDetail != null)
                {
                    ds0 = ToDataTable(objAnestheticChartTimeDetail);
                }
            }
            else
            {
                // oParams carries chartId as the request's id value.
                var recordParams = APIHelper<AnestheticMonitoringChartProxy>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.GET_APP_ANESTHETIC_MONITORING_CHART, EVVETIA.Objects.Constants.SourceIdenfifier.APP, oParams);
                ds = ToDataTable(recordParams.AnestheticMonitoring);
                ds.TableName = "Anesthetic_Monitoring_Chart";
                ds0 = ToDataTable(recordParams.AnaestheticChartTimeDetail);
            }

            // In graph view every row's ClientName is replaced with the first row's
            // ClientLastName, so all rows show the same client.
            if (IsViewGraph)
            {
                foreach (DataRow dr in ds.Rows)
                {
                    dr["ClientName"] = ds.Rows[0]["ClientLastName"].ToString();
                }
            }

            DataSet dataset = new DataSet();

            DateTime inductionTime;
            // Induction time falls back to DateTime.MinValue when it is empty or cannot be parsed;
            // the slot builder guards its backward shift against going below MinValue. Row 0 must
            // exist, because the units, CRI labels and chart date below are all read from the
            // first monitoring row.
            var strInductionTime = ds.Rows[0]["InductionTime"]?.ToString();
            if (string.IsNullOrWhiteSpace(strInductionTime) || !DateTime.TryParse(strInductionTime, out inductionTime))
                inductionTime = DateTime.MinValue;

            //Get Practice Weight UOM.
            string pPracticeWeightUOM = ds.Rows[0]["PracticeUOM"].ToString();


            //Get Practice Temprature UOM.
            string pPracticeTempratureUOM = "\u00B0" + "C";

            // Temperature is shown in °C only for the one UOM id this line compares against. Any
            // other value, including an empty one, gives °F.
            if (ds.Rows[0]["Temperature_UOM_ID"].ToString() != "423")
            {
                pPracticeTempratureUOM = "\u00B0" + "F";

            }
            //Get Practice CRI1 and CRI2
            string pPracticeCRI1 = ds.Rows[0]["CRI1"].ToString();
            string pPracticeCRI2 = ds.Rows[0]["CRI2"].ToString();
            // pDate is set here, so the file name built on Loaded carries the chart's date once
            // data has been loaded.
            pDate = CommonResource.ParseRdrDateTime(ds.Rows[0]["Date"].ToString());
            // Builds the two 49-slot page tables and the notes table. This call also sets
            // rowsToSkip and pValue, which the pivot calls and SetSubDataSource rely on.
            DataSet dsSub = this.GetAnestheticChartTimeDetailDataSet(inductionTime, chartId, ds0);
            // Page-one pivot. Outside graph view it also rewrites the page-one subreport file and
            // sets TimeInterval. The value must be read right after this call, because the
            // page-two pivot resets it.
            DataTable dtSub = this.GetPivotChartTimeDetailDataTable(dsSub.Tables["Anesthetic_Chart_Time_Details"], pPracticeWeightUOM, pPracticeTempratureUOM, pPracticeCRI1, pPracticeCRI2, 1);
            dtSub.TableName = "Anesthetic_Chart_Time_Details_Pivot";
            // The ONE/TWO flag goes only into the first row of a new TimeInterval column. A pivot
            // built from an empty page has no rows and gets no such column.
            if (dtSub.Rows.Count > 0)
            {
                dtSub.Columns.Add("TimeInterval", typeof(string));
                if (TimeInterval == 2)
                {
                    dtSub.Rows[0]["TimeInterval"] = "TWO";
                }
                else
                {
                    dtSub.Rows[0]["TimeInterval"] = "ONE";
                }
            }


            // Page two is pivoted from the second slot table, which may be empty. In that case the
            // pivot returns a table with neither columns nor rows.
            DataTable dtSub1 = this.GetPivotChartTimeDetailDataTable(dsSub.Tables["Anesthetic_Chart_Time_Details2"], pPracticeWeightUOM, pPracticeTempratureUOM, pPracticeCRI1, pPracticeCRI2, 2);
            dtSub1.TableName = "Anesthetic_Chart_Time_Details_Pivot2";
            if (dtSub1.Rows.Count > 0)
            {
                dtSub1.Columns.Add("TimeInterval", typeof(string));
                if (TimeInterval == 2)
                {
                    dtSub1.Rows[0]["TimeInterval"] = "TWO";
                }
                else
                {
                    dtSub1.Rows[0]["TimeInterval"] = "ONE";
                }
            }

            // ds, dtSub and dtSub1 are new tables that belong to no DataSet, so Add works for
            // them. dsSub's tables already belong to dsSub, and a DataTable can belong to only one
            // DataSet, so they are copied in with Merge instead.
            dataset.Tables.Add(ds);
            dataset.Merge(dsSub);
            dataset.Tables.Add(dtSub);
            dataset.Tables.Add(dtSub1);
            return dataset;
        }

        /// <summary>
        /// Turns a list into a table named after T, with one column per public instance property in
        /// reflection order. A null list yields the columns and no rows.
        /// </summary>
        private DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                //Setting column names as Property names
                Type propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // Nullable property types are stored as their underlying type, because DataColumn
                // does not accept Nullable<T>. Null values are written as DBNull.
                dataTable.Columns.Add(prop.Name, propType);
            }

            if (items != null)
            {
                foreach (T item in items)
                {
                    var values = new object[Props.Length];
                    for (int i = 0; i < Props.Length; i++)
                    {
                        //inserting property values to datatable rows
                        object value = Props[i].GetValue(item, null);
                        values[i] = value ?? DBNull.Value;
                    }
                    dataTable.Rows.Add(values);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Lays the timed readings on a fixed five-minute grid. The start is pulled back to a
        /// quarter-hour boundary with padding rows, then two page tables of 49 slots each (240
        /// minutes, both ends included) are filled: rows are matched by exact time, and empty slots
        /// are added elsewhere. The method also collects every note into a single Note1..Note97 row
        /// and into pValue, and sets rowsToSkip for the pivot step.
        /// </summary>
        private DataSet GetAnestheticChartTimeDetailDataSet(DateTime inductionTime, Guid chartID, DataTable ChartTimeDetails)
        {
            // ToTable makes a separate copy, so the padding rows inserted below do not touch the
            // caller's table.
            ChartTimeDetails = ChartTimeDetails.DefaultView.ToTable();
            DataSet dsResult = new DataSet();
            // Rebuilding from Date and TimeOfDay gives the same instant. startTime is the first
            // grid slot and moves as slots are filled.
            DateTime startTime = inductionTime.Date.Add(inductionTime.TimeOfDay);
            if (ChartTimeDetails.Rows.Count > 0)
            {
                int getMinute = 0;
                getMinute = inductionTime.Minute;
                // Padding rows are timed from the first detail row, while startTime moves from the
                // induction time; both step back 5 minutes per padding row. Padding writes the id,
                // chart id and time by position, so the time must be the third column.
                DateTime lastTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                DataRow drRow = ChartTimeDetails.NewRow();

                // The minute classes follow the remainder mod 15. For example, induction at 10:20
                // pads one row at 10:15, and the grid starts at 10:15 with rowsToSkip 0.
                if (getMinute == 5 || getMinute == 20 || getMinute == 35 || getMinute == 50)
                {
                    drRow[0] = Guid.NewGuid();
                    drRow[1] = chartID;
                    drRow[2] = lastTime.AddMinutes(-5);
                    ChartTimeDetails.Rows.InsertAt(drRow, 0);
                    startTime = startTime.AddMinutes(-5);
                    rowsToSkip = 0;
                }
                // Remainder 10 pads two rows; the second is timed 5 minutes before the first
                // padding row. For example, induction at 10:25 pads 10:20 and 10:15 and starts the
                // grid at 10:15.
                if (getMinute == 10 || getMinute == 25 || getMinute == 40 || getMinute == 55)
                {
                    drRow = ChartTimeDetails.NewRow();
                    drRow[0] = Guid.NewGuid();
                    drRow[1] = chartID;
                    drRow[2] = lastTime.AddMinutes(-5);
                    ChartTimeDetails.Rows.InsertAt(drRow, 0);
                    startTime = startTime.AddMinutes(-5);

                    DateTime lastTime1 = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                    drRow = ChartTimeDetails.NewRow();
                    drRow[0] = Guid.NewGuid();
                    drRow[1] = chartID;
                    drRow[2] = lastTime1.AddMinutes(-5);
                    ChartTimeDetails.Rows.InsertAt(drRow, 0);
                    startTime = startTime.AddMinutes(-5);
                    rowsToSkip = 0;
                }

                // Quarter-hour minutes pad one row and set rowsToSkip to 1. For example, induction
                // at 10:30 starts the grid at 10:25, and the pivot skips that slot so its columns
                // begin at 10:30. Minutes outside all three classes leave the grid where it is.
                if (getMinute == 15 || getMinute == 30 || getMinute == 45 || getMinute == 0)
                {
                    drRow = ChartTimeDetails.NewRow();
                    drRow[0] = Guid.NewGuid();
                    drRow[1] = chartID;
                    drRow[2] = lastTime.AddMinutes(-5);
                    ChartTimeDetails.Rows.InsertAt(drRow, 0);
                    // This stops the start from being moved below DateTime.MinValue, which would
                    // throw, when the induction time fell back to MinValue.
                    if (startTime > DateTime.MinValue.AddMinutes(5))
                    {
                        startTime = startTime.AddMinutes(-5);
                    }
                    rowsToSkip = 1;
                }
            }

            // The row count here includes the padding rows.
            int rows = ChartTimeDetails.Rows.Count;
            int cols = ChartTimeDetails.Columns.Count;

            int requiredSets = 0;
            string Strnote = "Note{0}";
            DataColumn[] colarray = new DataColumn[cols];
            ChartTimeDetails.Columns.CopyTo(colarray, 0);
            // With no rows, requiredSets stays 0, so only page one is filled, with 49 empty slots
            // starting at startTime.
            if (rows > 0)
            {
                DateTime endTime = Convert.ToDateTime(ChartTimeDetails.Rows[rows - 1]["Time"].ToString());
                DateTime beginTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                // startTime is moved onto the first row's date but keeps its own time of day, so a
                // MinValue or different induction date does not distort the span.
                startTime = beginTime.Date.AddMinutes(startTime.TimeOfDay.TotalMinutes);
                var totalMinutes = Convert.ToInt32((endTime - startTime).TotalMinutes);
                if (totalMinutes > 0)
                {
                    // Counts the pages needed beyond the first: each started 240-minute block
                    // after the first adds one. For example, 250 minutes gives 1, exactly 240
                    // gives 0, and 480 gives 1.
                    requiredSets = totalMinutes / 240 - (totalMinutes % 240 == 0 ? 1 : 0);
                }
            }

            int IntRowCount = 0;
            int IntSetTime = 5;
            // Exactly two page tables are created whatever requiredSets is. A page beyond
            // requiredSets stays empty but keeps the columns, which is what Param1 tests.
            for (int pageIndex = 0; pageIndex < 2; pageIndex++)
            {
                var dtNew = CreateNewDataTable(colarray);

                // Page one is named Anesthetic_Chart_Time_Details and page two has a 2 appended;
                // SetSubDataSource and AnestheticChart look the pages up by these names.
                dtNew.TableName = "Anesthetic_Chart_Time_Details" + (pageIndex == 0 ? "" : (pageIndex + 1).ToString());
                if (pageIndex <= requiredSets)
                {
                    // 49 slots per page cover 240 minutes. startTime carries over between pages,
                    // so page two starts 245 minutes after page one, 5 minutes after page one's
                    // last slot.
                    for (int pageRowIndex = 0; pageRowIndex < 49; pageRowIndex++)
                    {
                        DataRow drNew;
                        // Source rows earlier than the current slot, including any that are off
                        // the five-minute grid, are passed over and left out of the pages.
                        while (IntRowCount < rows && Convert.ToDateTime(ChartTimeDetails.Rows[IntRowCount]["Time"].ToString()) < startTime)
                        {
                            IntRowCount++;
                        }
                        if (IntRowCount < rows)
                        {
                            var currentRowTime = Convert.ToDateTime(ChartTimeDetails.Rows[IntRowCount]["Time"].ToString());
                            // An exact time match copies the source row with its readings into the
                            // page.
                            if (startTime == currentRowTime)
                            {
                                drNew = ChartTimeDetails.Rows[IntRowCount];
                                dtNew.ImportRow(drNew);
                                IntRowCount++;
                            }
                            else
                            {
                                // A slot with no matching row gets an empty row holding only its
                                // time.
                                drNew = dtNew.NewRow();
                                drNew["Time"] = startTime;
                                dtNew.Rows.Add(drNew);
                            }
                        }
                        else
                        {
                            // Once the source rows run out, the rest of the page is filled with
                            // empty slots.
                            drNew = dtNew.NewRow();
                            drNew["Time"] = startTime;
                            dtNew.Rows.Add(drNew);
                        }
                        startTime = startTime.AddMinutes(IntSetTime);
                    }
                }
                dsResult.Tables.Add(dtNew);
            }
            // Notes are numbered from 1 in row order. pValue and newline are reset so that a
            // reload does not append to earlier text.
            int notecount = 1;
            pValue = "";
            newline = "";
            DataTable dtNote = CreateNewNotesDataTable();
            dtNote.TableName = "Anesthetic_Chart_Notes_Detail";

            // The loop walks the padded copy; padding rows carry no notes and are passed over.
            foreach (DataRow dr in ChartTimeDetails.Rows)
            {
                DateTime dt = Convert.ToDateTime(dr["Time"].ToString());
                if (!string.IsNullOrEmpty(dr["Notes"].ToString()))
                {
                    string newnote = string.Format(Strnote, notecount.ToString());

                    string sTempNoteString = string.Empty;
                    string sTempNotesString1 = string.Empty;
                    // Each note is prefixed with its slot time, for example "09:05: " followed by
                    // the note text.
                    sTempNoteString = dt.ToString("HH:mm") + ": " + dr["Notes"].ToString();
                    // Multi-line notes are rejoined with CRLF plus 11 spaces (CRLF padded to 13
                    // characters), and empty lines are dropped, so continuation lines are
                    // indented. For example, "09:05: a\r\n\r\nb" becomes "09:05: a", then a new
                    // line of 11 spaces followed by "b".
                    if (sTempNoteString.IndexOf("\r\n") > 0)
                    {
                        string[] delimiters = { "\r\n" };
                        string[] words = sTempNoteString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                        int i = 0;
                        string lineFedd = "\r\n";
                        foreach (string word in words)
                        {

                            if (!string.IsNullOrEmpty(word))
                            {
                                i++;
                                if (i > 1)
                                {
                                    sTempNotesString1 = sTempNotesString1 + lineFedd.PadRight(13) + word;

                                }
                                else
                                {
                                    sTempNotesString1 += word;

                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(sTempNotesString1))
                    {
                        sTempNoteString = string.Empty;
                        sTempNoteString = sTempNotesString1;
                    }
                    // Each note fills its own NoteN cell of the single row, so a chart can hold at
                    // most 97 notes, the number of columns CreateNewNotesDataTable makes.
                    dtNote.Rows[0][newnote] = sTempNoteString;
                    // pValue collects all notes separated by CRLF; SetSubDataSource later copies
                    // it into FinalNotesDetails.
                    pValue = pValue + newline + sTempNoteString;
                    newline = "\r\n";
                    notecount++;
                }

            }
            dsResult.Tables.Add(dtNote);
            return dsResult;

        }

        /// <summary>
        /// Makes an empty table with the source's column names, into which page rows are imported.
        /// Any column whose name contains "Int" is typed int; the others keep their source type.
        /// </summary>
        private DataTable CreateNewDataTable(DataColumn[] colarray)
        {
            var dtNew = new DataTable();
            foreach (DataColumn dtCol in colarray)
            {
                if (dtCol.ColumnName.Contains("Int"))
                {
                    dtNew.Columns.Add(dtCol.ColumnName, typeof(int));
                }
                else
                {
                    dtNew.Columns.Add(dtCol.ColumnName, dtCol.DataType);
                }
            }
            return dtNew;
        }

        /// <summary>
        /// Builds the notes holder: string columns Note1 through Note97 and one row. The row is
        /// added up front so that callers can write to Rows[0] directly.
        /// </summary>
        private DataTable CreateNewNotesDataTable()
        {
            DataTable dtNote = new DataTable();
            string Strnote = "Note{0}";
            for (int no = 1; no <= 97; no++)
            {
                dtNote.Columns.Add(string.Format(Strnote, no.ToString()));
            }
            dtNote.Rows.Add();

            return dtNote;
        }
        /// <summary>
        /// Turns one slot page into a grid for the report: one row per measure (Time, Inhalant %,
        /// Oxygen L/min, Temperature, and up to two CRI rows) and one TimeN column per three slots,
        /// that is, per 15 minutes. The table passed in is the page table inside the slot DataSet,
        /// so rows inserted or deleted here also change what is merged into the report's data. An
        /// empty page yields an empty table.
        /// </summary>
        private DataTable GetPivotChartTimeDetailDataTable(DataTable ChartTimeDetails, string WeightUOM, string TempUOM, string CRI1, string CRI2, int pPagenumber)
        {
            DataTable dt = new System.Data.DataTable();
            // Empty units fall back to kg and °C. AnestheticChart always passes °C or °F for
            // temperature.
            WeightUOM = string.IsNullOrEmpty(WeightUOM) ? "kg" : WeightUOM;
            TempUOM = string.IsNullOrEmpty(TempUOM) ? "°C" : TempUOM;
            if (ChartTimeDetails.Rows.Count > 0)
            {

                Boolean checkInd01 = false;
                Boolean checkInd02 = false;
                int tempInt = 1;
                int loopIndex = -1;
                string Strtime = "Time{0}";
                //Create Columns in New Table.
                dt.Columns.Add("FieldName");
                dt.Rows.Add();
                dt.Rows[0]["FieldName"] = "Time";
                dt.Rows.Add();
                dt.Rows[1]["FieldName"] = "Inhalant %";
                dt.Rows.Add();
                dt.Rows[2]["FieldName"] = "Oxygen L/min";
                dt.Rows.Add();
                dt.Rows[3]["FieldName"] = "Temperature " + TempUOM;
                // CRI labels are format strings with the weight unit as {0}; for example, "Drug
                // mg/{0}/h" with kg gives "Drug mg/kg/h". Any other braces in a label make
                // string.Format throw. The CRI2 row is row 5 when CRI1 exists and row 4 otherwise.
                if (!string.IsNullOrEmpty(CRI1))
                {
                    dt.Rows.Add();
                    dt.Rows[4]["FieldName"] = string.Format(CRI1, WeightUOM);
                    checkInd01 = true;
                }
                if (!string.IsNullOrEmpty(CRI2))
                {
                    dt.Rows.Add();
                    if (!string.IsNullOrEmpty(CRI1))
                        dt.Rows[5]["FieldName"] = string.Format(CRI2, WeightUOM);
                    else
                        dt.Rows[4]["FieldName"] = string.Format(CRI2, WeightUOM);

                    checkInd02 = true;
                }
                IsAddRow = false;
                // Page two gets the same quarter-hour alignment as page one, judged from its own
                // first slot, and it writes rowsToSkip for the loop below. For example, if page
                // one starts at 10:15, page two starts at 14:20 and gains 14:15. If page one
                // starts at 10:25, page two starts at 14:30, gains 14:25, and skips it.
                if (pPagenumber == 2)
                {


                    if (ChartTimeDetails.Rows.Count > 0)
                    {
                        DateTime lastTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        int getMinute = 0;
                        getMinute = lastTime.Minute;
                        var tp = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        DataRow drRow = ChartTimeDetails.NewRow();
                        // Adds one padding row before the first slot. The matching block further
                        // down deletes the last row, so the page keeps its row count.
                        if (getMinute == 5 || getMinute == 20 || getMinute == 35 || getMinute == 50)
                        {
                            drRow[0] = Guid.NewGuid();
                            drRow[1] = Guid.NewGuid();
                            drRow[2] = tp.AddMinutes(-5);
                            ChartTimeDetails.Rows.InsertAt(drRow, 0);

                            lastTime = lastTime.AddMinutes(-5);
                            rowsToSkip = 0;
                        }
                        // Adds two padding rows, 5 and 10 minutes before the first slot.
                        if (getMinute == 10 || getMinute == 25 || getMinute == 40 || getMinute == 55)
                        {
                            drRow = ChartTimeDetails.NewRow();
                            drRow[0] = Guid.NewGuid();
                            drRow[1] = Guid.NewGuid();
                            drRow[2] = tp.AddMinutes(-5);
                            ChartTimeDetails.Rows.InsertAt(drRow, 0);

                            lastTime = lastTime.AddMinutes(-5);

                            var tp1 = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                            drRow = ChartTimeDetails.NewRow();
                            drRow[0] = Guid.NewGuid();
                            drRow[1] = Guid.NewGuid();
                            drRow[2] = tp1.AddMinutes(-5);
                            ChartTimeDetails.Rows.InsertAt(drRow, 0);

                            lastTime = lastTime.AddMinutes(-5);
                            rowsToSkip = 0;
                        }
                        // Adds one padding row, which the loop then skips because rowsToSkip is 1.
                        if (getMinute == 15 || getMinute == 30 || getMinute == 45 || getMinute == 0)
                        {
                            drRow[0] = Guid.NewGuid();
                            drRow[1] = Guid.NewGuid();
                            drRow[2] = tp.AddMinutes(-5);
                            ChartTimeDetails.Rows.InsertAt(drRow, 0);

                            lastTime = lastTime.AddMinutes(-5);
                            rowsToSkip = 1;
                        }

                        // Delete only marks the row, and AcceptChanges removes it. Without that,
                        // the loop below would reach a deleted row and reading its fields would
                        // throw.
                        if (getMinute == 5 || getMinute == 20 || getMinute == 35 || getMinute == 50)
                        {
                            int rw = ChartTimeDetails.Rows.Count;
                            ChartTimeDetails.Rows[rw - 1].Delete();
                            ChartTimeDetails.AcceptChanges();
                        }
                    }
                }
                else
                {
                    // Page one: when the first slot's minute has remainder 10 mod 15, a slot 5
                    // minutes after the last one is added. InsertAt with a position past the end
                    // appends the row.
                    if (ChartTimeDetails.Rows.Count > 0)
                    {
                        DataRow drRow = ChartTimeDetails.NewRow();
                        DateTime lastTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        int rowCount = ChartTimeDetails.Rows.Count;
                        int getMinute = 0;
                        getMinute = lastTime.Minute;

                        DateTime lastTime4 = Convert.ToDateTime(ChartTimeDetails.Rows[rowCount - 1]["Time"].ToString());
                        if (getMinute == 10 || getMinute == 25 || getMinute == 40 || getMinute == 55)
                        {
                            drRow[0] = Guid.NewGuid();
                            drRow[1] = Guid.NewGuid();
                            drRow[2] = lastTime4.AddMinutes(5);
                            ChartTimeDetails.Rows.InsertAt(drRow, rowCount + 1);

                            IsAddRow = true;
                        }
                        else
                        {
                            IsAddRow = false;
                        }
                    }
                }
                string colValue;
                bool boolAddCol = false;
                string newColumnName = string.Empty;
                // Walks the slots after rowsToSkip. Every third slot opens a new TimeN column
                // headed with its HH:mm, so 49 slots give 17 columns and 48 give 16. Each column
                // takes its values from the first of its slots that has any reading.
                for (int i = 0; i < ChartTimeDetails.Rows.Count - rowsToSkip; i++)
                {
                    DataRow dr = ChartTimeDetails.Rows[i + rowsToSkip];
                    loopIndex = loopIndex + 1;
                    // A slot counts as having readings when any of the five measure fields is
                    // non-empty, CRI values included even when no CRI row exists.
                    if (string.IsNullOrEmpty(dr["InhalantPercentage"].ToString()) && string.IsNullOrEmpty(dr["Oxygen"].ToString()) && string.IsNullOrEmpty(dr["Temperature"].ToString()) && string.IsNullOrEmpty(dr["CRI1Value"].ToString()) && string.IsNullOrEmpty(dr["CRI2Value"].ToString()))
                    {
                        colValue = "";
                    }
                    else
                    {
                        colValue = "Y";
                    }

                    if ((loopIndex % 3 == 0))
                    {
                        newColumnName = string.Format(Strtime, tempInt.ToString());
                        dt.Columns.Add(newColumnName);
                        dt.Rows[0][newColumnName] = Convert.ToDateTime(dr["Time"].ToString()).ToString("HH:mm");
                        boolAddCol = true;
                        tempInt = tempInt + 1;
                    }
                    if (colValue == "Y")
                    {
                        if (boolAddCol)
                        {
                            dt.Rows[1][newColumnName] = dr["InhalantPercentage"].ToString();
                            dt.Rows[2][newColumnName] = dr["Oxygen"].ToString();

                            string sTempValue = dr["Temperature"].ToString();
                            if (!string.IsNullOrEmpty(sTempValue))
                            {
                                // Whole-number temperatures get ".0" appended, so 101 becomes
                                // 101.0. Values that already contain a point are kept as they are.
                                if (!(sTempValue.Contains(".")))
                                {
                                    dt.Rows[3][newColumnName] = sTempValue + ".0";
                                }
                                else
                                {
                                    dt.Rows[3][newColumnName] = sTempValue;
                                }
                            }
                            else
                            {
                                dt.Rows[3][newColumnName] = dr["Temperature"].ToString();
                            }

                            // CRI values go into the rows created above, whose positions depend on
                            // which CRI labels exist.
                            if (checkInd01)
                                dt.Rows[4][newColumnName] = dr["CRI1Value"].ToString();
                            if (checkInd02)
                            {
                                if (!string.IsNullOrEmpty(CRI1))
                                    dt.Rows[5][newColumnName] = dr["CRI2Value"].ToString();
                                else
                                    dt.Rows[4][newColumnName] = dr["CRI2Value"].ToString();
                            }
                            // Clearing the flag stops later slots in the same 15-minute column
                            // from overwriting its values.
                            boolAddCol = false;
                        }
                    }

                }
                // Outside graph view, the subreport definition for this page is rewritten to match
                // rowsToSkip.
                if (!IsViewGraph)
                {
                    ResetTableCilumanWidth(rowsToSkip, pPagenumber);
                }
            }
            return dt;
        }

        /// <summary>
        /// Rewrites the time-chart subreport file for a page so that its tablix column widths and
        /// txtTime label positions suit the slot alignment, then saves over the same file; the
        /// change stays on disk for later loads. It also sets TimeInterval: 1 when no leading slot
        /// is skipped, 2 when one is, and 0 when no second column width is found.
        /// </summary>
        private void ResetTableCilumanWidth(int rowsToSkip, int pPagenumber)
        {
            string reportpath = string.Empty;
            TimeInterval = 0;
            // Page 1 edits AnestheticMonitoringChartReport.rdlc and any other page number edits
            // AnestheticMonitoringChartReport1.rdlc. These are the subreport names
            // SetSubDataSource matches.
            if (pPagenumber == 1)
            {
                reportpath = currentUser.BasePath + @"\System\Reports\AnestheticMonitoringChartReport.rdlc";
            }
            else
            {
                reportpath = currentUser.BasePath + @"\System\Reports\AnestheticMonitoringChartReport1.rdlc";
            }
            XmlDocument mXmlDocument = new XmlDocument();
            // With no resolver, no external resources are fetched while the file loads.
            mXmlDocument.XmlResolver = null;
            mXmlDocument.Load(reportpath);

            XmlElement mRootElement = mXmlDocument.DocumentElement;
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(mXmlDocument.NameTable);

            // The report elements are in the RDL 2010 report definition namespace, so the XPath
            // queries need a prefix bound to it.
            xmlnsManager.AddNamespace("ab", "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition");

            // Selects the Width elements of the tblTimeChartDetails tablix columns in document
            // order. Column 0 keeps its width.
            XmlNodeList tixColumns = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Tablix [@Name='tblTimeChartDetails']//ab:TablixBody//ab:TablixColumns//ab:TablixColumn//ab:Width", xmlnsManager);
            if (tixColumns != null && tixColumns.Count > 0)
            {

                for (int index = 0; index < tixColumns.Count; index++)
                {
                    // The second column is collapsed to zero width when no slot is skipped and
                    // given a narrow width when one is; this choice also sets TimeInterval.
                    if (index == 1)
                    {
                        if (rowsToSkip == 0)
                        {
                            TimeInterval = 1;
                            tixColumns[index].InnerText = "0in";
                        }
                        else
                        {
                            TimeInterval = 2;
                            tixColumns[index].InnerText = "0.15266in";
                        }
                    }
                    // The remaining columns get one of two fixed widths, depending on rowsToSkip.
                    if (index > 1)
                    {
                        if (rowsToSkip == 0)
                        {
                            tixColumns[index].InnerText = "0.45900in";
                        }
                        else
                        {
                            tixColumns[index].InnerText = "0.44900in";
                        }

                    }
                }
            }
            #region txtTime1
            // Only the first match of each textbox is edited. txtTime gets a width, and txtTime1
            // through txtTime17 get Left offsets, one for each possible TimeN column.
            XmlNodeList txtTime1Width = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime']//ab:Width", xmlnsManager);
            XmlNodeList txtTime1LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime1']//ab:Left", xmlnsManager);
            // The width of txtTime follows TimeInterval, set by the column loop above.
            if (txtTime1Width != null && txtTime1Width.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    txtTime1Width[0].InnerText = "1.67264in";
                }
                else
                {
                    txtTime1Width[0].InnerText = "1.41876in";
                }
            }

            pPagenumber = 2;
            // The Left offset of txtTime1 is chosen from TimeInterval. Each block that follows
            // does the same for the next label.
            if (txtTime1LeftAlign != null && txtTime1LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime1LeftAlign[0].InnerText = "1.69956in";
                    }
                    else
                    {
                        txtTime1LeftAlign[0].InnerText = "1.53in";
                    }
                }
                else
                {
                    txtTime1LeftAlign[0].InnerText = "1.54in";
                }

            }
            #endregion
            #region txtTime2
            // txtTime2 follows the same TimeInterval rule as txtTime1, with its own offsets.
            XmlNodeList txtTime2LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime2']//ab:Left", xmlnsManager);
            if (txtTime2LeftAlign != null && txtTime2LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime2LeftAlign[0].InnerText = "2.16198in";
                    }
                    else
                    {
                        txtTime2LeftAlign[0].InnerText = "1.981in";
                    }
                }
                else
                {
                    txtTime2LeftAlign[0].InnerText = "2in";
                }
            }
            #endregion
            #region txtTime3
            XmlNodeList txtTime3LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime3']//ab:Left", xmlnsManager);
            if (txtTime3LeftAlign != null && txtTime3LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime3LeftAlign[0].InnerText = "2.63702in";
                    }
                    else
                    {
                        txtTime3LeftAlign[0].InnerText = "2.432in";
                    }

                }
                else
                {
                    txtTime3LeftAlign[0].InnerText = "2.47in";
                }

            }
            #endregion
            #region txtTime4
            XmlNodeList txtTime4LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime4']//ab:Left", xmlnsManager);
            if (txtTime4LeftAlign != null && txtTime4LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime4LeftAlign[0].InnerText = "3.11195in";
                    }
                    else
                    {
                        txtTime4LeftAlign[0].InnerText = "2.884in";
                    }

                }
                else
                {
                    txtTime4LeftAlign[0].InnerText = "2.883in";
                }

            }
            #endregion
            #region txtTime5
            XmlNodeList txtTime5LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime5']//ab:Left", xmlnsManager);
            if (txtTime5LeftAlign != null && txtTime5LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime5LeftAlign[0].InnerText = "3.57454in";
                    }
                    else
                    {
                        txtTime5LeftAlign[0].InnerText = "3.335in";
                    }

                }
                else
                {
                    txtTime5LeftAlign[0].InnerText = "3.38in";
                }

            }
            #endregion
            #region txtTime6
            XmlNodeList txtTime6LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime6']//ab:Left", xmlnsManager);
            if (txtTime6LeftAlign != null && txtTime6LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime6LeftAlign[0].InnerText = "4.04946in";
                    }
                    else
                    {
                        txtTime6LeftAlign[0].InnerText = "3.786in";
                    }

                }
                else
                {
                    txtTime6LeftAlign[0].InnerText = "3.83in";
                }

            }
            #endregion
            #region txtTime7
            XmlNodeList txtTime7LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime7']//ab:Left", xmlnsManager);
            if (txtTime7LeftAlign != null && txtTime7LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime7LeftAlign[0].InnerText = "4.5245in";
                    }
                    else
                    {
                        txtTime7LeftAlign[0].InnerText = "4.237in";
                    }


                }
                else
                {
                    txtTime7LeftAlign[0].InnerText = "4.28in";
                }

            }
            #endregion
            #region txtTime8
            XmlNodeList txtTime8LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime8']//ab:Left", xmlnsManager);
            if (txtTime8LeftAlign != null && txtTime8LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime8LeftAlign[0].InnerText = "4.99942in";
                    }
                    else
                    {
                        txtTime8LeftAlign[0].InnerText = "4.668in";
                    }

                }
                else
                {
                    txtTime8LeftAlign[0].InnerText = "4.75in";
                }

            }
            #endregion
            #region txtTime9
            XmlNodeList txtTime9LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime9']//ab:Left", xmlnsManager);
            if (txtTime9LeftAlign != null && txtTime9LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime9LeftAlign[0].InnerText = "5.46413in";
                    }
                    else
                    {
                        txtTime9LeftAlign[0].InnerText = "5.139in";
                    }

                }
                else
                {
                    txtTime9LeftAlign[0].InnerText = "5.2in";
                }

            }
            #endregion
            #region txtTime10
            XmlNodeList txtTime10LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime10']//ab:Left", xmlnsManager);
            if (txtTime10LeftAlign != null && txtTime10LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime10LeftAlign[0].InnerText = "5.93905in";
                    }
                    else
                    {
                        txtTime10LeftAlign[0].InnerText = "5.59in";
                    }

                }
                else
                {
                    txtTime10LeftAlign[0].InnerText = "5.67in";
                }

            }
            #endregion
            #region txtTime11
            XmlNodeList txtTime11LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime11']//ab:Left", xmlnsManager);
            if (txtTime11LeftAlign != null && txtTime11LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime11LeftAlign[0].InnerText = "6.41409in";
                    }
                    else
                    {
                        txtTime11LeftAlign[0].InnerText = "6.041in";
                    }

                }
                else
                {
                    txtTime11LeftAlign[0].InnerText = "6.14in";
                }

            }
            #endregion
            #region txtTime12
            XmlNodeList txtTime12LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime12']//ab:Left", xmlnsManager);
            if (txtTime12LeftAlign != null && txtTime12LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime12LeftAlign[0].InnerText = "6.89in";
                    }
                    else
                    {
                        txtTime12LeftAlign[0].InnerText = "6.492in";
                    }
                }
                else
                {
                    txtTime12LeftAlign[0].InnerText = "6.58in";
                }

            }
            #endregion
            #region txtTime13
            XmlNodeList txtTime13LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime13']//ab:Left", xmlnsManager);
            if (txtTime13LeftAlign != null && txtTime13LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime13LeftAlign[0].InnerText = "7.3642in";
                    }
                    else
                    {
                        txtTime13LeftAlign[0].InnerText = "6.943in";
                    }

                }
                else
                {
                    txtTime13LeftAlign[0].InnerText = "7.04in";
                }

            }
            #endregion
            #region txtTime14Align
            // txtTime14 to txtTime17 cover the later columns, which only a page with enough slots
            // produces.
            XmlNodeList txtTime14LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime14']//ab:Left", xmlnsManager);
            if (txtTime14LeftAlign != null && txtTime14LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime14LeftAlign[0].InnerText = "7.82653in";
                    }
                    else
                    {
                        txtTime14LeftAlign[0].InnerText = "7.394in";
                    }

                }
                else
                {
                    txtTime14LeftAlign[0].InnerText = "7.51in";
                }

            }
            #endregion
            #region txtTime15
            XmlNodeList txtTime15LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime15']//ab:Left", xmlnsManager);
            if (txtTime15LeftAlign != null && txtTime15LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime15LeftAlign[0].InnerText = "8.30157in";
                    }
                    else
                    {
                        txtTime15LeftAlign[0].InnerText = "7.845in";
                    }
                }
                else
                {
                    txtTime15LeftAlign[0].InnerText = "7.97in";
                }

            }
            #endregion
            #region txtTime16
            XmlNodeList txtTime16LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime16']//ab:Left", xmlnsManager);
            if (txtTime16LeftAlign != null && txtTime16LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime16LeftAlign[0].InnerText = "8.77656in";
                    }
                    else
                    {
                        txtTime16LeftAlign[0].InnerText = "8.296in";
                    }
                }
                else
                {
                    txtTime16LeftAlign[0].InnerText = "8.42in";
                }

            }
            #endregion
            #region txtTime17
            // txtTime17 is the last label, matching the 17 columns that a full page of 49 slots
            // produces.
            XmlNodeList txtTime17LeftAlign = mXmlDocument.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime17']//ab:Left", xmlnsManager);
            if (txtTime17LeftAlign != null && txtTime17LeftAlign.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    if (pPagenumber == 1)
                    {
                        txtTime17LeftAlign[0].InnerText = "9.25155in";
                    }
                    else
                    {
                        txtTime17LeftAlign[0].InnerText = "8.7100in";
                    }
                }
                else
                {
                    txtTime17LeftAlign[0].InnerText = "8.87in";
                }

            }
            #endregion

            // Saving overwrites the subreport file in the Reports folder, so the folder must be
            // writable. The next render of this subreport uses the new widths and offsets.
            mXmlDocument.Save(reportpath);
        }
        #endregion
    }
}
