/*
 * Code-behind for the master problem list screen, with MasterProblemListViewModel as its data
 * context. On construction it applies the "_MasterProblemList" add permission, gives the lock-date
 * picker the user's date format and today's date, and fits the tile panel to the available height.
 * A record is locked in two steps. The lock button vets the record and opens a popup, remembering
 * the record ID in Application.Current.Properties. The popup's save button passes that ID and the
 * chosen date to Lock.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _MasterProblemList.xaml
    /// </summary>
    public partial class _MasterProblemList : BaseUserControl
    {

        /// <summary>
        /// Taken once per control instance; supplies the permission list and the current user ID
        /// used in the in-use check.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _MasterProblemList()
        {
            InitializeComponent();
            this.DataContext = new MasterProblemListViewModel(null);
            // Throws if no permission entry has ScreenName "_MasterProblemList", because Find then
            // returns null.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MasterProblemList").AddRecord);
            string Dateformate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            this.txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            // Only this picker's own culture object is changed; a null user format falls back to
            // the fixed pattern.
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = Dateformate == null ? "MM-dd-yyy" : Dateformate;
            txtLockDate.SelectedDate = DateTime.Now.Date;
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                // With no stored height, the primary screen's working area minus 370 is used; e.g.
                // 1040 gives 670.
                double height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 370;
                wpTile.Height = height;
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MasterProblemListViewModel).Add();
        }
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // The record ID arrives as the button's CommandParameter and must render as a GUID
            // string for new Guid to accept it.
            Object ID = (sender as System.Windows.Controls.Primitives.ButtonBase).CommandParameter;
            List<RecordModified_UserDetailModel> recordUserList = new List<RecordModified_UserDetailModel>();
            recordUserList = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(ID.ToString()), currentUser.CurrentUser.ID);
            if (recordUserList != null && recordUserList.Count > 0)
            {
                frmAllertConfirmFor_OK frmAlert = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + recordUserList[0].UserName + ".", false);
                frmAlert.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Removing before Add avoids the duplicate-key exception Add raises when a previous
            // lock already stored an ID.
            Application.Current.Properties.Remove("LockRecordID");
            Application.Current.Properties.Add("LockRecordID", ID);
            popup.IsOpen = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }
        /// <summary>
        /// Reads the ID stored by LockButton_Click; Cancel leaves that entry in place, and the next
        /// lock click replaces it.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MasterProblemListViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            popup.IsOpen = false;
        }

        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled during the tunneling preview, so these two keys never reach the picker's
            // input and the selected date cannot be erased.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
