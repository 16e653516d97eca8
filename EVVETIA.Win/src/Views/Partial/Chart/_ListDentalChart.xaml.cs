/*
 * Code-behind for the dental chart list. It binds a new ListDentalChartViewModel, hands it this
 * control as its View, gates the add button on the "_ListDentalChart" AddRecord permission,
 * prepares the lock-date picker and sizes the tile panel. The add button calls
 * AddDentalChartViewModel.OpenChart with empty GUIDs. A tile click passes that tile's ID and
 * PatientID instead. Locking follows the same popup flow, but save locks through a
 * DentalChart.List controller built from the view model's ScreenName rather than through the view
 * model.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _ListDentalChart.xaml
    /// </summary>
    public partial class _ListDentalChart : BaseUserControl, IGenericView
    {
        UserSetting currentUser = EVVETIA.Win.Helpers.AppHelper.GetCurrentUserSetting();
        public _ListDentalChart()
        {
            InitializeComponent();
            this.DataContext = new ListDentalChartViewModel(null);

            (this.DataContext as ListDentalChartViewModel).View = this;

            // Throws if no permission entry has this screen name, because Find then returns null.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart").AddRecord);
            var format = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            this.txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            // The culture is a fresh instance, so the pattern change stays with this picker; null
            // DateFormat means "MM-dd-yyyy".
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyyy" : format;
            this.txtLockDate.SelectedDate = DateTime.Now.Date;

            //For Home page grid alignment(132*2 panel)
            if (Application.Current.Properties["currentHeight"] != null)
            {
                // A stored height of 900 leaves 900 − 370 = 530 for the tiles.
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                var ss2 = System.Windows.Forms.Screen.PrimaryScreen;
                // Without a stored height, the working area always loses 370 here, with no
                // "IsOpenDentalChart" case; 1040 gives 670.
                var ss = ss2.WorkingArea.Height - 370;
                this.wpTile.Height = ss;
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            AddDentalChartViewModel.OpenChart(Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// A click on a tile opens that chart.
        /// </summary>
        private void Tile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The tile comes from the clicked element's DataContext; a click on anything without a
            // DentalChartTiles context is ignored.
            var tile = (sender as FrameworkElement)?.DataContext as EVVETIA.Objects.Models.Chart.DentalChartTiles;
            if (tile != null)
            {
                AddDentalChartViewModel.OpenChart(tile.ID, tile.PatientID);
            }
        }

        private void btnDataAnalysis_Click(object sender, RoutedEventArgs e)
        {
            DataAnalysisViewModel.Open();
        }
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (AppNetworkListUser.IsInternetAvailable() == false)
            {
                CommonResource.NoInternetConnection();
                return;
            }
            object id = (sender as RadButton).CommandParameter;
            List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> records = new List<Objects.Models.Master.RecordModified_UserDetailModel>();
            // The record id must be in GUID form, or new Guid throws before the in-use query runs.
            records = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(id.ToString()), currentUser.CurrentUser.ID);

            // A non-empty result blocks locking and names the first user listed.
            if (records != null && records.Count > 0)
            {
                frmAllertConfirmFor_OK confirmationForOK = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + records[0].UserName + ".", false);
                confirmationForOK.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Remove-then-Add avoids a duplicate-key exception from a leftover id.
            System.Windows.Application.Current.Properties.Remove("LockRecordID");
            System.Windows.Application.Current.Properties.Add("LockRecordID", id);
            popup.IsOpen = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before locking, and the refresh runs only when the controller's
            // Lock returns Success.
            popup.IsOpen = false;
            if (new EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List(ListDentalChartViewModel.ScreenName).Lock(txtLockDate.SelectedDate) == EVVETIA.Objects.Constants.ResponseProxyStatus.Success)
            {
                (DataContext as ListDentalChartViewModel).RefreshCommand.Execute(SearchAutoCompleteBox);
            }
        }
        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            // All keys reaching KeyDown are handled, keeping typed input out of the picker.
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Back and Delete are caught in the preview pass, before the inner text box handles
            // them.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empty body, so calls to Display on this view have no effect.
        /// </summary>
        public void Display(object context)
        {

        }

        /// <summary>
        /// Empty body, so messages sent through ShowMessage are not shown.
        /// </summary>
        public void ShowMessage(string message)
        {

        }
    }
}
