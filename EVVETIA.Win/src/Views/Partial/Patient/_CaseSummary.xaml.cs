/*
 * Code-behind for a patient screen bound to CaseSummaryViewModel. The constructor shows the add
 * button according to the user's "_CaseSummary" permission, sets up the lock-date picker with a
 * default date, and sizes the tile panel. Locking takes two clicks. LockButton_Click checks
 * connectivity and whether another user has the record open, then stores the record ID under
 * "LockRecordID" and opens the popup. SaveButton_Click then sends that ID and the picked date to
 * the view model's Lock.
 */
using System;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System.Collections.Generic;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _CaseSummary.xaml
    /// </summary>
    public partial class _CaseSummary : BaseUserControl
    {
        readonly UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _CaseSummary()
        {
            InitializeComponent();
            this.DataContext = new CaseSummaryViewModel(null);
            // Find returns null when no permission entry has this screen name, so an entry for
            // "_CaseSummary" must exist before this control is built.
            this.AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary").AddRecord);
            string Dateformate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // A new en-US CultureInfo is writable, so the user's date format can replace its short
            // date pattern without changing the thread's culture.
            this.txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = Dateformate == null ? "MM-dd-yyy" : Dateformate;
            txtLockDate.SelectedDate = DateTime.Now.Date;

            if (Application.Current.Properties["currentHeight"] != null)
            {
                // Leaves 370 units above the panel: if GetCurrentHeight returns 900, the panel is
                // 530 high; with no stored height, a 1040-high working area gives 670.
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                double height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 370;
                wpTile.Height = height;
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CaseSummaryViewModel).Add();
        }
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            Object ID = (sender as System.Windows.Controls.Primitives.ButtonBase).CommandParameter;
            List<RecordModified_UserDetailModel> recordUserList = new List<RecordModified_UserDetailModel>();
            recordUserList = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(ID.ToString()), currentUser.CurrentUser.ID);
            // A non-empty list means another user has this record open, so the first user's name
            // is shown and the lock popup stays closed.
            if (recordUserList != null && recordUserList.Count > 0)
            {
                frmAllertConfirmFor_OK frmAlert = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + recordUserList[0].UserName + ".", false);
                frmAlert.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Add throws when the key already exists, so any ID left from an earlier lock is
            // removed first; SaveButton_Click reads this application-wide key back.
            Application.Current.Properties.Remove("LockRecordID");
            Application.Current.Properties.Add("LockRecordID", ID);
            popup.IsOpen = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CaseSummaryViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            popup.IsOpen = false;
        }

        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels down to the picker before its inner parts see the key, so
            // Backspace and Delete cannot clear the date.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
