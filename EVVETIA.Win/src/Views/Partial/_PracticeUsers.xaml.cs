/*
 * Drives a WPF form for creating or editing a user. The constructor sets a PracticeUsersViewModel
 * as the DataContext and hands it this view, and Display fills the fields from a LogonModel or
 * resets them. Six title buttons use their IsDefault flag as the selection marker. Each click
 * handler and each Display branch leaves at most one of them flagged, and the free-text title box
 * shows only when Other is flagged. Display decodes a user's roles from a bit field into list
 * selections, while chkRole_Click sums the selected roles' bit values and can force the Dr title.
 */
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using AppHelper = EVVETIA.Win.Helpers.AppHelper;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _PracticeUsers.xaml
    /// </summary>
    public partial class _PracticeUsers : UserControl, IGenericView
    {
        /// <summary>
        /// Display reads the logged-in user's role bit value and IsVisualChangePassword flag from
        /// here. The field initializer runs before the constructor body, so this is fetched once,
        /// when the control is created.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        /// <summary>
        /// Initializes a new instance of the <see cref="_PracticeUsers" /> class.
        /// </summary>
        public _PracticeUsers()
        {
            // InitializeComponent has to come first, because it creates the named controls and the
            // XAML-declared handlers that the rest of this class uses.
            this.InitializeComponent();
            LogonModel a = new LogonModel();
            // The view model starts from a fresh LogonModel. Child controls such as ListBox
            // inherit this DataContext, and Display relies on that to reach Rolelist. View is set
            // before the Loaded handler is attached, so the view model already holds this view
            // when LoadedCommand runs.
            DataContext = new ViewModels.PracticeUsersViewModel(a);
            (DataContext as ViewModels.PracticeUsersViewModel).View = this;
            // Once shown, the view model's LoadedCommand displays the user handed over by the list
            // (AppHelper.SetFormData), or a blank form for a new user.
            Loaded += (s, e) => (DataContext as ViewModels.PracticeUsersViewModel).LoadedCommand.Execute(null);
        }

        /// <summary>
        /// Handles the Click event of the btnDr control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnDr_Click(object sender, RoutedEventArgs e)
        {
            // IsDefault is the title selection flag here; in WPF the default button is also the
            // one Enter activates. Clicking toggles this button, so a second click on Dr leaves no
            // title flagged. The lines below then clear the other five, which keeps at most one
            // flagged.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            ((Button)btnMr).IsDefault = false;
            ((Button)btnMrs).IsDefault = false;
            ((Button)btnMs).IsDefault = false;
            ((Button)btnMiss).IsDefault = false;
            ((Button)btnOther).IsDefault = false;

            // Picking a fixed title hides and empties the free-text box, so an earlier custom
            // title is not kept alongside it.
            txtOtherTitle.Visibility = Visibility.Hidden;
            ((TextBox)txtOtherTitle).Text = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the btnMr control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnMr_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle-and-clear pattern as btnDr_Click. For example, clicking Mr while Dr is
            // flagged flags Mr and unflags Dr, and clicking Mr again leaves none flagged.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }

            ((Button)btnMrs).IsDefault = false;
            ((Button)btnMs).IsDefault = false;
            ((Button)btnMiss).IsDefault = false;
            ((Button)btnDr).IsDefault = false;
            ((Button)btnOther).IsDefault = false;

            txtOtherTitle.Visibility = Visibility.Hidden;
            ((TextBox)txtOtherTitle).Text = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the btnMrs control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Mrs and unflags the other five title buttons, as in btnDr_Click.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            ((Button)btnMr).IsDefault = false;
            ((Button)btnMs).IsDefault = false;
            ((Button)btnMiss).IsDefault = false;
            ((Button)btnDr).IsDefault = false;
            ((Button)btnOther).IsDefault = false;

            txtOtherTitle.Visibility = Visibility.Hidden;
            ((TextBox)txtOtherTitle).Text = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the btnMs control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnMs_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Ms and unflags the other five title buttons, as in btnDr_Click.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            ((Button)btnMr).IsDefault = false;
            ((Button)btnMrs).IsDefault = false;
            ((Button)btnMiss).IsDefault = false;
            ((Button)btnDr).IsDefault = false;
            ((Button)btnOther).IsDefault = false;

            txtOtherTitle.Visibility = Visibility.Hidden;
            ((TextBox)txtOtherTitle).Text = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the btnMiss control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnMiss_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Miss and unflags the other five title buttons, as in btnDr_Click.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            ((Button)btnMr).IsDefault = false;
            ((Button)btnMrs).IsDefault = false;
            ((Button)btnMs).IsDefault = false;
            ((Button)btnDr).IsDefault = false;
            ((Button)btnOther).IsDefault = false;

            txtOtherTitle.Visibility = Visibility.Hidden;
            ((TextBox)txtOtherTitle).Text = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the btnOther control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            // Other toggles like the fixed titles, but the text box visibility then follows
            // Other's new flag instead of being forced hidden.
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            ((Button)btnDr).IsDefault = false;
            ((Button)btnMr).IsDefault = false;
            ((Button)btnMrs).IsDefault = false;
            ((Button)btnMs).IsDefault = false;
            ((Button)btnMiss).IsDefault = false;

            // Reads the flag just set above. Hiding on deselect leaves any typed text in
            // txtOtherTitle, whereas the fixed-title handlers also empty it.
            if (((Button)btnOther).IsDefault)
            {
                txtOtherTitle.Visibility = Visibility.Visible;
            }
            else
            {
                txtOtherTitle.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Reverse method
        /// </summary>
        /// <param name="s">paramerter s</param>
        /// <returns>Returns s reversed</returns>
        public static string Reverse(string s)
        {
            // Reverses by UTF-16 code unit. s must not be null, since ToCharArray on a null
            // reference throws NullReferenceException. Display uses this to put the lowest bit of
            // a binary string first, for example "110" becomes "011".
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Method to display the page
        /// </summary>
        /// <param name="context">context</param>
        public void Display(object context)
        {
            // Any context that is not a LogonModel, including null, makes the as cast yield null,
            // and Display then takes the blank new-user branch below.
            LogonModel model = context as LogonModel;
            // The set-password button shows only when the current user's role bit value is exactly
            // 1 or 2 and their IsVisualChangePassword flag is set; every other case hides it.
            // Hidden keeps the button's layout space, unlike Collapsed.
            int currentrole = this.currentUser.CurrentUser.RoleBitValue;
            if (currentrole == 1 || currentrole == 2)
            {
                if (this.currentUser.CurrentUser.IsVisualChangePassword)
                {
                    this.btnSetPassword.Visibility = Visibility.Visible;
                }
                else
                {
                    this.btnSetPassword.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                this.btnSetPassword.Visibility = Visibility.Hidden;
            }

            if (model != null)
            {
                // txtPracticeID shows the model's ID as text, and txtOldPassword receives the
                // stored password value.
                this.txtPracticeID.Text = model.ID.ToString();
                this.txtFirstName.Text = model.FirstName;
                this.txtLastName.Text = model.LastName;
                this.txtEmail.Text = model.Email;
                this.txtOldPassword.Text = model.Password;

                // Titles match by exact, case-sensitive string. Each branch flags one title button
                // and unflags the rest, as the click handlers do. "Miss" has no trailing period,
                // so a stored "Miss." falls through to the Other branch.
                if (model.Title == "Mr.")
                {
                    ((Button)btnMr).IsDefault = true;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (model.Title == "Mrs.")
                {
                    ((Button)btnMrs).IsDefault = true;
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (model.Title == "Ms.")
                {
                    ((Button)btnMs).IsDefault = true;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (model.Title == "Dr.")
                {
                    ((Button)btnDr).IsDefault = true;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (model.Title == "Miss")
                {
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = true;
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }
                else if (!string.IsNullOrEmpty(model.Title))
                {
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnOther).IsDefault = true;
                    ((TextBox)txtOtherTitle).Text = model.Title;
                    // Any non-empty title outside the five fixed ones, such as "Prof.", flags
                    // Other and puts that text in the now visible free-text box.
                    txtOtherTitle.Visibility = Visibility.Visible;
                }
                else
                {
                    ((Button)btnMr).IsDefault = false;
                    ((Button)btnMrs).IsDefault = false;
                    ((Button)btnMs).IsDefault = false;
                    ((Button)btnMiss).IsDefault = false;
                    ((Button)btnDr).IsDefault = false;
                    ((Button)btnOther).IsDefault = false;
                    ((TextBox)txtOtherTitle).Text = string.Empty;
                    // A null or empty title leaves no title button flagged and the free-text box
                    // hidden and empty.
                    txtOtherTitle.Visibility = Visibility.Hidden;
                }

                // The password controls show only for an existing user; the new-user branch
                // collapses them.
                this.ChangePassword.Visibility = Visibility.Visible;
                this.chkResetPassword.Visibility = Visibility.Visible;
                this.lblPassword.Visibility = Visibility.Visible;

                // ListBox inherits the view model set as DataContext in the constructor. Its
                // Rolelist supplies the role items whose RoleID is matched against the bit
                // positions below.
                ListUserModel roleList = (ListBox.DataContext as ViewModels.PracticeUsersViewModel).Rolelist;
                // Convert.ToString(value, 2) writes the highest bit first, so reversing puts bit 0
                // at index 0. For example, RoleBitValue 6 gives "110", which reverses to "011", so
                // indices 1 and 2 hold '1'.
                string binaryValue = Reverse(Convert.ToString(model.RoleBitValue, 2));
                // Clearing first keeps roles from a previously displayed user from staying
                // selected.
                this.ListBox.SelectedItems.Clear();
                int lastIndex = 0;
                // Each '1' at index i selects the roles whose RoleID is i + 1, so for 6 that is
                // RoleIDs 2 and 3. A bit with no matching role yields an empty sequence and adds
                // nothing.
                while ((lastIndex = binaryValue.IndexOf('1', lastIndex)) != -1)
                {
                    this.ListBox.SelectionHelper.AddToSelection(
                        roleList.Where(p => p.RoleID == lastIndex + 1));
                    // Stepping past the found index moves the next IndexOf search forward; without
                    // it the loop would find the same '1' forever.
                    lastIndex++;
                }

                // For a view-only user the Step2 section and the Save button are disabled, though
                // the fields above are still filled.
                this.Step2.IsEnabled = !model.IsViewOnly;
                this.btnSave.IsEnabled = !model.IsViewOnly;

                // The welcome-email option is offered only for a new user, so it is hidden when an
                // existing user is displayed.
                this.wrpSendWelcomeEmail.Visibility = Visibility.Hidden;
            }
            else
            {
                // New-user branch: every field, title flag and role selection is reset, so nothing
                // from a previously displayed user remains.
                this.wrpSendWelcomeEmail.Visibility = Visibility.Visible;
                this.txtPracticeID.Text = string.Empty;
                this.txtOldPassword.Text = string.Empty;
                ((Button)btnMr).IsDefault = false;
                ((Button)btnMrs).IsDefault = false;
                ((Button)btnMs).IsDefault = false;
                ((Button)btnMiss).IsDefault = false;
                ((Button)btnDr).IsDefault = false;
                ((Button)btnOther).IsDefault = false;
                ((TextBox)txtOtherTitle).Text = string.Empty;
                txtOtherTitle.Visibility = Visibility.Hidden;
                this.ListBox.SelectedItems.Clear();
                this.txtFirstName.Text = string.Empty;
                this.txtLastName.Text = string.Empty;
                this.txtEmail.Text = string.Empty;
                // Collapsed, unlike Hidden, removes these password controls from the layout
                // entirely.
                this.ChangePassword.Visibility = Visibility.Collapsed;
                this.chkResetPassword.Visibility = Visibility.Collapsed;
                this.lblPassword.Visibility = Visibility.Collapsed;
                // Setting IsChecked in code does not raise Click, so SendMail_Click does not run
                // here and chkResetPassword keeps whatever state it had.
                this.SendMail.IsChecked = true; // new user, send welcome email
            }
        }

        /// <summary>
        /// Method to show the message
        /// </summary>
        /// <param name="message">paramerter message</param>
        public void ShowMessage(string message)
        {
            // Shows a modal message box and blocks until the user closes it.
            System.Windows.MessageBox.Show(message);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
                // Collapses the change-password section that Display shows for an existing user.
                this.ChangePassword.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the Click event of the SendMail control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void SendMail_Click(object sender, RoutedEventArgs e)
        {
            // Synchronize
            if (SendMail.IsChecked.GetValueOrDefault())
            {
                // IsChecked is a nullable bool, and GetValueOrDefault treats an indeterminate null
                // as unchecked. Setting the other box's IsChecked in code raises no Click, so
                // these two handlers do not trigger each other.
                this.chkResetPassword.IsChecked = true;
            }
            else
            {
                this.chkResetPassword.IsChecked = false;
            }  
        }

        private void chkResetPassword_Click(object sender, RoutedEventArgs e)
        {
            // Synchronize
            if (chkResetPassword.IsChecked.GetValueOrDefault())
            {
                // Mirror of SendMail_Click: the two boxes are kept equal whichever one the user
                // clicks.
                this.SendMail.IsChecked = true;
            }
            else
            {
                this.SendMail.IsChecked = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the Role control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void chkRole_Click(object sender, RoutedEventArgs e)
        {
            // Sums RoleBitValue over the selected role items. The sum is read through dynamic, so
            // each item's property is bound at run time. An item without that property throws at
            // run time, and a null ItemsSource makes the foreach throw.
            var role = this.icSelectedItems.ItemsSource;
            int total = 0;
            foreach (dynamic x in role)
            {
                total += x.RoleBitValue;
            }

            // A sum of exactly 2 or 4 forces the Dr title and moves focus to its button. Items
            // with 2 and 4 sum to 6 and leave the title unchanged, as does any other sum.
            if (total == 2 || total == 4)
            {
                ((Button)btnDr).IsDefault = true;
                ((Button)btnMr).IsDefault = false;
                ((Button)btnMrs).IsDefault = false;
                ((Button)btnMs).IsDefault = false;
                ((Button)btnMiss).IsDefault = false;
                ((Button)btnOther).IsDefault = false;

                // As in btnDr_Click, the custom title is hidden and emptied when Dr is forced.
                txtOtherTitle.Visibility = Visibility.Hidden;
                ((TextBox)txtOtherTitle).Text = string.Empty;
                ((Button)btnDr).Focus();
            }
        }
    }
}
