/*
 * Code-behind for the progress notes screen, using a ProgressNotesViewModel created with a null
 * argument as its data context. Setup hides or shows the add button from the user's
 * "_ProgressNotes" permission, seeds the lock-date picker, and sets the tile panel height. Locking
 * is split across handlers that share state through Application.Current.Properties.
 * LockButton_Click requires an internet connection and no other user on the record before it
 * stores "LockRecordID" and opens the popup. SaveButton_Click hands that ID and the picked date to
 * the view model.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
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
using EVVETIA.Win.ViewModels.Base;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Data;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _ProgressNotes.xaml
    /// </summary>
    public partial class _ProgressNotes : BaseUserControl
    {
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _ProgressNotes()
        {
            InitializeComponent();
            this.DataContext = new ProgressNotesViewModel(null);
            // A permission entry named "_ProgressNotes" must exist; otherwise Find returns null
            // and reading AddRecord throws.
            this.AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ProgressNotes").AddRecord);
            
            string Dateformate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // The fresh en-US culture is writable, so setting its ShortDatePattern to the user's
            // format affects only this picker.
            this.txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = Dateformate == null ? "MM-dd-yyy" : Dateformate;
            txtLockDate.SelectedDate = DateTime.Now.Date;

            // A stored "currentHeight" wins over the screen size; either way 370 is subtracted, so
            // 800 from GetCurrentHeight yields 430.
            if (Application.Current.Properties["currentHeight"] != null)
            {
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
            (DataContext as ProgressNotesViewModel).Add();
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
            // Looks up other users who have this record open, passing the current user's ID
            // alongside the record GUID.
            recordUserList = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(ID.ToString()), currentUser.CurrentUser.ID);
            if (recordUserList != null && recordUserList.Count > 0)
            {
                frmAllertConfirmFor_OK frmAlert = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + recordUserList[0].UserName + ".", false);
                frmAlert.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Clears any earlier ID first, since Add on an existing key throws.
            Application.Current.Properties.Remove("LockRecordID");
            Application.Current.Properties.Add("LockRecordID", ID);
            popup.IsOpen = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }
        /// <summary>
        /// Lock receives the stored record ID and the picker's date; the popup closes after the
        /// call returns.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ProgressNotesViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            popup.IsOpen = false;
        }

        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press that bubbles up to the picker is marked handled, so no parent
            // element reacts to it.
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stopping Backspace and Delete in the preview phase keeps them from clearing the lock
            // date.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
