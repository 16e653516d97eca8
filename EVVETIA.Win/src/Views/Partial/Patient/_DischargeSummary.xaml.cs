/*
 * A user control for the discharge summary list that binds to a DischargeSummaryViewModel, shows
 * the add button according to the user's screen permission and locks records through a date popup.
 * Locking takes two steps: LockButton_Click checks connectivity and whether another user holds the
 * record, then stores the record id in application properties and opens the popup.
 * SaveButton_Click reads that stored id back and passes it, with the chosen date, to the view
 * model. Key handlers stop the lock date from being typed or cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using EVVETIA.Objects.Helpers;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels;

using Telerik.Windows.Controls;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls.GridView;
using EVVETIA.Objects.Models.Master;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _DischargeSummary.xaml
    /// </summary>
    public partial class _DischargeSummary : BaseUserControl
    {
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _DischargeSummary()
        {
            InitializeComponent();

            this.DataContext = new DischargeSummaryViewModel(null);

            // Visibility comes from the AddRecord flag of the permission entry whose ScreenName
            // matches this control.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_DischargeSummary").AddRecord);

            string DateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            txtLockDate.Culture = new CultureInfo("en-US");
            // When the user setting has no date format, a fixed month-day-year pattern is used for
            // the picker.
            txtLockDate.Culture.DateTimeFormat.ShortDatePattern = DateFormat == null ? "MM-dd-yyy" : DateFormat;

            txtLockDate.SelectedDate = DateTime.Now.Date;
            if (Application.Current.Properties["currentHeight"] != null)
            {
                // The tile panel takes the stored window height minus 370, so 1000 gives 630.
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                // Without a stored height, the primary screen's working area height is used with
                // the same 370 offset.
                var heigh = double.Parse(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height.ToString()) - 370;
                wpTile.Height = heigh;
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DischargeSummaryViewModel).Add();
        }

        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            object recordID = (sender as RadButton).CommandParameter;

            List<RecordModified_UserDetailModel> model = new List<RecordModified_UserDetailModel>();

            model = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(recordID.ToString()), currentUser.CurrentUser.ID);

            // A non-empty result means another user has this record open, and only the first
            // entry's name is shown.
            if (model != null && model.Count > 0)
            {
                frmAllertConfirmFor_OK frmAllert_OK = new frmAllertConfirmFor_OK("EVVETIA Notice", ("This medical record is currently\n in use by " + model[0].UserName + "."), false);

                frmAllert_OK.ShowDialog();
                CommonResource.RemoveCursor();
            }
            else
            {
                // Application.Properties.Add throws on an existing key, so any earlier id is
                // removed first.
                Application.Current.Properties.Remove("LockRecordID");
                Application.Current.Properties.Add("LockRecordID", recordID);
                popup.IsOpen = true;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }

        /// <summary>
        /// This relies on LockButton_Click having stored LockRecordID before the popup was opened.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DischargeSummaryViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            popup.IsOpen = false;
        }

        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking every key as handled keeps typed text out of the lock date.
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace and Delete are stopped in the preview phase, before the picker's input
            // handles them.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
