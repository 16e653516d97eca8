/*
 * Runs the practice and country parts of the add-referring-vet form. The practice area switches
 * between picking an existing practice in rcbPractice and typing a new one in txtPractice, and
 * shows or hides the Add, Select and Edit buttons to match. Whether txtID holds a non-empty Guid
 * decides if the record is an existing vet, and that sets the default state of the e-mail
 * checkboxes. The no-e-mail checkbox clears and locks all the e-mail options. The country combo
 * rcCountry is a type-to-search box: the key-up and paste handlers fetch matching countries once
 * two characters are present and bind them, and the close and mouse-up handlers wipe any search
 * that ended without a pick. In every country handler a SelectedValue of 0 or null means no
 * country is chosen, and the lstCountry list is reset together with the combo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Objects.Models;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Xaml.Behaviors;

namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
    /// Interaction logic for _AddReferringVet.xaml
    /// </summary>
    public partial class _AddReferringVet : UserControl, IGenericView
    {
        /// <summary>
        /// Puts the practice area into new-practice mode: the combo and the Add and Edit buttons
        /// are hidden, and the free-text box is shown with the Select button to go back. Clearing
        /// txtIsEditPracticeName drops any pending "UPDATED" marker left by EditPractice_Click.
        /// </summary>
        private void AddNewPractice_Click(object sender, RoutedEventArgs e)
        {            
            txtIsEditPracticeName.Text = string.Empty;
            rcbPractice.Visibility = Visibility.Collapsed;
            AddNewPractice.Visibility = Visibility.Collapsed;
            EditPractice.Visibility = Visibility.Collapsed;
            txtPractice.Visibility = Visibility.Visible;
            SelectPractice.Visibility = Visibility.Visible;
            RefreshContactDetails();
            // With index -1 no practice stays selected, so a hidden earlier choice can't be read
            // later.
            rcbPractice.SelectedIndex = -1;
            txtPractice.Text = string.Empty;
                        
            chkshareEmail.IsChecked = false;
            // A non-empty txtID that parses to a non-empty Guid marks an existing vet; the Guid
            // constructor throws FormatException if the text is not a valid Guid. Existing vets
            // get reset-password and send-mail both ticked, and new ones get only send-mail.
            if ((string.IsNullOrEmpty(this.txtID.Text)) != true && new Guid(this.txtID.Text) != Guid.Empty)
            {
                chkResetPassword.IsChecked = true;
                SendMail.IsChecked = true;
                lblPassword.Content = "Send welcome e-mail";
            }
            else
            {
                chkResetPassword.IsChecked = false;
                SendMail.IsChecked = true;
                lblSendEmail.Content = "Send welcome e-mail";
            }
        }

        /// <summary>
        /// Reverses AddNewPractice_Click: the combo and Add button come back and the free-text box
        /// is hidden and emptied. The Edit button is shown only for an existing vet, because
        /// EditPractice_Click edits nothing for a new one.
        /// </summary>
        private void SelectPractice_Click(object sender, RoutedEventArgs e)
        {
            rcbPractice.Visibility = Visibility.Visible;
            AddNewPractice.Visibility = Visibility.Visible;
            txtIsEditPracticeName.Text = string.Empty;
            txtPractice.Visibility = Visibility.Collapsed;
            SelectPractice.Visibility = Visibility.Collapsed;
            RefreshContactDetails();
            rcbPractice.SelectedIndex = -1;
            txtPractice.Text = string.Empty;
            if ((string.IsNullOrEmpty(this.txtID.Text)) != true && new Guid(this.txtID.Text) != Guid.Empty)
            {
                EditPractice.Visibility= Visibility.Visible;
                chkResetPassword.IsChecked = true;
                SendMail.IsChecked = true;
                lblPassword.Content = "Send welcome e-mail";
            }
            else {
                EditPractice.Visibility= Visibility.Collapsed;                
                chkResetPassword.IsChecked = false;
                SendMail.IsChecked = true;
                lblSendEmail.Content = "Send welcome e-mail";
            }
        }

        /// <summary>
        /// IsChecked is tested again before acting. When it is ticked, the address is emptied and
        /// send-mail, reset-password and share-e-mail are unticked and disabled, so no mail option
        /// stays set without an address.
        /// </summary>
        private void chkNoemailaddress_Checked(object sender, RoutedEventArgs e)
        {
            if (chkNoemailaddress.IsChecked == true)
            {
                SendMail.IsChecked = false;
                chkResetPassword.IsChecked = false;
                chkshareEmail.IsChecked = false;
                txtEmail.Text = string.Empty;
                txtEmail.IsEnabled = false;
                SendMail.IsEnabled = false;
                chkResetPassword.IsEnabled = false;
                chkshareEmail.IsEnabled = false;
                lblPassword.Content = "Send welcome e-mail";
            }
        }

        /// <summary>
        /// Re-enables the e-mail controls but does not re-tick them, and empties the address again.
        /// The user starts over with a blank address and all options off.
        /// </summary>
        private void chkNoemailaddress_Unchecked(object sender, RoutedEventArgs e)
        {
            txtEmail.Text = string.Empty;
            txtEmail.IsEnabled = true;
            SendMail.IsEnabled = true;
            chkResetPassword.IsEnabled = true;
            chkshareEmail.IsEnabled = true;
            lblPassword.Content = "Send welcome e-mail";
        }

        /// <summary>
        /// Only acts for an existing vet; for a new one it just empties the text box. A selected
        /// practice can be edited only if its name matches txtCurrentPracticeName. A match switches
        /// to text mode and sets the "UPDATED" marker in txtIsEditPracticeName. Any other practice
        /// brings up a notice, and the dialog's return value is ignored.
        /// </summary>
        private void EditPractice_Click(object sender, RoutedEventArgs e)
        {
            if ((string.IsNullOrEmpty(this.txtID.Text)) != true && new Guid(this.txtID.Text) != Guid.Empty)
            {
                if (rcbPractice.SelectedIndex == -1)
                {
                    txtPractice.Text = string.Empty;
                    txtIsEditPracticeName.Text = string.Empty;
                }
                else
                {
                    string PName = string.Empty;
                    // Keeps the text before the first '-'. "Northside Clinic - Leeds" gives
                    // "Northside Clinic" after Trim, and a name with no dash is kept whole. A dash
                    // inside the name itself also cuts it there.
                    PName = ((ReferringVetPracticeModel)rcbPractice.SelectedItem).PracticeName.ToString().Split('-')[0];
                    txtPractice.Text = PName.Trim().ToString();
                    if (txtPractice.Text == txtCurrentPracticeName.Text)
                    {
                        txtPractice.Visibility = Visibility.Visible;
                        SelectPractice.Visibility = Visibility.Collapsed;
                        AddNewPractice.Visibility = Visibility.Collapsed;
                        EditPractice.Visibility = Visibility.Collapsed;
                        txtIsEditPracticeName.Text = "UPDATED";
                        rcbPractice.Visibility = Visibility.Collapsed;
                        // The selection is cleared after the combo is hidden, so the edited name
                        // lives only in txtPractice.
                        rcbPractice.SelectedIndex = -1;
                    }
                    else
                    {
                        AlertConfirm("This Practice is not associated with this referring vet.", string.Empty);
                    }
                }
            }
            else
            {
                txtPractice.Text = string.Empty;
            }
        }
        /// <summary>
        /// Shows the modal notice with the message and property joined end to end. It returns true
        /// only when the string form of ShowDialog's result is "OK".
        /// </summary>
        public bool AlertConfirm(string message, string property, bool iscancel = false)
        {
            var content = new frmAllertConfirmFor_OK("EVVETIA Notice", message + property, iscancel);
            if (content.ShowDialog().ToString() == "OK")
                return true;
            else
                return false;

        }
        /// <summary>
        /// A null SelectedValue counts as 0, and Convert.ToInt32 throws if the value's text is not
        /// numeric. When a country was picked, focus moves to dummyTB, away from the combo. When
        /// none was picked, the typed search text, bound items, selection and lstCountry are all
        /// reset, so partial text never stands as a country.
        /// </summary>
        private void DropDownClosed(object sender, EventArgs e)
        {
            int result = 0;
            if (this.rcCountry.SelectedValue == null)
            {
                result = 0;
            }
            else
            {
                result = Convert.ToInt32(this.rcCountry.SelectedValue.ToString());
            }

            if (result != 0)
            {
                dummyTB.Focus();
            }

            if (result == 0)
            {
                // PART_EditableTextBox is the combo's editable text part. If the template lacks
                // it, FindName gives null and the whole reset is skipped.
                var textBox = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
                if (textBox != null)
                {
                    string currentText = textBox.Text;
                    textBox.Text = "";
                    searchtext = null;
                    this.rcCountry.ItemsSource = null;
                    this.rcCountry.SelectedValue = 0;
                    lstCountry = new List<CommonIdModel>();
                    // Focus leaves only when the sender is rcCountry and the combo is not
                    // highlighted.
                    if (((RadComboBox)sender).Name == "rcCountry" && !rcCountry.IsHighlighted)
                    {
                        dummyTB.Focus();
                    }
                }

            }
        }
        /// <summary>
        /// When no country is chosen, a click puts focus in the editable text and the caret at the
        /// end, so the user can keep typing the search. The value is always read from rcCountry,
        /// whichever combo sent the event.
        /// </summary>
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            int result = 0;
            if (this.rcCountry.SelectedValue == null)
            {
                result = 0;
            }
            else
            {
                result = Convert.ToInt32(this.rcCountry.SelectedValue.ToString());
            }

            var comboBox = (RadComboBox)sender;

            var textBox = comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;

            if (textBox != null)
            {
                if (((RadComboBox)sender).Name == "rcCountry")
                {
                    if (result == 0)
                    {
                        textBox.Focus();
                        textBox.SelectionStart = textBox.Text.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Set to null together with the country list whenever the search is reset.
        /// </summary>
        public string searchtext { get; set; }
        /// <summary>
        /// Return closes the list and Up/Down open it for navigation. Any other key runs the search
        /// branches, and only the first matching branch runs. For example, LeftCtrl with an empty
        /// lstCountry is taken by the "nothing cached" branch, so the LeftCtrl branch is reached
        /// only when items are cached. After any non-navigation key the drop-down is opened.
        /// </summary>
        private void rcb2_KeyUp(object sender, KeyEventArgs e)
        {
            var radComboBox = (RadComboBox)sender;
            int iSCountryIdZero = 0;
            if (radComboBox.SelectedValue == null)
            {
                iSCountryIdZero = 0;
            }
            else
            {
                iSCountryIdZero = Convert.ToInt32(radComboBox.SelectedValue.ToString());
            }

            // An unset selection is forced to 0 so later handlers read "none" and not null.
            if (iSCountryIdZero == 0)
            {
                radComboBox.SelectedValue = 0;
            }

            if (e.Key == Key.Return || e.Key == Key.Up || e.Key == Key.Down)
            {

                if (e.Key == Key.Return)
                {
                    radComboBox.IsDropDownOpen = false;
                }
                else
                {
                    radComboBox.IsDropDownOpen = true;
                }
            }
            else
            {

                // Two characters is the point where searching starts, and each key that leaves
                // exactly two characters fetches a fresh list. The wait cursor is shown for the
                // call and cleared afterwards.
                if (radComboBox.Text != null && radComboBox.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstCountry = new List<CommonIdModel>();
                        // The result is bound only when it has items, so an empty match keeps the
                        // earlier items in the drop-down.
                        lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                        if (lstCountry.Count != 0)
                        {
                            radComboBox.ItemsSource = lstCountry;
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (radComboBox.Text != null && (radComboBox.Text.Length > 2) && (e.Key == Key.Back))
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        if (lstCountry != null && lstCountry.Count > 0)
                        {
                            // The query is run again with the cached list passed in. If the count
                            // it returns differs from the cached count (say 3 before and 5 after),
                            // the query is repeated from a new empty list and that result is
                            // bound. If the count is the same, the bound items stay as they are.
                            int previousCount = lstCountry.Count;
                            lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                            if (lstCountry.Count != previousCount)
                            {
                                lstCountry = new List<CommonIdModel>();
                                lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                                if (lstCountry.Count != 0)
                                {
                                    radComboBox.ItemsSource = lstCountry;
                                }
                            }
                        }
                        else
                        {
                            lstCountry = new List<CommonIdModel>();
                            lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                            if (lstCountry.Count != 0)
                            {
                                radComboBox.ItemsSource = lstCountry;
                            }
                        }
                    }

                }

                else if (radComboBox.Text != null && radComboBox.Text.Length > 2 && e.Key != Key.Back && (lstCountry == null || lstCountry.Count == 0))
                {
                    lstCountry = new List<CommonIdModel>();
                    lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                    if (lstCountry.Count != 0)
                    {
                        radComboBox.ItemsSource = lstCountry;
                    }
                }
                else if (radComboBox.Text != null && radComboBox.Text.Length > 2 && e.Key == Key.LeftCtrl)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstCountry = new List<CommonIdModel>();
                        lstCountry = CommonResource.GetAllCountryForDDL(radComboBox.Text, lstCountry);
                        if (lstCountry.Count != 0)
                        {
                            radComboBox.ItemsSource = lstCountry;
                        }
                    }
                }

                else if (radComboBox.Text != null && radComboBox.Text.Length < 1)
                {

                    radComboBox.ItemsSource = null;
                    lstCountry = new List<CommonIdModel>();
                    searchtext = null;
                    radComboBox.SelectedValue = 0;
                    radComboBox.Text = null;
                }
                else if (radComboBox.Text != null && radComboBox.Text.Length == 1)
                {
                    // The text is saved and put back around the reset, so the single typed
                    // character is kept while the list and selection are cleared.
                    var temp = radComboBox.Text;
                    radComboBox.ItemsSource = null;
                    lstCountry = new List<CommonIdModel>();
                    searchtext = null;
                    radComboBox.SelectedValue = 0;
                    radComboBox.Text = temp;
                }

                radComboBox.IsDropDownOpen = true;
            }


            // The caret goes to the end with nothing selected, so the next keystroke adds to the
            // search text and does not replace it.
            var textBox = radComboBox.Template.FindName("PART_EditableTextBox", radComboBox) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
            return;
        }

        /// <summary>
        /// Non-text pastes are ignored. The length checks use only the pasted text, not the text
        /// already in the box. Two or more characters query a local list and bind it without
        /// updating lstCountry. The paste is not cancelled, so the pasted text is still inserted
        /// after this handler.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            var isText = e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true);
            if (!isText) return;

            var cellvalue = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;

            if (cellvalue != null && cellvalue.Length >= 2)
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    List<CommonIdModel> lst = new List<CommonIdModel>();
                    lst = CommonResource.GetAllCountryForDDL(cellvalue, lst);
                    if (lst.Count != 0)
                    {
                        rcCountry.ItemsSource = lst;
                    }
                }
            }
            else if (cellvalue != null && cellvalue.Length < 1)
            {
                this.rcCountry.ItemsSource = null;
                searchtext = null;
                this.rcCountry.SelectedValue = 0;
                rcCountry.Text = null;
            }
            else if (cellvalue != null && cellvalue.Length == 1)
            {
                // The box's text here is still the text from before the paste lands, and that is
                // what is restored.
                var temp = rcCountry.Text;
                this.rcCountry.ItemsSource = null;
                searchtext = null;
                this.rcCountry.SelectedValue = 0;
                rcCountry.Text = temp;
            }

            rcCountry.IsDropDownOpen = true;
            var textBox = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }




        /// <summary>
        /// Does the same reset as the no-selection branch of DropDownClosed, but leaves focus where
        /// it is. Clicking elsewhere with no country chosen throws away the partial search.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            int result = 0;
            if (this.rcCountry.SelectedValue == null)
            {
                result = 0;
            }
            else
            {
                result = Convert.ToInt32(this.rcCountry.SelectedValue.ToString());
            }

            if (result == 0)
            {
                var textBox = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
                if (textBox != null)
                {
                    string currentText = textBox.Text;
                    textBox.Text = "";
                    searchtext = null;
                    this.rcCountry.ItemsSource = null;
                    this.rcCountry.SelectedValue = 0;
                    lstCountry = new List<CommonIdModel>();
                }
            }

        }

        /// <summary>
        /// While the list is closed, Up and Down are swallowed so they don't step the selection
        /// through a closed box. The key-up handler still receives them and opens the list. While
        /// the list is open, Home, Left and Right are stopped from reaching the combo.
        /// </summary>
        private void rcbCountry_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var radComboBox = (RadComboBox)sender;
            if (!radComboBox.IsDropDownOpen)
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
