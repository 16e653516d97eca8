/*
 * Shows one body weight record as a local RDLC report. Display takes a BodyWeight and asks
 * MedicalRecordsReportData to fetch the matching BodyWeightModel from the service. That method
 * flattens the model with ToDataTable into a table named Body_Weight_Record_Report and adds empty
 * LogoPath and FilePath columns. Display then writes the practice logo path into each row and
 * binds the table to the report under that same data source name. When the viewer loads, both
 * Excel export formats are hidden from its export list.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Windows.Markup;
using ReportViewer = Microsoft.Reporting.WinForms.ReportViewer;
using RenderingExtension = Microsoft.Reporting.WinForms.RenderingExtension;
namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _BodyWeightReport.xaml
    /// </summary>
    public partial class _BodyWeightReport : UserControl, IGenericView
    {
        #region Public properties

        public string TempPath { get; set; }
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// The currentUser field above is read when the control is created, before this body runs,
        /// and supplies the base path, logo path, practice ID and date format used by Display and
        /// ToDataTable.
        /// </summary>
        public _BodyWeightReport()
        {
            InitializeComponent();
            BodyWeight _bodyWeight = new BodyWeight();
            
            // The report is built only when Display receives a BodyWeight; the empty model here
            // only seeds the view model.
            DataContext = new BodyWeightReportViewModel(_bodyWeight);
            (DataContext as BodyWeightReportViewModel).View = this;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// To show message on View layer
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(string message)
        {
        }

        /// <summary>
        /// To display view
        /// </summary>
        /// <param name="context"></param>
        public void Display(object context)
        {
            BodyWeight model = (context as BodyWeight);
            // A context that is not a BodyWeight casts to null and leaves the viewer as it was.
            if (model != null)
            {
                DataSet bodyweightdataSet = new DataSet();
                DataTable bodyweightrecordsheet = MedicalRecordsReportData(model.ID).Tables["Body_Weight_Record_Report"];
                string FilePath = string.Empty;
                // The outer check reads the logo path from the UserSetting stored in the
                // application properties, while the inner check and the fallback use the
                // currentUser field captured at construction.
                if ((System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    // Uses BasePath joined with the stored logo path when that file exists;
                    // otherwise it looks in a folder named for the practice ID, keeping only the
                    // file name. For example, base Root with a missing Logos\a.png becomes
                    // Root\<practice ID>\a.png. With no logo path, FilePath stays empty.
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        FilePath = Path.Combine(currentUser.BasePath, (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        FilePath = Path.Combine(currentUser.BasePath, Convert.ToString(currentUser.CurrentUser.PracticeID), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }
                // Every row gets the same logo path; EnableExternalImages is set below so the
                // report may load an image from a file path.
                foreach (DataRow row in bodyweightrecordsheet.Rows)
                {
                    row["LogoPath"] = FilePath;
                }
                reportViewer.LocalReport.ReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\BodyWeightReport.rdlc");
                reportViewer.LocalReport.EnableExternalImages = true;
                // Clearing first stops repeated Display calls from stacking data sources on the
                // same report.
                reportViewer.LocalReport.DataSources.Clear();
                reportViewer.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("Body_Weight_Record_Report", bodyweightrecordsheet));
                reportViewer.RefreshReport();
            }
        }

        /// <summary>
        /// Hides the Excel and EXCELOPENXML renderers from the viewer's export menu by setting
        /// their non-public m_isVisible field through reflection. Names match case-insensitively,
        /// and a renderer not found in the list is skipped.
        /// </summary>
        private void reportViewer_Load(object sender, EventArgs e)
        {
            string exportOption = "Excel";
            RenderingExtension renderExtension = reportViewer.LocalReport.ListRenderingExtensions()
                            .ToList()
                            .Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));
            if (renderExtension != null)
            {
                renderExtension.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(renderExtension, false);
            }
            string exportOption1 = "EXCELOPENXML";
            RenderingExtension renderExtension1 = reportViewer.LocalReport.ListRenderingExtensions()
                            .ToList()
                            .Find(x => x.Name.Equals(exportOption1, StringComparison.CurrentCultureIgnoreCase));
            if (renderExtension1 != null)
            {
                renderExtension1.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(renderExtension1, false);
            }
        }

        #endregion



        #region Private methods
        /// <summary>
        /// Requests the record by ID, passing bodyWeightId as the request value, wraps the single
        /// result in a list and converts it, so the table holds at most one row. LogoPath and
        /// FilePath are added after that row exists, so both start as DBNull, and Display fills
        /// only LogoPath.
        /// </summary>
        private DataSet MedicalRecordsReportData(Guid pBodyWeightId)
        {
            List<BodyWeightModel> _bodyWeightList = new List<BodyWeightModel>();
            BodyWeightModel model = new BodyWeightModel();
            DataSet ds = new DataSet();
            dynamic request = new System.Dynamic.ExpandoObject();
            request.bodyWeightId = pBodyWeightId;
            // A null API result still adds a null item, which ToDataTable then turns into a null
            // dereference that its catch logs and reports, leaving a table with columns but no row.
            model = APIHelper<BodyWeightModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_BODYWEIGHT, SourceIdenfifier.AppId, request);
            _bodyWeightList.Add(model);
            DataTable dt = ToDataTable(_bodyWeightList);
            dt.TableName = "Body_Weight_Record_Report";
            ds.Tables.Add(dt);
            //added to add two coloumn in dataset
            DataTable test = ds.Tables["Body_Weight_Record_Report"];
            test.Columns.Add("LogoPath", typeof(string));
            test.Columns.Add("FilePath", typeof(string));
            return ds;
        }

        /// <summary>
        /// Builds one column per public instance property of T, named after the property, then one
        /// row per item with its values read in the same property order.
        /// </summary>
        private DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            try
            {
                //Get all the properties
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
                        // For a string item, every column receives the string itself rather than a
                        // property value.
                        if (item.GetType().FullName != "System.String")
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                //inserting property values to datatable rows
                                if (Props[i].Name == "Date")
                                {
                                    var date = Props[i].GetValue(item, null);
                                    if (date != null)
                                    {
                                        DateTime i1 = DateTime.Parse(date.ToString());
                                        values[i] = i1.ToString(currentUser.DateFormat);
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
                                //inserting property values to datatable rows
                                values[i] = item;
                            }
                        }
                        // An exception in this block ends the rows; it is logged and the user told,
                        // and the table built so far is still returned.
                        dataTable.Rows.Add(values);
                    }
                }
            }
            catch (Exception ex)
            {
                EVVETIA.Win.ViewModels.Common.CommonResource.LogException(ex);
                EVVETIA.Win.ViewModels.Common.CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
            }
            return dataTable;
        }
        #endregion
    }
}
