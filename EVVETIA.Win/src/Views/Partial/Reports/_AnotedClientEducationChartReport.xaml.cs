/*
 * Shows an annotated client education chart in a ReportViewer for one note. Display takes either
 * an Animal carrying the note id or, when given none, a history record id read from the
 * application properties. In both cases AnnotatedClientEducationChart fetches the notes from the
 * API, may download attachments, and returns a one-table DataSet built by ToDataTable with extra
 * FilePath and LogoPath columns. Display then fills those columns, copies the RDLC template under
 * a per-record name, binds the table and sets the header parameters. reportViewer_Load hides the
 * two Excel export formats from the viewer.
 */
#region using

using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base.Interface;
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

#endregion using

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _AnotedClientEducationChartReport.xaml
    /// </summary>
    public partial class _AnotedClientEducationChartReport : UserControl, IGenericView
    {
        public string TempPath { get; set; }
        /// <summary>
        /// Read once, when the control is created. Its BasePath roots every temp, report and
        /// attachment path built below, while some checks here read the UserSetting application
        /// property again instead.
        /// </summary>
        private EVVETIA.Objects.Models.Admin.UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Set by AnnotatedClientEducationChart only when a history record id is present. The
        /// history branch of Display copies it into each row's FilePath, so it must be filled
        /// before those rows are written.
        /// </summary>
        public string pHistoryFilePath = string.Empty;

        /// <summary>
        /// Starts the view model with a blank Animal and hands it a reference back to this control
        /// as its view.
        /// </summary>
        public _AnotedClientEducationChartReport()
        {
            InitializeComponent();
            Animal animal = new Animal();
            this.DataContext = new AnotedClientEducationReportViewModel(animal);
            (this.DataContext as AnotedClientEducationReportViewModel).View = this;
        }

        /// <summary>
        /// Reads the FileUploadedPath app setting; the key must be present, because ToString is
        /// called on the value.
        /// </summary>
        public static string FileUploadedPath
        {
            get
            {
                return System.Configuration.ConfigurationManager.AppSettings.Get("FileUploadedPath").ToString();
            }
        }


        public void ShowMessage(string message)
        {
        }

        /// <summary>
        /// The context decides the source. An Animal supplies the note id and its attached files;
        /// anything else falls back to the HistoryRecordID application property, and with neither
        /// nothing is shown. Both branches read header values from the first data row only, so the
        /// API must return at least one note.
        /// </summary>
        public void Display(object context)
        {            
            string lClientName = "";
            Animal lAnimal = context as Animal;
            // The Temp folder under BasePath is created if missing, whichever branch runs
            // afterwards.
            var tempFilePath = currentUser.BasePath + "\\Temp\\";
            if (!Directory.Exists(tempFilePath))
            {
                Directory.CreateDirectory(tempFilePath);
            }            
            if (lAnimal != null)
            {
                string lClientLastName = lAnimal.ClientName;

                lClientName = lAnimal.PatientName;

                DataSet mainDataset = new DataSet();
                // The returned table already has the FilePath and LogoPath columns that the loop
                // below fills.
                mainDataset = AnnotatedClientEducationChart(lAnimal.NoteId);

                DataTable dt = mainDataset.Tables["Annotated_Client_Education_Chart"];

                string lLogoPath = "";
                // Logo choice: BasePath plus the stored relative path when that file exists,
                // otherwise BasePath\PracticeID\<logo file name>. With no logo path configured,
                // LogoPath stays empty.
                if ((Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).PracticeLogoFilePath != null)
                {
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        lLogoPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        lLogoPath = Path.Combine(currentUser.BasePath, Convert.ToString(currentUser.CurrentUser.PracticeID), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }

                // lPatientLastNameWithoutSpecialCharacters holds the cleaned ClientLastName from
                // the row, and lClientLastNameWithSpecialCharacters holds the cleaned PatientName
                // from the animal; both go into the generated report file name.
                var lClientLastNameWithoutSpecialCharacters = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientLastName"].ToString();
                var lPatientLastNameWithoutSpecialCharacters = CommonResource.RemoveSpecialChars(lClientLastNameWithoutSpecialCharacters);
                var lClientLastNameWithSpecialCharacters = CommonResource.RemoveSpecialChars(lClientName);
                string lDateFormat = (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).DateFormat;
                // ToDataTable already formatted the Date cell with the user's DateFormat; it is
                // parsed back here, then formatted again for the header.
                DateTime dtDate = CommonResource.ParseRdrDateTime(mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["Date"].ToString());
                string dateString = dtDate.ToString(lDateFormat);
                // Slashes become dashes because this format is next used in a file name, where '/'
                // would act as a directory separator; MM/dd/yyyy becomes MM-dd-yyyy.
                lDateFormat = lDateFormat.Replace("/", "-");
                // Joins the patient name with the raw client last name, so PatientName Rex and
                // ClientLastName Doe give "Rex Doe".
                string ClientSirName = lClientName + (lClientLastNameWithoutSpecialCharacters == null ? "" : " " + lClientLastNameWithoutSpecialCharacters);
                string str;
                // An empty date string becomes a single space for the header parameter, as
                // PatientID and Title do below.
                if (string.IsNullOrEmpty(str = dateString))
                {
                    str = " ";
                }
                string PatientID = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientCode"].ToString();
                if (string.IsNullOrEmpty(PatientID))
                {
                    PatientID = " ";
                }
                string Title = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["Title"].ToString();
                if (string.IsNullOrEmpty(Title))
                {
                    Title = " ";
                }
                string Species = " ";
                // Ids of every attachment on the animal are gathered and passed to DownloadFiles
                // together with the note type, animal id and note id.
                List<Guid> fileIds = new List<Guid>();
                if (lAnimal.FileDetail != null)
                {
                    foreach (var file in lAnimal.FileDetail)
                    {
                        fileIds.Add(file.ID);
                    }
                }
                CommonResource.DownloadFiles(fileIds, NoteType.AnnotatedClientEducationChart.ToString(), lAnimal.ID.ToString(), lAnimal.NoteId.ToString(), false, false);

                // This mirrors the layout used by DownloadFiles above and takes only the first
                // attachment; with no attachment the path stays empty. Every row gets the
                // same image path.
                var filePath = lAnimal.FileDetail != null && lAnimal.FileDetail.Any() ? Path.Combine(currentUser.BasePath, Convert.ToString(currentUser.CurrentUser.PracticeID), lAnimal.ID.ToString(), NoteType.AnnotatedClientEducationChart.ToString() + "\\" + lAnimal.NoteId.ToString() + "\\" + Path.GetFileName(lAnimal.FileDetail[0].FilePath)) : string.Empty;
                foreach (DataRow drow in dt.Rows)
                {
                    drow["FilePath"] = filePath;
                    drow["LogoPath"] = lLogoPath;
                }
                lAnimal = context as Animal;
                var lFileName = "";
                var lOutFile = "";
                var lFileExist = "";

                var UserSettings = Application.Current.Properties["UserSetting"];

                // Name of the report copy, for example "Annotated Client Education for Rex Doe
                // MM-dd-yyyy.rdlc" with the date in the dashed format; dots are dropped from both
                // name parts.
                lFileName = "Annotated Client Education for " + lClientLastNameWithSpecialCharacters.Replace(".", "") + " " + lPatientLastNameWithoutSpecialCharacters.Replace(".", "") + " " + dtDate.ToString(lDateFormat) + ".rdlc";
                lOutFile = currentUser.BasePath + "\\System\\Reports\\AnnotatedClientEducationChartReport.rdlc";
                var lDestFile = currentUser.BasePath + "\\System\\Reports\\" + lFileName;

                var outputPath = currentUser.BasePath + "\\System\\Reports\\";
                // Deletes files in the Reports folder that match this pattern. Attributes are
                // reset to Normal first because File.Delete throws on read-only files.
                lFileExist = "*Chart for *.rdlc";
                string[] filePaths = Directory.GetFiles(outputPath, lFileExist);
                foreach (string filePaths1 in filePaths)
                {
                    File.SetAttributes(filePaths1, FileAttributes.Normal);
                    File.Delete(filePaths1);
                }

                // The template is copied over any existing file of the same name, and the viewer
                // is pointed at the copy rather than at the template.
                File.Copy(lOutFile, lDestFile, true);

                reportViewer.LocalReport.ReportPath = lDestFile;
                string dateFormat = lDateFormat;

                // The data source name must match the dataset name defined in the RDLC for
                // LocalReport to bind it.
                ReportDataSource rds = new ReportDataSource("Annotated_Client_Education_Chart", mainDataset.Tables["Annotated_Client_Education_Chart"]);
                // External images must be enabled for a local report to load images from file
                // paths such as those in FilePath and LogoPath.
                reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.DataSources.Add(rds);

                // Parameters are set only when the formatted date is non-empty; otherwise only the
                // data source is applied before rendering.
                if (dateString != "")
                {
                    ReportParameter[] parms = new ReportParameter[]
                    {
                        new ReportParameter("DateFormate",str),
                        new ReportParameter("chartName", "Annotated Client Education"),
                        new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName),
                        new ReportParameter("ClientSirName", ClientSirName),
                        new ReportParameter("PatientID", PatientID),
                        new ReportParameter("Title", Title),
                        new ReportParameter("Species", Species)
                    };
                    reportViewer.LocalReport.SetParameters(parms);
                    reportViewer.LocalReport.Refresh();
                }

                // Renders into the viewer once the path, data and parameters are in place.
                reportViewer.RefreshReport();
            }
            else
            {
                // HistoryRecordID must be null or a valid Guid string; Guid.Empty means there is
                // nothing to show.
                Guid HistoryRecordID = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());
                if (HistoryRecordID != Guid.Empty)
                {
                    DataSet mainDataset = new DataSet();
                    // This call also sets pHistoryFilePath from the fetched note's first
                    // attachment, which the row loop below depends on.
                    mainDataset = AnnotatedClientEducationChart(HistoryRecordID);

                    DataTable dt = mainDataset.Tables["Annotated_Client_Education_Chart"];

                    string lClientLastName = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientLastName"].ToString();

                    // In this branch the patient name comes from the data row, since there is no
                    // Animal.
                    lClientName = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientName"].ToString();

                    string lLogoPath = "";
                    if ((Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).PracticeLogoFilePath != null)
                    {
                        if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                        {
                            lLogoPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).PracticeLogoFilePath);
                        }
                        else
                        {
                            lLogoPath = Path.Combine(currentUser.BasePath, Convert.ToString(currentUser.CurrentUser.PracticeID), Path.GetFileName(currentUser.PracticeLogoFilePath));
                        }
                    }

                    var lClientLastNameWithoutSpecialCharacters = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["ClientLastName"].ToString();
                    var lPatientLastNameWithoutSpecialCharacters = CommonResource.RemoveSpecialChars(lClientLastNameWithoutSpecialCharacters);
                    var lClientLastNameWithSpecialCharacters = CommonResource.RemoveSpecialChars(lClientName);
                    string lDateFormat = (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).DateFormat;
                    DateTime dtDate = CommonResource.ParseRdrDateTime(mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["Date"].ToString());
                    string dateString = dtDate.ToString(lDateFormat);
                    lDateFormat = lDateFormat.Replace("/", "-");
                    string ClientSirName = lClientName + (lClientLastNameWithoutSpecialCharacters == null ? "" : " " + lClientLastNameWithoutSpecialCharacters);
                    string PatientID = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["PatientCode"].ToString();
                    if (string.IsNullOrEmpty(PatientID))
                    {
                        PatientID = " ";
                    }
                    string Title = mainDataset.Tables["Annotated_Client_Education_Chart"].Rows[0]["Title"].ToString();
                    if (string.IsNullOrEmpty(Title))
                    {
                        Title = " ";
                    }
                    string Species = " ";

                    foreach (DataRow drow in dt.Rows)
                    {
                        // Every row gets the same path, taken from pHistoryFilePath.
                        drow["FilePath"] = pHistoryFilePath;
                        drow["LogoPath"] = lLogoPath;
                    }

                    var lFileName = "";
                    var lOutFile = "";
                    var lFileExist = "";

                    var UserSettings = Application.Current.Properties["UserSetting"];

                    lFileName = "Annotated Client Education for " + lClientLastNameWithSpecialCharacters.Replace(".", "") + " " + lPatientLastNameWithoutSpecialCharacters.Replace(".", "") + " " + dtDate.ToString(lDateFormat) + ".rdlc";
                    lOutFile = currentUser.BasePath + "\\System\\Reports\\AnnotatedClientEducationChartReport.rdlc";
                    var lDestFile = currentUser.BasePath + "\\System\\Reports\\" + lFileName;

                    var outputPath = currentUser.BasePath + "\\System\\Reports\\";
                    lFileExist = "*Chart for *.rdlc";
                    string[] filePaths = Directory.GetFiles(outputPath, lFileExist);
                    foreach (string filePaths1 in filePaths)
                    {
                        File.SetAttributes(filePaths1, FileAttributes.Normal);
                        File.Delete(filePaths1);
                    }

                    File.Copy(lOutFile, lDestFile, true);

                    reportViewer.LocalReport.ReportPath = lDestFile;
                    string dateFormat = lDateFormat;

                    ReportDataSource rds = new ReportDataSource("Annotated_Client_Education_Chart", mainDataset.Tables["Annotated_Client_Education_Chart"]);
                    reportViewer.LocalReport.EnableExternalImages = true;
                    reportViewer.LocalReport.DataSources.Add(rds);

                    // Unlike the Animal branch, the formatted date is passed as it is, with no
                    // space substitution.
                    if (dateString != "")
                    {
                        ReportParameter[] parms = new ReportParameter[]
                        {
                            new ReportParameter("DateFormate",dateString),
                            new ReportParameter("chartName", "Annotated Client Education"),
                            new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName),
                            new ReportParameter("ClientSirName", ClientSirName),
                            new ReportParameter("PatientID", PatientID),
                            new ReportParameter("Title", Title),
                            new ReportParameter("Species", Species)
                        };
                        reportViewer.LocalReport.SetParameters(parms);
                        reportViewer.LocalReport.Refresh();
                    }

                    reportViewer.RefreshReport();
                }
            }
        }

        /// <summary>
        /// Fetches the notes for pNoteId from the annotated client education route, sending the id
        /// as noteId in a dynamic payload. It turns the list into a DataSet with one table named
        /// Annotated_Client_Education_Chart. When a history record id is set and the list is not
        /// empty, it also downloads the first note's attachments and stores that note's first
        /// attachment path in pHistoryFilePath.
        /// </summary>
        private DataSet AnnotatedClientEducationChart(Guid pNoteId)
        {
            List<NotesModel> lobj = new List<NotesModel>();
            DataSet mainDataSet = new DataSet();

            dynamic contentItem = new System.Dynamic.ExpandoObject();

            contentItem.noteId = pNoteId;

            lobj = APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_ANNOTATED_CLIENT_EDUCATION_CHART_BY_ID, SourceIdenfifier.DESKTOP, contentItem);

            Guid HistoryRecordID = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());
            // lobj.Count is read here, so the API call must return a list whenever a history id is
            // set.
            if (HistoryRecordID != Guid.Empty && lobj.Count != 0)
            {
                List<Guid> fileIds = new List<Guid>();
                if (lobj[0].FileDetails != null)
                {
                    foreach (var file in lobj[0].FileDetails)
                    {
                        fileIds.Add(file.ID);
                    }
                }
                CommonResource.DownloadFiles(fileIds, NoteType.AnnotatedClientEducationChart.ToString(), lobj[0].ID.ToString(), lobj[0].NoteId.ToString(), false, false);

                pHistoryFilePath = lobj[0].FileDetails != null && lobj[0].FileDetails.Any() ? Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), lobj[0].ID.ToString(), NoteType.AnnotatedClientEducationChart.ToString() + "\\" + lobj[0].NoteId.ToString() + "\\" + Path.GetFileName(lobj[0].FileDetails[0].FilePath)) : string.Empty;
            }
            DataTable dt = ToDataTable(lobj);
            dt.TableName = "Annotated_Client_Education_Chart";
            mainDataSet.Tables.Add(dt);
            DataTable Pdataset = mainDataSet.Tables["Annotated_Client_Education_Chart"];
            // FilePath and LogoPath start empty and are filled by Display before the table is
            // bound.
            Pdataset.Columns.Add("FilePath", typeof(string));
            Pdataset.Columns.Add("LogoPath", typeof(string));
            return mainDataSet;
        }

        /// <summary>
        /// Builds a table with one string column per public instance property of T, then one row
        /// per item. Date values are reformatted with the user's DateFormat, and a null Date leaves
        /// the cell empty. A null list gives a table with columns only. Any exception is swallowed
        /// and the table built so far is returned.
        /// </summary>
        private DataTable ToDataTable<T>(List<T> items)
        {
            DataTable datatable = new DataTable(typeof(T).Name);
            try
            {
                //Get all the properties
                PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo prop in Props)
                {
                    //Setting column names as Property names
                    datatable.Columns.Add(prop.Name);
                }
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        var values = new object[Props.Length];
                        // For a string item, every column gets the string itself instead of
                        // reading its properties.
                        if (item.GetType().FullName != "System.String")
                        {
                            for (int i = 0; i < Props.Length; i++)
                            {
                                if (Props[i].Name == "Date")
                                {
                                    var lvalue = Props[i].GetValue(item, null);
                                    if (lvalue != null)
                                    {
                                        // Parsing uses the current culture; the value is then
                                        // stored as text in the user's format.
                                        DateTime lConvertDate = DateTime.Parse(lvalue.ToString());
                                        values[i] = lConvertDate.ToString(currentUser.DateFormat);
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

                        // Rows.Add converts each value to the column's string type.
                        datatable.Rows.Add(values);
                    }
                }
            }
            catch
            { }
            return datatable;
        }

        /// <summary>
        /// Hides the Excel and Excel OpenXML formats from the viewer's export list by setting each
        /// rendering extension's private m_isVisible field to false through reflection. This relies
        /// on that field existing on the extension type. A format not found in the list is skipped.
        /// </summary>
        private void reportViewer_Load(object sender, EventArgs e)
        {
            var exportOption = "Excel";
            var excelExtension = reportViewer.LocalReport.ListRenderingExtensions().ToList().Find(x => x.Name.Equals(exportOption, StringComparison.CurrentCultureIgnoreCase));
            if (excelExtension != null)
            {
                excelExtension.GetType().GetField("m_isVisible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(excelExtension, false);
            }
            var exportOption1 = "EXCELOPENXML";

            var excelExtension1 = reportViewer.LocalReport.ListRenderingExtensions().ToList().Find(x => x.Name.Equals(exportOption1, StringComparison.CurrentCultureIgnoreCase));
            if (excelExtension1 != null)
            {
                excelExtension1.GetType().GetField("m_isVisible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(excelExtension1, false);
            }
        }
    }
}
