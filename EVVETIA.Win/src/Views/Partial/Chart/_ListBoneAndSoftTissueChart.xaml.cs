/*
 * Code-behind for the bone and soft tissue chart list. The constructor binds a new
 * ListBoneandSoftTissueChartViewModel, shows the add button according to the user's AddRecord
 * permission, sets up the lock-date picker and sizes the tile panel. Locking takes two steps. The
 * lock button checks for an internet connection and whether the record is in use, stores the
 * record id under the "LockRecordID" application property and opens a popup. The popup's save
 * button then asks the view model to lock up to the picked date and refreshes the list on success.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Chart;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.BusinessLogic;
using System.Data.Common;
using System.Data.SqlClient;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Patient;
namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _ListBoneAndSoftTissueChart.xaml
    /// </summary>
    public partial class _ListBoneAndSoftTissueChart : BaseUserControl
    {
        /// <summary>
        /// Read once when the control is built; its permissions and user ID are used by the
        /// constructor and by the in-use check.
        /// </summary>
        UserSetting currentUser = EVVETIA.Win.Helpers.AppHelper.GetCurrentUserSetting();
        public _ListBoneAndSoftTissueChart()
        {
            InitializeComponent();
            this.DataContext = new ListBoneandSoftTissueChartViewModel(null);
            // Find returns null when no permission carries this screen name, and reading AddRecord
            // then throws, so the list must hold "_ListBoneAndSoftTissueChart".
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart").AddRecord);
            // With the "as" cast, a missing or differently typed "UserSetting" property makes
            // reading DateFormat throw.
            var format = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // The culture is a fresh instance, so changing its ShortDatePattern below affects only
            // this picker; a null DateFormat falls back to "MM-dd-yyyy".
            this.txtLockDate.Culture = new System.Globalization.CultureInfo("en-US");
            this.txtLockDate.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyyy" : format;
            this.txtLockDate.SelectedDate = DateTime.Now.Date;
            //For Home page grid alignment(132*2 panel)
            if (Application.Current.Properties["currentHeight"] != null)
            {
                // A stored height of 1000 gives the tile panel 1000 − 370 = 630.
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 370;
            }
            else
            {
                var ss2 = System.Windows.Forms.Screen.PrimaryScreen;

                double ss = 0;
                // Convert.ToBoolean(null) is false, so a missing "IsOpenDentalChart" property
                // takes the −370 branch: a 1040 working area gives 670, or 870 when the flag is
                // true.
                if (Convert.ToBoolean(Application.Current.Properties["IsOpenDentalChart"]))
                {
                    ss = ss2.WorkingArea.Height - 170;
                }
                else
                {
                    ss = ss2.WorkingArea.Height - 370;
                }
                this.wpTile.Height = ss;
            }
        }
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // With no patient picked, the chart is made from the dental chart, where its client and
            // patient are chosen (its "Bone and soft tissue chart" button opens it for them).
            if (!(Application.Current.Properties["QuickViewSearchDetail"] is MedicalHistoryClient))
            {
                AddDentalChartViewModel.OpenChart(Guid.Empty, Guid.Empty);
                return;
            }
            AddBoneandSoftTissueChartViewModel.Open(Guid.Empty);
        }
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            if (AppNetworkListUser.IsInternetAvailable() == false)
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // The button's CommandParameter carries the record id; new Guid(id.ToString()) throws
            // if it is not in GUID form.
            object id = (sender as RadButton).CommandParameter;
            List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> records = new List<Objects.Models.Master.RecordModified_UserDetailModel>();
            records = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(id.ToString()), currentUser.CurrentUser.ID);

            // Any returned entry blocks the lock, and the notice names only the first entry's
            // user.
            if (records != null && records.Count > 0)
            {
                EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK confirmationForOK = new EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + records[0].UserName + ".", false);
                confirmationForOK.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            // Removing first keeps Add from throwing on a "LockRecordID" left over from an earlier
            // click.
            System.Windows.Application.Current.Properties.Remove("LockRecordID");
            System.Windows.Application.Current.Properties.Add("LockRecordID", id);
            // Cancel only closes the popup, leaving "LockRecordID" set.
            popup.IsOpen = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before the lock is attempted, whatever the outcome.
            popup.IsOpen = false;
            var viewModel = (ListBoneandSoftTissueChartViewModel)DataContext;
            // The list is refreshed only on Success; any other status leaves it as shown.
            if (viewModel.Lock(txtLockDate.SelectedDate) == EVVETIA.Objects.Constants.ResponseProxyStatus.Success)
            {
                viewModel.RefreshCommand.Execute(SearchAutoCompleteBox);
            }
        }
        private void txtLockDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key that reaches the bubbling KeyDown is marked handled, so typed keys are
            // swallowed here.
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Back and Delete are stopped at the tunnelling preview stage, before the picker's
            // inner text box can act on them.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
