/*
 * Shows and edits the occlusal image of one dental chart. Display fills the header labels from
 * either the DentalChartModels it is given or, failing that, a chart fetched by the
 * "HistoryRecordID" application property. It then asks the view model to download the image and
 * shows a temp copy of the local file. btnEd_Click opens that file in Paint. When Paint exits,
 * UpdateImage moves back to the UI thread and RefreshImage shows a fresh copy of the edited file.
 * The "IsSaveChanged" application property is reset to false on each Display and set to true once
 * editing starts.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Chart;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using EVVETIA.Win.Views.Partial.Patient;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _EditOcclusalDentalChart.xaml
    /// </summary>
    public partial class _EditOcclusalDentalChart : UserControl, IGenericView
    {
        /// <summary>
        /// Local path of the chart's occlusal image, in backslash form. It is set by Display only
        /// when the file exists; Paint opens it and RefreshImage reloads from it.
        /// </summary>
        private string imageFilePath;
        public string pDateFormat = string.Empty;
            /// <summary>
            /// The user setting is read once when the control is built. Its PracticeID and BasePath
            /// form the image and temp paths.
            /// </summary>
            UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public string TempPath { get; set; }
        public _EditOcclusalDentalChart()
        {
            InitializeComponent();
            this.DataContext = new EditOcclusalDentalChartViewModel();
            (DataContext as EditOcclusalDentalChartViewModel).View = this;
            string dateformat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            pDateFormat = string.Empty;
            // A user with no date format gets "MM-dd-yyyy"; both Display branches format the chart
            // date with this value.
            pDateFormat = (dateformat != null ? dateformat : "MM-dd-yyyy");

            SizeChanged += OnWindowSizeChanged1;
        }

        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            // Keeps the chart grid 100 units narrower than the control; a control 900 wide gives a
            // grid 800 wide.
            gridContainer.Width = e.NewSize.Width - 100;
        }

        public void ShowMessage(string message)
        {
        }

        public void Display(object context)
        {
            string SpeciesType = string.Empty;
			// A null or non-DentalChartModels context falls through to the HistoryRecordID branch.
			DentalChartModels dentalChartModels = context as DentalChartModels;
            if (dentalChartModels != null)
            {

                txtID.Content = dentalChartModels.PatientCode;
                rcbPatient.Content = dentalChartModels.PatientName;
                rcbReferral.Content = dentalChartModels.VetName;
                txtDate.Content = dentalChartModels.Date.ToString(pDateFormat);
                txtChartID.Text = Convert.ToString(dentalChartModels.ChartID);
                txtPatientID.Text = Convert.ToString(dentalChartModels.PatientID);
                // Only SpeciesID 1 is canine; any other value, 0 included, is labelled feline, so
                // SpeciesID 2 gives "Feline Occlusal Dental Chart".
                if (dentalChartModels.SpeciesID == 1)
                {
                    SpeciesType = "Canine";
                }
                else
                {
                    SpeciesType = "Feline";
                }

                // The chart's occlusal image, as the service keeps it, is downloaded on every open.
                ((EditOcclusalDentalChartViewModel)DataContext).DownloadImage(dentalChartModels.ChartID);
                // The chart id comes back out of txtChartID as text, so this path uses the same id
                // that was just passed to DownloadImage.
                string imageFile = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), dentalChartModels.PatientID.ToString(), "Occlusal.Jpeg", ChartType.Occlusal.ToString(), txtChartID.Text);

                //TEMP Path 
                TempPath = currentUser.BasePath + "\\Temp\\";
                // CreateDirectory runs only when the temp folder is missing, so a repeated open
                // reuses the folder.
                if (!System.IO.Directory.Exists(TempPath))
                {
                    System.IO.Directory.CreateDirectory(TempPath);
                }

                // The picture is shown from a copy with a new GUID name, not from the original
                // file. Each display therefore reads a distinct file, and the image control stays
                // off the path that Paint later rewrites.
                var path = TempPath + Guid.NewGuid().ToString() + ".Jpeg";
                if (System.IO.File.Exists(imageFile))
                {
                    System.IO.File.Copy(imageFile, path);

                    Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
                    imageBackground.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
                    imageFilePath = imageFile.ToString().Replace("file://", @"\\");
                    imageFilePath = imageFilePath.Replace("/", @"\");
                }
                lblName.Content = SpeciesType + " Occlusal Dental Chart";
                lblDentition.Content = dentalChartModels.DentitionType;

                MedicalHistoryClient medicalHistoryClient = new MedicalHistoryClient();
                medicalHistoryClient.ClientId = dentalChartModels.ClientID.ToString();
                medicalHistoryClient.PatientId = dentalChartModels.PatientID.ToString();
                medicalHistoryClient.ClientName = dentalChartModels.ClientName;
                medicalHistoryClient.PatientName = dentalChartModels.PatientName;

                // Application.Properties.Add throws if the key is already present, and Remove is a
                // no-op when it is absent, so each key is replaced this way.
                System.Windows.Application.Current.Properties.Remove("QuickViewSearchDetail");
                System.Windows.Application.Current.Properties.Add("QuickViewSearchDetail", medicalHistoryClient);
            }
            else
            {
                // A missing property gives Guid.Empty and nothing is loaded. A value that is not a
                // GUID string makes the Guid constructor throw.
                Guid PatientHistoryId = System.Windows.Application.Current.Properties["HistoryRecordID"] != null ?
                    new Guid(System.Windows.Application.Current.Properties["HistoryRecordID"].ToString()) : Guid.Empty;
                if (PatientHistoryId != Guid.Empty)
                {
                    Step1.IsEnabled = Convert.ToBoolean(System.Windows.Application.Current.Properties["IsMedicalHistoryViewOnly"]);
                    btnSave.IsEnabled = Convert.ToBoolean(System.Windows.Application.Current.Properties["IsMedicalHistoryViewOnly"]);

                    DentalChart dentalChart = new DentalChart();

                    dynamic parameters = new ExpandoObject();
                    parameters.id = PatientHistoryId;
                    // A blocking call that fetches the chart by the history record id; the fields
                    // below repeat the first branch using this chart's names.
                    dentalChart = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.ApiCare, parameters);

                    txtID.Content = dentalChart.PatientCode;
                    rcbPatient.Content = dentalChart.PatientName;
                    rcbReferral.Content = dentalChart.VetName;
                    txtDate.Content = dentalChart.Date.ToString(pDateFormat);
                    txtChartID.Text = Convert.ToString(dentalChart.ID);
                    txtPatientID.Text = Convert.ToString(dentalChart.PatientID);
                    if (dentalChart.SpeciesID == 1)
                    {
                        SpeciesType = "Canine";
                    }
                    else
                    {
                        SpeciesType = "Feline";
                    }

                    ((EditOcclusalDentalChartViewModel)DataContext).DownloadImage(dentalChart.ID);
                    string imageFile = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), dentalChart.PatientID.ToString(), "Occlusal.Jpeg", ChartType.Occlusal.ToString(), txtChartID.Text);

                    //TEMP Path 
                    TempPath = currentUser.BasePath + "\\Temp\\";
                    if (!System.IO.Directory.Exists(TempPath))
                    {
                        System.IO.Directory.CreateDirectory(TempPath);
                    }

                    var path = TempPath + Guid.NewGuid().ToString() + ".Jpeg";
                    if (System.IO.File.Exists(imageFile))
                    {
                        System.IO.File.Copy(imageFile, path);

                        Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
                        imageBackground.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
                        imageFilePath = imageFile.ToString().Replace("file://", @"\\");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                    }
                    lblName.Content = SpeciesType + " Occlusal Dental Chart";
                    // This source gives DentitionName and ClientSurName where the other branch
                    // uses DentitionType and ClientName.
                    lblDentition.Content = dentalChart.DentitionName;

                    MedicalHistoryClient medicalHistoryClient = new MedicalHistoryClient();
                    medicalHistoryClient.ClientId = dentalChart.ClientID.ToString();
                    medicalHistoryClient.PatientId = dentalChart.PatientID.ToString();
                    medicalHistoryClient.ClientName = dentalChart.ClientSurName;
                    medicalHistoryClient.PatientName = dentalChart.PatientName;

                    System.Windows.Application.Current.Properties.Remove("QuickViewSearchDetail");
                    System.Windows.Application.Current.Properties.Add("QuickViewSearchDetail", medicalHistoryClient);
                }



            }
            if (dentalChartModels != null)
            {
                Step1.IsEnabled = dentalChartModels.IsViewOnly;
                btnEd.IsEnabled = dentalChartModels.IsViewOnly;
                btnSave.IsEnabled = dentalChartModels.IsViewOnly;
            }

            System.Windows.Application.Current.Properties.Remove("IsSaveChanged");
            // Marks the chart as unchanged on every display until btnEd_Click sets the flag to
            // true.
            System.Windows.Application.Current.Properties.Add("IsSaveChanged", false);
        }

        private void btnEd_Click(object sender, RoutedEventArgs e)
        {
            // Without a connection the handler returns before the save flag or cursor is touched.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            try
            {
                System.Windows.Application.Current.Properties.Remove("IsSaveChanged");
                System.Windows.Application.Current.Properties.Add("IsSaveChanged", true);

                Mouse.OverrideCursor = Cursors.Wait;
                var process = new System.Diagnostics.Process();
                var startInfo = new System.Diagnostics.ProcessStartInfo("mspaint.exe");
                // Quoting keeps a path with spaces as one argument to Paint.
                startInfo.Arguments = @"""" + imageFilePath + @"""";
                process.StartInfo = startInfo;
                process.StartInfo.UseShellExecute = false;
                // Exited is raised only when EnableRaisingEvents is true.
                process.EnableRaisingEvents = true;
                // Exited fires on a worker thread once Paint closes, so the reload goes through
                // UpdateImage rather than touching controls here.
                process.Exited += (s, ev) =>
                {
                    UpdateImage();
                };
                process.Start();
                btnEd.IsDefault = false;
                // The wait cursor is cleared as soon as Paint starts; the control does not block
                // while the user edits.
                CommonResource.RemoveCursor();
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                CommonResource.RemoveCursor();
            }

        }
        /// <summary>
        /// BeginInvoke queues RefreshImage on the control's dispatcher and returns at once, which
        /// lets the Exited handler update the image from a non-UI thread.
        /// </summary>
        private void UpdateImage()
        {
            //call from another thread  
            Dispatcher.BeginInvoke((Action)(() =>
            {
                RefreshImage(this, null);
            }));
        }

        private void RefreshImage(object sender, System.EventArgs e)
        {
            try
            {
                TempPath = currentUser.BasePath + "\\Temp\\";
                if (!System.IO.Directory.Exists(TempPath))
                {
                    System.IO.Directory.CreateDirectory(TempPath);
                }

                // A new GUID name gives each refresh its own copy of the edited file.
                var path = TempPath + Guid.NewGuid().ToString() + ".Jpeg";
                // If there is no file at imageFilePath, the current picture is left as it is;
                // exceptions are logged, not rethrown.
                if (System.IO.File.Exists(imageFilePath))
                {
                    System.IO.File.Copy(imageFilePath, path);
                    CommonResource.logResponsetime(path, "RefreshImage");
                    Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
                    imageBackground.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
                }
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                CommonResource.RemoveCursor();
            }

        }

    }
}
