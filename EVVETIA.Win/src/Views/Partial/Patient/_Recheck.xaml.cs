/*
 * Backs the recheck view by wiring its buttons and date picker to a RecheckViewModel. Locking
 * takes two steps: LockButton_Click checks connectivity and whether another user holds the record,
 * stores the record ID in Application.Current.Properties and opens a popup. SaveButton_Click then
 * reads that ID back and passes it, with the chosen date, to the view model's Lock. The stored ID
 * is the only state shared between the two steps.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _Recheck.xaml
    /// </summary>
    public partial class _Recheck : BaseUserControl
    {
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _Recheck()
        {
            InitializeComponent();
            this.DataContext = new RecheckViewModel(null);
            // The Add button's visibility comes from the AddRecord flag of the user's permission
            // entry whose ScreenName is "_Recheck".
            this.AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Recheck").AddRecord);
            var DateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            this.txtLockDate.Culture = new CultureInfo("en-US");
            // When the user setting has no DateFormat, the picker falls back to the fixed pattern
            // shown; the picker starts on today's date.
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = DateFormat == null ? "MM-dd-yyy" : DateFormat;
            this.txtLockDate.SelectedDate = DateTime.Now.Date;
            // The tile area takes the stored window height, or the primary screen's working-area
            // height, minus 370; for example, a working area of 1040 gives 670.
            if (Application.Current.Properties["currentHeight"] != null)
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            else
                this.wpTile.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 370;
        }

        #region Add Re-check
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as RecheckViewModel).Add();
        }
        #endregion Add Re-check

        #region Lock Re-check
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if(!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            var button = (Button)sender;
            var LockRecordID = button.CommandParameter;
            List<RecordModified_UserDetailModel> lstBL = new List<RecordModified_UserDetailModel>();
            // A non-empty result means other users have the record open, so the first one's name
            // is shown and the lock popup is not opened.
            lstBL = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(LockRecordID.ToString()), this.currentUser.CurrentUser.ID);
            if (lstBL != null && lstBL.Count > 0)
            {
                frmAllertConfirmFor_OK frmAlert = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + lstBL[0].UserName + ".", false);
                frmAlert.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Application properties reject Add on an existing key, so any earlier ID is removed
            // first; Remove on an absent key does nothing.
            Application.Current.Properties.Remove("LockRecordID");
            Application.Current.Properties.Add("LockRecordID", LockRecordID);
            this.popup.IsOpen = true;
        }
        #endregion Lock Re-check

        #region Cancel Re-Check
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.popup.IsOpen = false;
        }
        #endregion Cancel Re-Check

        #region Save Re-Check
        /// <summary>
        /// Depends on LockButton_Click having stored LockRecordID beforehand.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as RecheckViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            this.popup.IsOpen = false;
        }
        #endregion Save Re-Check

        #region Lock Date Picker
        /// <summary>
        /// Swallowing key presses stops typed text, so the date can be set only through the
        /// calendar.
        /// </summary>
        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Back and Delete are stopped in the tunnelling phase, before the picker's own
            // handling can clear the date.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
        #endregion Lock Date Picker
    }
}
