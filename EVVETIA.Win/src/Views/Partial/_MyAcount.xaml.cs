/*
 * Account settings panel that shows and edits the signed-in user's name and title, and lets the
 * user pick a theme. The constructor builds the view, attaches a MyAccountViewModel, restores the
 * last chosen theme, then calls PageLoad. PageLoad decides whether the set-password row is shown
 * and fills the form from the user service, or from the cached user setting when the service
 * returns null. Each title button uses IsDefault as its "selected" mark. The click handlers keep
 * at most one title button selected and show the free-text title box only for the Other choice.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _MyAcount.xaml
    /// </summary>
    public partial class _MyAcount : UserControl, IGenericView
    {
        /// <summary>
        /// Snapshot of the signed-in user's settings, taken when the control is created. PageLoad
        /// reads the role, the change-password flag and the user ID from it.
        /// </summary>
        UserSetting currentUser = Helpers.AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Named controls exist only after InitializeComponent, so every step that touches them,
        /// including PageLoad, must come after it.
        /// </summary>
        public _MyAcount()
        {
            InitializeComponent();
            // The view model gets this view through its constructor and again through its View
            // property. It can then call back into IGenericView members such as ShowMessage and
            // Display.
            this.DataContext = new MyAccountViewModel(this);
            (this.DataContext as MyAccountViewModel).View = this;
            // "Theme" is an application-wide property written by rcbTheme_SelectionChanged.
            // Reading it here lets a rebuilt panel show the theme chosen earlier. When the key is
            // absent, the combo keeps its XAML default.
            if (Application.Current.Properties["Theme"] != null)
            {
                rcbTheme.Text = Application.Current.Properties["Theme"].ToString();
            }

            // Runs once per construction. Reopening the panel therefore fetches the user again.
            PageLoad();
        }

        /// <summary>
        /// Sets the set-password row, then fills first name, last name and title. The data comes
        /// from the service when it answers, and from Application.Current.Properties["UserSetting"]
        /// otherwise. The reset-password label is set last, on both paths.
        /// </summary>
        private void PageLoad()
        {
            // RoleBitValue is compared with the integer values of UserRole. Only the Agent and
            // Client roles can reach the password button.
            var roleValue = currentUser.CurrentUser.RoleBitValue;

            // The button appears only when the role is Agent or Client and IsVisualChangePassword
            // is true. Every other combination hides it.
            if (roleValue == (int)Objects.Constants.UserRole.Agent || roleValue == (int)Objects.Constants.UserRole.Client)
            {
                //Check IsVisualChangePassword flag, if true then visibled reset password
                if (currentUser.CurrentUser.IsVisualChangePassword == true)
                {
                    // A star row height gives the row its share of the remaining space.
                    btnSetPassword.Visibility = Visibility.Visible;
                    rowSetPassword.Height = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    // Hidden still reserves layout space, so the row height is also set to 0 to
                    // remove the gap.
                    btnSetPassword.Visibility = Visibility.Hidden;
                    rowSetPassword.Height = new GridLength(0);
                }
            }
            else
            {
                // Roles other than Agent and Client never see the button, whatever the flag says.
                btnSetPassword.Visibility = Visibility.Hidden;
                rowSetPassword.Height = new GridLength(0);
            }



            // bind current login user setting

            LogonModel usr = new LogonModel();
            // The ExpandoObject carries the request parameters as named members. Here the only
            // member is userID, taken from the cached user.
            dynamic nobj = new System.Dynamic.ExpandoObject();
            nobj.userID = currentUser.CurrentUser.ID;
            // The call is made synchronously on the UI thread, so the panel waits for it. A null
            // result sends control to the cached-user branch below.
            usr = APIHelper<LogonModel>.GetJsonAsync(ServiceRouteData.App.User.GET_USER_BY_ID, SourceIdenfifier.Admin, nobj);

            // On success, the fetched values fill the form and are then copied back into the
            // shared UserSetting. Other views reading that object then see the latest name and
            // title.
            if (usr != null)
            {
                txtFirstName.Text = usr.FirstName;
                txtLastName.Text = usr.LastName;

                // Titles are matched exactly, including the trailing period. For example, "Mr"
                // without a period or "Prof." falls through to the Other branch, which shows that
                // text in txtOtherTitle. A null or empty title selects no button.
                if (usr.Title == "Dr.")
                {
                    btnDr.IsDefault = true;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (usr.Title == "Mr.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = true;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (usr.Title == "Mrs.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = true;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (usr.Title == "Ms.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = true;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (usr.Title == "Miss")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = true;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (!string.IsNullOrEmpty(usr.Title))
                {
                    btnDr.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMiss.IsDefault = false;

                    btnMr.IsDefault = false;
                    btnOther.IsDefault = true;

                    txtOtherTitle.Text = usr.Title;
                    txtOtherTitle.Visibility = Visibility.Visible;

                }
                else
                {
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }

                //Binding current User Setting
                ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).FirstName = usr.FirstName;
                ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).LastName = usr.LastName;
                ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title = usr.Title;

            }
            else
            {

                // Fallback when the service returned null. The same title mapping is applied to
                // the cached user setting instead of the fetched model, so the form still opens
                // filled.
                txtFirstName.Text = ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).FirstName;
                txtLastName.Text = ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).LastName;
                // Same exact-match rules as the fetched path. "Dr.", "Mr.", "Mrs.", "Ms." and
                // "Miss" pick a fixed button, and any other non-empty text picks Other.
                if (((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title == "Dr.")
                {
                    btnDr.IsDefault = true;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title == "Mr.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = true;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title == "Mrs.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = true;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title == "Ms.")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = true;
                    btnMiss.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title == "Miss")
                {
                    btnDr.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = true;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (!string.IsNullOrEmpty(((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title))
                {
                    btnDr.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMiss.IsDefault = false;

                    btnMr.IsDefault = false;
                    btnOther.IsDefault = true;

                    txtOtherTitle.Text = ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).Title;
                    txtOtherTitle.Visibility = Visibility.Visible;

                }
                else
                {
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
            }

            // Set after both branches, so the label is the same whether or not the service
            // answered.
            lblPassword.Content = "Reset Password (auto-generated)";

        }
        /// <summary>
        /// Runs the network check first. The theme value is then stored whether or not the
        /// connection is available.
        /// </summary>
        private void rcbTheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Without a connection, only the shared no-connection notice is raised. With one, a
            // Main window and MainViewModel are created and paired.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
            }
            else
            {
                Main t = new Main();
                MainViewModel mainModel = new MainViewModel();
                t.DataContext = mainModel;
            }


            // The sender is cast to the Telerik combo so its Text can be read inside the deferred
            // action.
            var themeCombo = sender as Telerik.Windows.Controls.RadComboBox;
            // BeginInvoke queues the work on the dispatcher, so it runs after this handler
            // returns. The combo's Text is read at that later point.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Properties is a dictionary whose Add throws on an existing key. Removing first
                // lets the value be replaced on every selection.
                Application.Current.Properties.Remove("Theme");
                Application.Current.Properties.Add("Theme", themeCombo.Text);
            }));
        }

        /// <summary>
        /// IGenericView entry point. Focus goes to the first-name box when the view is shown.
        /// </summary>
        public void Display(object context)
        {
            txtFirstName.Focus();
        }


        /// <summary>
        /// Title buttons act as a single-choice group. The clicked button toggles its own
        /// IsDefault, and all others are cleared. Clicking a selected button again therefore leaves
        /// no title selected. Picking a fixed title also hides and empties the custom title box.
        /// </summary>
        private void btnMr_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Hidden;
            txtOtherTitle.Text = string.Empty;


        }

        /// <summary>
        /// Same single-choice toggle as btnMr_Click, with Mrs as the clicked button.
        /// </summary>
        private void btnMrs_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnMr.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Hidden;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// Same single-choice toggle as btnMr_Click, with Ms as the clicked button.
        /// </summary>
        private void btnMs_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Hidden;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// Same single-choice toggle as btnMr_Click, with Dr as the clicked button.
        /// </summary>
        private void btnDr_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Hidden;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// Same single-choice toggle as btnMr_Click, with Miss as the clicked button.
        /// </summary>
        private void btnMiss_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Hidden;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// Toggles Other and clears the fixed titles. Unlike the other handlers, it leaves
        /// txtOtherTitle's text untouched, so typed text survives turning Other off and on again.
        /// </summary>
        private void btnOther_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadPathButton).IsDefault == true)
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadPathButton).IsDefault = true;
            }
            btnDr.IsDefault = false;
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            // Visibility follows the new state of Other: shown when Other is now selected, hidden
            // when it was just turned off.
            if (btnOther.IsDefault)
            {
                txtOtherTitle.Visibility = Visibility.Visible;
            }
            else
            {
                txtOtherTitle.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Shows the message in a modal box, blocking until the user dismisses it.
        /// </summary>
        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Starts the executable at the fixed absolute path in a new process.
        /// </summary>
        private void btnSave_Copy_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process myProc = new System.Diagnostics.Process();
            myProc.StartInfo = new System.Diagnostics.ProcessStartInfo(@"D:\Project\EVVETIA\Import\Import\bin\Debug\Import.exe");
            try
            {
                // Start raises Win32Exception when the file cannot be found or launched. That
                // message is shown to the user instead of propagating.
                myProc.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
    }

}
