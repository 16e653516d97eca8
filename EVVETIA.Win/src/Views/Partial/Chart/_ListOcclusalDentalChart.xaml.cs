/*
 * Lists occlusal dental charts and lets the user lock a chart as of a chosen date. The constructor
 * sets the view model, configures the lock-date picker with the user's date format, and sizes the
 * tile panel to the available height. Locking is a two-step flow: LockButton_Click checks the
 * connection and whether another user holds the record, stores the record id as "LockRecordID",
 * and opens the popup. SaveButton_Click then locks with the picked date and refreshes the list on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Constants;
using Telerik.Windows.Controls;
using System.Linq.Expressions;
using System.Globalization;
using EVVETIA.Win.ViewModels;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Input.StylusPlugIns;
using EVVETIA.Objects.Models.Master;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _ListOcclusalDentalChart.xaml
    /// </summary>
    public partial class _ListOcclusalDentalChart : BaseUserControl
    {

        /// <summary>
        /// Its user ID is passed when asking which other users have the record open.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _ListOcclusalDentalChart()
        {
            InitializeComponent();
            this.DataContext = new OcclusalDentalChartViewModel(null);

            string dateformat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            // A culture built with new CultureInfo is writable, so its short date pattern can take
            // the user's format, or "MM-dd-yyyy" when none is set.
            txtLockDate.Culture.DateTimeFormat.ShortDatePattern = (dateformat != null ? dateformat : "MM-dd-yyyy");
            txtLockDate.SelectedDate = DateTime.Now.Date;

            if (System.Windows.Application.Current.Properties["currentHeight"] != null)
            {

                // The panel gets the stored height less 370; if GetCurrentHeight returns 1080, the
                // panel is 710 high.
                wpTile.Height = (GetCurrentHeight(System.Windows.Application.Current.Properties["currentHeight"])) - 370;
            }
            else
            {
                // Without a stored height, the primary screen's working area is used instead, so
                // 1040 gives 670.
                double height = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height) - 370;
                wpTile.Height = height;
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // An occlusal chart is drawn with its dental chart: a new one is made there.
            AddDentalChartViewModel.OpenChart(Guid.Empty, Guid.Empty);
        }

        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // The button's CommandParameter carries the record id; it must be a GUID string or new
            // Guid throws.
            var dentalChartClientId = ((RadButton)sender).CommandParameter;

            List<RecordModified_UserDetailModel> modifedDetail = new List<RecordModified_UserDetailModel>();
            modifedDetail = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(dentalChartClientId.ToString()), currentUser.CurrentUser.ID);
            if (modifedDetail != null)
            {
                // Any entry means the record is in use; the first entry's user name is shown and
                // no lock is attempted.
                if (modifedDetail.Count > 0)
                {
                    frmAllertConfirmFor_OK msg = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + modifedDetail[0].UserName + ".", false);
                    msg.ShowDialog();
                    CommonResource.RemoveCursor();
                    return;
                }
            }


            // Remove then Add replaces any earlier id.
            System.Windows.Application.Current.Properties.Remove("LockRecordID");
            System.Windows.Application.Current.Properties.Add("LockRecordID", dentalChartClientId);

            // Nothing is locked here; the lock happens only if the popup's Save is pressed.
            popup.IsOpen = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes whatever the outcome; the list is refreshed only when Lock reports
            // Success.
            popup.IsOpen = false;
            var viewModel = (OcclusalDentalChartViewModel)DataContext;
            if (viewModel.Lock(txtLockDate.SelectedDate) == ResponseProxyStatus.Success)
            {
                viewModel.RefreshCommand.Execute(SearchAutoCompleteBox);
            }
        }

        // Prevents Backspace and Delete keys on the date picker fields
        private void txtLockDate_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // PreviewKeyDown tunnels before the picker handles the key, so Backspace and Delete
            // are stopped before they can clear the date.
            if ((e.Key == System.Windows.Input.Key.Back) || (e.Key == System.Windows.Input.Key.Delete))
            {
                e.Handled = true;
            }
        }
    }
    
}
