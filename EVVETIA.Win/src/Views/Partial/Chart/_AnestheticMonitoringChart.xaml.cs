/*
 * Code-behind for a chart list control that hides or shows its add button by the user's
 * permissions, sets up a lock-date picker, sizes a tile panel to the screen and runs a lock
 * workflow. A lock click checks connectivity and refuses if a chart window is already open or
 * another user holds the record. Otherwise it stores the button's CommandParameter under the
 * application property "LockRecordID" and opens a popup. Saving closes the popup, locks with the
 * picked date and, on success, re-runs the view model's refresh command.
 */
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Base;
using System.Globalization;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.Views.Partial.Chart
{
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
    /// <summary>
    /// Interaction logic for _AnestheticMonitoringChart
    /// </summary>
    public partial class _AnestheticMonitoringChart : BaseUserControl
    {

        /// <summary>
        /// Read once when the field is initialized, before the constructor body runs; all later
        /// permission and user ID checks use this snapshot.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        
        #region Constructor

        public _AnestheticMonitoringChart()
        {
            InitializeComponent();
            // With role bit 16 set, an AddRecord value of 2 collapses the button; any other value,
            // or a role without that bit, goes through CommonMethod.IsShow. List.Find returns null
            // when nothing matches, so each branch expects a permission entry named
            // "_AnestheticMonitoringChart".
            if ((currentUser.CurrentUser.RoleBitValue & 16) == 16)
            {
                if (currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").AddRecord == 2)
                {
                    AddButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").AddRecord);
                }
            }
            else
            {
                AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").AddRecord);
            }

            // Uses an en-US culture with the user's date pattern, or "MM-dd-yyyy" when none is
            // set, and defaults the picker to today.
            string DateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            txtLockDate.Culture = new CultureInfo("en-US");
            txtLockDate.Culture.DateTimeFormat.ShortDatePattern = DateFormat == null ? "MM-dd-yyyy" : DateFormat;
            txtLockDate.SelectedDate = DateTime.Now.Date;

            // Reserves 370 units for the rest of the layout; for example, a stored height of 1080
            // gives a tile panel 710 high.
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


        #endregion

        #region Event

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            EVVETIA.Win.ViewModels.Patient.AddAnestheticMonitoringChartViewModel.OpenWindow(Guid.Empty);
        }

        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            AppHelper.ShowLoader();
            // The first delegate is empty; the lock logic runs in the second and OnError in the
            // third.
            DoGenericWork(() =>
            {
            },
            () =>
            {
                
                // Returning here needs no cursor reset because the wait cursor is not yet set.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                Window PrevWindow = null;
                // Any window with either chart title blocks a new lock; if several match, the last
                // one found is kept.
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.Title == "Anesthetic Monitoring Chart" || item.Title == "Anesthetic Monitoring Chart Detail")
                    {
                        PrevWindow = item; //Prevent to open New Window 
                    }
                }

                if (PrevWindow == null)
                {
                    Window win = new Window();
                    // The sender must be a ButtonBase whose CommandParameter text parses as a
                    // Guid, or new Guid throws.
                    object parameter = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter;

                    List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> list = new List<Objects.Models.Master.RecordModified_UserDetailModel>();

                    list = CommonResource.GetUserDetailByUserIDandRecordID(new Guid(parameter.ToString()), currentUser.CurrentUser.ID);

                    if (list != null)
                    {
                        // A non-empty list means another user has the record open; only the first
                        // user's name is shown.
                        if (list.Count > 0)
                        {
                            frmAllertConfirmFor_OK obj = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by "+ list[0].UserName+".", false);
                            obj.ShowDialog();

                            CommonResource.RemoveCursor();
                            return;
                        }
                        else
                        {
                            // Remove comes before Add because adding a key that is already present
                            // throws.
                            Application.Current.Properties.Remove("LockRecordID");
                            Application.Current.Properties.Add("LockRecordID", parameter);
                            popup.IsOpen = true;
                            
                        }
                    }
                    else
                    {
                        // A null result is handled the same as an empty list.
                        Application.Current.Properties.Remove("LockRecordID");
                        Application.Current.Properties.Add("LockRecordID", parameter);
                        popup.IsOpen = true;
                    }
                }
                else
                {
                    // No return here, so the cursor is still reset below.
                    frmAllertConfirmFor_OK obj = new frmAllertConfirmFor_OK("EVVETIA Notice", "An Anesthetic Monitoring Chart is already open.\n Please use the Chart that is currently open.", false);
                    obj.ShowDialog();

                    
                }
                CommonResource.RemoveCursor();
            },
            () =>
            {
                OnError();
            });

           

        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }

        

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
            // The popup is closed before the lock call; the list refreshes only when the status is
            // Success, passing the search box as the command parameter.
            var status = new EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.List("_AnestheticMonitoringChart").Lock(txtLockDate.SelectedDate);
            if (status == EVVETIA.Objects.Constants.ResponseProxyStatus.Success)
            {
                ((EVVETIA.Win.ViewModels.Chart.AnestheticMonitoringChartViewModel)DataContext).RefreshCommand.Execute(SearchAutoCompleteBox);
            }
        }

        private void txtLockDate_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key event on the date picker handled.
            e.Handled = true;
        }

        private void txtLockDate_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace and Delete are stopped at the preview stage, before the picker sees them.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }
        #endregion

    }


#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
}
