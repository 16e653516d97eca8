/*
 * Backs the dental summary chart list screen. It builds a request from the current user's IDs,
 * role bits and screen permission, fetches chart tiles from the service, and maps them into
 * DentalCharts rows. While doing so it also sets the empty-list message and the recent-records
 * banner. The constructor that takes a context loads the list at once, the refresh command reloads
 * it, and the search command replaces it with server search results. Each command action shows the
 * child form loader, then does its work inside DoGenericWork, where it checks connectivity first
 * and hides the loader at the end.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using EVVETIA.Win.Views.Partial.Reports;
using RTFEditor;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// ShowChildFormLoader, DoGenericWork, OnError, ShowandHide, TotalCount and the recent-records
    /// properties are not declared here and come from the base view model.
    /// </summary>
    public class DentalSummaryChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Each command backing field stays null until its property getter is first read, which
        /// creates the command once and reuses it afterwards.
        /// </summary>
        private DelegateCommand<DentalChartModels> _showCommand;
        private DelegateCommand<DentalChartModels> _viewPdfCommand;
        private DelegateCommand _viewChartsCommand;
        private DelegateCommand<object> _SearchCommand;
        private DelegateCommand<object> _RefreshCommand;
        /// <summary>
        /// Holds whatever was last assigned through SelectedRow; ViewChartsDetails reads it as the
        /// row to open.
        /// </summary>
        private object _selectedItem;
        Guid _ClientID;
        /// <summary>
        /// Set only by the context constructor for users with role bit 32; listDentalCharts and
        /// SearchDentalCharts never read it and take the client ID from currentUser instead.
        /// </summary>
        public Guid ClientID
        {
            get
            {
                return _ClientID;
            }
            set
            {
                _ClientID = value;
            }
        }
        /// <summary>
        /// A plain auto-property with no notification, so every assignment in this class is
        /// followed by an explicit OnPropertyChanged("DentalCharts") to refresh the view.
        /// </summary>
        public List<DentalChartModels> DentalCharts { get; set; }
        /// <summary>
        /// Field initializer, so the settings reference is taken when the object is built, before
        /// either constructor body runs.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public DentalSummaryChartViewModel(object context)
        {
            // Writes the backing field directly, so no MyValue change notification is raised for
            // this initial value.
            myValue = 3;
            // Bit test: any role value with bit 32 set matches, for example 48 (32 + 16), whereas
            // the request builders compare RoleBitValue for exact equality with 32.
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {
                ClientID = currentUser.CurrentUser.ClientID;
            }
            // Loads directly on the calling thread, without the loader or the connectivity check
            // that the commands use.
            DentalCharts = listDentalCharts();
            OnPropertyChanged("DentalCharts");
            SetTileViewFocussed(100);//by default tile view
        }
        /// <summary>
        /// Loads nothing, so DentalCharts stays null until something assigns it.
        /// </summary>
        public DentalSummaryChartViewModel() { }
        private double myValue;
        /// <summary>
        /// Raises the change notification only when the new value differs from the stored one.
        /// </summary>
        public double MyValue
        {
            get { return myValue; }
            set
            {
                if (myValue != value)
                {
                    myValue = value;
                    OnPropertyChanged("MyValue");
                }
            }
        }
        /// <summary>
        /// The command can always execute; its parameter is the chart row the grid item is bound
        /// to.
        /// </summary>
        public DelegateCommand<DentalChartModels> GridItemShowReportCommand
        {
            get
            {
                return _showCommand ??
                    (_showCommand = new DelegateCommand<DentalChartModels>(ShowReport, (arg) => true));
            }
        }

        public DelegateCommand<DentalChartModels> GridItemViewPdfCommand
        {
            get
            {
                return _viewPdfCommand ??
                    (_viewPdfCommand = new DelegateCommand<DentalChartModels>(OpenSignPdfReport, (arg) => true));
            }
        }
        /// <summary>
        /// Builds a description for the row and asks CommonResource to download its signed PDF
        /// report, holding a wait cursor during the download.
        /// </summary>
        private void OpenSignPdfReport(DentalChartModels context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { }, () =>
            {
                //This sevice checks the availblity of connection
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    string Description = string.Empty;

                    // Parts are joined with single spaces; a null part concatenates as empty text
                    // and leaves a doubled space.
                    Description = "Dental Summary Chart for " + context.PatientName + " " + context.ClientLastName + " " + context.FormattedDate;

                    // ChartType.dentalChart.ToString() passes the enum member name as the chart
                    // type text.
                    CommonResource.DownloadSignPdfReport(context.ChartID, context.PatientID, ChartType.dentalChart.ToString(), Description);
                    CommonResource.RemoveCursor();
                }
                // Runs after either branch, so the loader is hidden whether or not a connection
                // was found.
                HideChildFormLoader();

            }, OnError);
        }
        /// <summary>
        /// Created on first read with no can-execute predicate, so it is always enabled.
        /// </summary>
        public ICommand ViewChartsCommand
        {
            get
            {
                if (_viewChartsCommand == null)
                {
                    _viewChartsCommand = new DelegateCommand(ViewChartsDetails);
                }
                return _viewChartsCommand;
            }
        }

        /// <summary>
        /// Opens the selected patient's chart (a new chart when none is selected) once a connection
        /// is confirmed.
        /// </summary>
        private void ViewChartsDetails()
        {
            ShowChildFormLoader();
            DoGenericWork(() => { }, () =>
            {

                //This sevice checks the availblity of connection
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    // The row is null when nothing is selected or the selection is not a
                    // DentalChartModels; both IDs then fall back to Guid.Empty.
                    var row = _selectedItem as DentalChartModels;
                    AddDentalChartViewModel.OpenChart(row?.ChartID ?? Guid.Empty, row?.PatientID ?? Guid.Empty);
                }
                HideChildFormLoader();
            }, OnError);
        }
        public object SelectedRow
        {
            get { return _selectedItem; }
            // Selecting a chart row opens that chart.
            set
            {
                // The change notification is raised before the chart opens; null or any non-chart
                // value is only stored and opens nothing.
                _selectedItem = value;
                OnPropertyChanged("SelectedRow");
                if (_selectedItem is DentalChartModels row)
                {
                    // Runs straight from the setter, without the loader or connectivity check that
                    // ViewChartsDetails performs.
                    AddDentalChartViewModel.OpenChart(row.ChartID, row.PatientID);
                }
            }
        }

        /// <summary>
        /// Exposed as object; the command parameter is expected to be the search text box.
        /// </summary>
        public object RefreshCommand
        {
            get
            {
                return _RefreshCommand ??
                    (_RefreshCommand = new DelegateCommand<object>(RefreshCharts, (arg) => true));
            }
        }
        private void RefreshCharts(object searchText)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { }, () =>
            {
                //This sevice checks the availblity of connection
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    // Returning here skips the trailing HideChildFormLoader, since the loader was
                    // already hidden above.
                    return;
                }
                Mouse.OverrideCursor = Cursors.Wait;

                (searchText as RadWatermarkTextBox).Text = "";
                // Reloading through listDentalCharts also restores the "Displaying N recent
                // records." banner that a search clears.
                DentalCharts = listDentalCharts();
                OnPropertyChanged("DentalCharts");
                SetTileViewFocussed(100);//by default tile view
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            }, OnError);
        }

        public object SearchCommand
        {
            get
            {
                return _SearchCommand ??
                    (_SearchCommand = new DelegateCommand<object>(SearchDentalCharts, (arg) => true));
            }
        }
        private void SearchDentalCharts(object searchText)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { }, () =>
            {

                //This sevice checks the availblity of connection
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // When the parameter is not the search box, the list is left unchanged and
                    // only the cursor is reset.
                    RadWatermarkTextBox sT = searchText as RadWatermarkTextBox;
                    if (sT != null)
                    {
                        // The string argument binds to the more specific
                        // SearchDentalCharts(string) overload, not to this object overload.
                        DentalCharts = SearchDentalCharts(sT.Text);
                        // The grid is shown only when the search returned at least one row.
                        if (DentalCharts.Count != 0)
                        {
                            ShowandHide = true;
                        }
                        else
                        {
                            ShowandHide = false;
                        }
                        OnPropertyChanged("DentalCharts");
                        SetTileViewFocussed(100);//by default tile view
                    }
                    CommonResource.RemoveCursor();
                }
                HideChildFormLoader();
            }, OnError);
        }

        /// <summary>
        /// Builds the role-scoped request, fetches all dental chart tiles, and maps them to rows.
        /// Along the way it sets TotalCount, ShowandHide and the recent-records banner.
        /// </summary>
        private List<DentalChartModels> listDentalCharts()
        {
            int adminNoofCount = 0;
            // Starting value for the banner count, used only when neither the tiles nor the
            // practice settings supply one.
            adminNoofCount = currentUser.NumberOFCount;
            List<DentalChartTiles> chartsTiles = new List<DentalChartTiles>();
            var lisDentalCharts = new List<DentalChartModels>();

            dynamic context = new ExpandoObject();

            // clientId ends up empty when the user has no client ID, or when IsAllRole accepts the
            // screen permission and RoleBitValue is exactly 32; otherwise it is the user's own
            // client ID. For example, client X with role 32 but not all-role sends X.
            if (currentUser.CurrentUser.ClientID != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 32)
                {

                    context.clientId = Guid.Empty;
                }
                else
                {
                    context.clientId = currentUser.CurrentUser.ClientID;
                }
            }
            else
            {
                context.clientId = currentUser.CurrentUser.ClientID;
            }

            // refVetId carries the user's RefVatId only when it is set, IsAllRole accepts the
            // permission, and RoleBitValue is exactly 16; every other case sends Guid.Empty.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 16)
                {
                    context.refVetId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    context.refVetId = Guid.Empty;
                }
            }
            else
            {
                context.refVetId = Guid.Empty;
            }



            // Same rule as above, but it fills pracVetId from the same RefVatId and requires
            // RoleBitValue to be exactly 4, so at most one of refVetId and pracVetId is non-empty.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 4)
                {
                    context.pracVetId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    context.pracVetId = Guid.Empty;
                }
            }
            else
            {
                context.pracVetId = Guid.Empty;
            }

            // Sent to the service as a flag; unlike the search, this list does not filter
            // auto-saved tiles locally.
            context.IsAutoSave = false;

            // Application.Current.Properties must hold "LocalTimeZone", since its ToString result
            // is passed to the service.
            chartsTiles = APIHelper<List<DentalChartTiles>>.GetJsonAsync(ServiceRouteData.App.Chart.GET_ALL_DENTAL_CHART, SourceIdenfifier.View, context, Application.Current.Properties["LocalTimeZone"].ToString());
            // Sorted newest-modified first, so index 0 is the most recently changed chart.
            chartsTiles = chartsTiles.OrderByDescending(p => p.ModifiedDate).ToList();
            if (chartsTiles != null && chartsTiles.Count > 0)
            {
                // The banner count comes from the newest tile's PracticeNoOfRecords, not from the
                // number of rows returned.
                adminNoofCount = chartsTiles[0].PracticeNoOfRecords;
                TotalCount = "";
                ShowandHide = true;

                ScreenRolePermissionModel patientProfile = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart);
                // Permission is evaluated once and the same IsReport value is applied to every
                // row.
                var isView = CommonMethod.IsShow(patientProfile.ViewRecord);

                // The tile ID becomes ChartID and NoteID becomes NotesID; IsExclamation is
                // collapsed only when both the patient and client alert flags are false.
                lisDentalCharts = chartsTiles.Select(item => new DentalChartModels
                {
                    Date = Convert.ToDateTime(item.Date),
                    ModifiedDate = Convert.ToDateTime(item.ModifiedDate),
                    PatientID = item.PatientID,
                    PatientCode = item.PatientCode,
                    ChartID = item.ID,
                    NotesID = item.NoteID,
                    PatientName = item.PatientName,
                    Alert = item.Alert,
                    ClientAlert = item.ClientAlert,
                    IsDisplayAlert = item.IsDisplayAlert,
                    IsClientDisplayAlert = item.IsClientDisplayAlert,
                    IsExclamation = item.IsDisplayAlert == false && item.IsClientDisplayAlert == false ? Visibility.Collapsed : Visibility.Visible,
                    ClientName = item.ClientName,
                    ClientID = item.ClientID,
                    VetName = item.VetName,
                    VetID = item.VetID,
                    IsReport = isView,
                }).ToList();
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;

                PracticeSettingModel _practicesetting = new PracticeSettingModel();
                // The "PracticeID" property must hold a GUID string; the Guid constructor throws
                // FormatException otherwise.
                _practicesetting = CommonResource.GetPracticeSettingsById(new Guid(Application.Current.Properties["PracticeID"].ToString()));
                if (_practicesetting != null)
                {
                    // When no settings come back, the count stays at the current user's
                    // NumberOFCount.
                    adminNoofCount = _practicesetting.NumberOFCount;
                }
            }
            // With a count of 25 this reads "Displaying 25 recent records."
            TotalDisplayingRecentRecords = "Displaying " + adminNoofCount.ToString() + " recent records.";
            DisplayingRecentRecordsShowandHide = true;

            return lisDentalCharts;

        }

        /// <summary>
        /// Same role-scoped request as listDentalCharts plus the search text, sent to the search
        /// route. The results replace the list and the recent-records banner is turned off.
        /// </summary>
        public List<DentalChartModels> SearchDentalCharts(string searchText)
        {

            List<DentalChartTiles> chartsTiles = new List<DentalChartTiles>();
            var lisDentalCharts = new List<DentalChartModels>();

            dynamic context = new ExpandoObject();

            if (currentUser.CurrentUser.ClientID != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 32)
                {
                    context.clientId = Guid.Empty;
                }
                else
                {
                    context.clientId = currentUser.CurrentUser.ClientID;
                }
            }
            else
            {
                context.clientId = currentUser.CurrentUser.ClientID;
            }
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 16)
                {
                    context.refVetId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    context.refVetId = Guid.Empty;
                }
            }
            else
            {
                context.refVetId = Guid.Empty;
            }
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart)) && currentUser.CurrentUser.RoleBitValue == 4)
                {
                    context.pracVetId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    context.pracVetId = Guid.Empty;
                }
            }
            else
            {
                context.pracVetId = Guid.Empty;
            }


            context.searchText = searchText;

            chartsTiles = APIHelper<List<DentalChartTiles>>.GetJsonAsync(ServiceRouteData.App.Chart.SEARCH_DENTAL_CHART, SourceIdenfifier.View, context, Application.Current.Properties["LocalTimeZone"].ToString());
            // Auto-saved tiles are dropped here on the client, then the rest are ordered
            // newest-modified first.
            chartsTiles = chartsTiles.Where(i=>!i.IsAutoSave).OrderByDescending(p => p.ModifiedDate).ToList();
            if (chartsTiles.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;

                ScreenRolePermissionModel patientProfile = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == PermissionNames._ListDentalSummaryChart);
                var isView = CommonMethod.IsShow(patientProfile.ViewRecord);

                lisDentalCharts = chartsTiles.Select(item => new DentalChartModels
                {
                    Date = Convert.ToDateTime(item.Date),
                    ModifiedDate = Convert.ToDateTime(item.ModifiedDate),
                    PatientID = item.PatientID,
                    PatientCode = item.PatientCode,
                    ChartID = item.ID,
                    NotesID = item.NoteID,
                    PatientName = item.PatientName,
                    Alert = item.Alert,
                    ClientAlert = item.ClientAlert,
                    IsDisplayAlert = item.IsDisplayAlert,
                    IsClientDisplayAlert = item.IsClientDisplayAlert,
                    IsExclamation = item.IsDisplayAlert == false && item.IsClientDisplayAlert == false ? Visibility.Collapsed : Visibility.Visible,
                    ClientName = item.ClientName,
                    ClientID = item.ClientID,
                    VetName = item.VetName,
                    VetID = item.VetID,
                    IsReport = isView,
                }).ToList();
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;
            }
            // Search results are not a recent-records window, so the banner text is cleared and
            // hidden.
            TotalDisplayingRecentRecords = "";
            DisplayingRecentRecordsShowandHide = false;
            return lisDentalCharts;
        }
        /// <summary>
        /// Opens a window titled "Dental Summary Chart" for the row. Before showing it, fetches the
        /// row's note file list and downloads the occlusal image when one is present.
        /// </summary>
        private void ShowReport(DentalChartModels context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { }, () =>
            {

            //This sevice checks the availblity of connection
            if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    AppHelper.SetFormData(context);
                    DentalChartReportViewModel dentalChartReportViewModel = new DentalChartReportViewModel(context);
                    Window w = new Window
                    {
                        Title = "Dental Summary Chart",
                        Content = new _DentalChartReport(),

                    };
                    // Application properties form a dictionary whose Add throws on an existing
                    // key, so any previous "PageName" is removed first.
                    Application.Current.Properties.Remove("PageName");
                    Application.Current.Properties.Add("PageName", "DentalSummaryChart");

                    NotesModel note = new NotesModel();
                    // The note's file list is copied onto the row itself, so the row carries
                    // FileDetails after this call.
                    note = CommonResource.GetNoteById(context.NotesID);
                    context.FileDetails = note.FileDetails;
                    if (context.FileDetails != null)
                    {
                        List<Guid> FileIds = new List<Guid>();
                        foreach (FileModel f in context.FileDetails)
                        {
                            // Exact, case-sensitive name match; the break keeps only the first
                            // match, so at most one ID is collected.
                            if (f.FileName == "Occlusal.Jpeg")
                            {
                                FileIds.Add(f.ID);
                                break;
                            }
                        }

                        if (FileIds.Count > 0)
                        {
                            // Downloads the file under the treatment note type, passing the
                            // patient and chart IDs as text.
                            CommonResource.DownloadFiles(FileIds, NoteType.TreatmentNote.ToString(), context.PatientID.ToString(), context.ChartID.ToString(), false, false);
                        }
                    }
                    CommonResource.RemoveCursor();
                    // The window appears only after the download call has returned and the cursor
                    // has been reset.
                    w.Show();
                }
                HideChildFormLoader();
            }, OnError);
        }

    }
}
