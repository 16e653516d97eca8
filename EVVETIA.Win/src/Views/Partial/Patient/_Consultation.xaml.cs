/*
 * Consultation records view, wired the same way as the body-weight view but against a
 * ConsultationViewModel: the constructor sets Add visibility from permissions, prepares the
 * lock-date picker and fits the tile panel to the screen. Locking spans two clicks that share
 * state through the application-wide "LockRecordID" property. The lock button checks connectivity
 * and that no other user has the record, stores its ID and opens the popup. The save button then
 * hands that ID and the picked date to the view model's Lock.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using BusinessObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Telerik.Windows;
using Telerik.Windows.Controls;
using QuickZip.IO.PIDL.UserControls;
using Telerik.Windows.Controls.GridView;
using QuickZip.IO;
using System.Runtime.InteropServices;
using WpfAppControl;
using EVVETIA.Win.BusinessLogic;
using System.Windows.Media.Effects;
using RTFEditor;
using System.Diagnostics.Eventing.Reader;
using Telerik.Windows.Controls.ScheduleView;

using Telerik.Windows.Data;
using Newtonsoft.Json;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _Consultation.xaml
    /// </summary>
    public partial class _Consultation : BaseUserControl
    {
        private readonly UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _Consultation()
        {
            InitializeComponent();
            // Every handler below casts DataContext back to ConsultationViewModel, so it must stay
            // this type.
            this.DataContext = new ConsultationViewModel(null);

            // Find looks up the entry whose ScreenName equals "_Consultation"; its AddRecord flag
            // drives the button through CommonMethod.IsShow.
            this.AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == this.GetType().Name).AddRecord);

            #region Lock Panel

            var dateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            txtLockDate.Culture = new CultureInfo("en-US");
            txtLockDate.Culture.DateTimeFormat.ShortDatePattern = dateFormat == null ? "MM-dd-yyy" : dateFormat;
            // Today's date at midnight is the default lock date.
            txtLockDate.SelectedDate = DateTime.Now.Date;

            #endregion

            #region Set page size depending on screens size

            if ((Application.Current.Properties["currentHeight"]) != null)
            {
                // The panel gets the available height minus 370; for example, a stored height of
                // 900 gives 530, and without one the primary screen's working-area height is used.
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                wpTile.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 370;
            }

            #endregion
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ConsultationViewModel).Add();
        }

        #region Lock Unlock

        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // The button's CommandParameter carries the record ID; it is turned into a Guid
            // through its string form and checked together with the current user's ID in the
            // in-use lookup.
            var recordID = (sender as Button).CommandParameter;

            var listRM_User = new List<RecordModified_UserDetailModel>();
            listRM_User = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(recordID.ToString()), currentUser.CurrentUser.ID);
            if (listRM_User != null && listRM_User.Count > 0)
            {
                var msgBox = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + listRM_User[0].UserName + ".", false);
                msgBox.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }

            // The key is cleared first so Add cannot fail on an ID left from an earlier lock
            // attempt.
            Application.Current.Properties.Remove("LockRecordID");
            Application.Current.Properties.Add("LockRecordID", recordID);
            popup.IsOpen = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {            
            popup.IsOpen = false;
        }

        /// <summary>
        /// Reads the ID stored by LockButton_Click; the popup closes only after Lock returns.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ConsultationViewModel).Lock(Application.Current.Properties["LockRecordID"], txtLockDate.SelectedDate);
            popup.IsOpen = false;
        }

        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Back and Delete are stopped in the preview phase, before the picker handles them; other
        /// keys are swallowed by txtLockDate_KeyDown.
        /// </summary>
        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ignore the BackSpace and Delete Keys
            if (e.Key == Key.Back || e.Key == Key.Delete)
                e.Handled = true;
        }

        #endregion Lock Unlock

    }
}
