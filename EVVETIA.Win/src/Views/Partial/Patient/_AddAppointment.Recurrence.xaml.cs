/*
 * Event handlers for the appointment form's duration pickers, date field, referring-vet search
 * box, recurrence section and notes box, reading and writing the named controls directly. The
 * recurrence radio buttons switch which pattern panel is visible, and btnRecurrence swaps grid row
 * heights between the date/time area and the recurrence area, resetting every recurrence input on
 * each toggle. The referring-vet combo calls the API when its text reaches two characters, keeping
 * the last query in searchtext to skip repeats. Inserting a date into the notes depends on isFocus
 * being set by txtNotes_GotFocus before the button is clicked.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EVVETIA.Objects.Models;
using Telerik.Windows.Controls;
using System.Text.RegularExpressions;
using System.Diagnostics;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Enums;
using EVVETIA.Objects.Constants;
using System.Linq.Expressions;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using System.Windows.Resources;
using EVVETIA.Objects.Helpers;
using CheckBox = System.Windows.Controls.CheckBox;
using Image = System.Windows.Controls.Image;
using RadioButton = System.Windows.Controls.RadioButton;
using Card = System.Windows.Controls.Border;


namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAppointment.xaml
    /// </summary>
    public partial class _AddAppointment : UserControl, IGenericView
    {
        /// <summary>
        /// Clears the error label, then adjusts the minute picker from the hour picker's text and
        /// the sender's text. With hour "00" and sender "00", minutes are forced to "30", so the
        /// duration is never zero. With hour "All Day" and sender "All Day", minutes become "00"
        /// and are locked. Any other hour re-enables the minute picker.
        /// </summary>
        private void rcalMinDur_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lblerror.Content = string.Empty;   
            if (rcalHourDur.Text == "00")
            {
                if (((RadComboBox)sender).Text == "00")
                {
                    rcalMinDur.SelectedItem = "30";
                    rcalMinDur.IsEnabled = true;
                    e.Handled = true;
                    return;
                }
            }
            else if (rcalHourDur.Text == "All Day")
            {
                if (((RadComboBox)sender).Text == "All Day")
                {
                    rcalMinDur.SelectedItem = "00";
                    rcalMinDur.IsEnabled = false;
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                rcalMinDur.IsEnabled = true;
            }
        }

        /// <summary>
        /// Every key press is swallowed, so the date can only be picked from the calendar.
        /// </summary>
        private void rcalDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true; // disabling manual entry of date
        }
        /// <summary>
        /// Enter closes the dropdown and any other key opens it, so matches stay visible while
        /// typing.
        /// </summary>
        private void rcbComman_KeyUp(object sender, KeyEventArgs e)
        {
            var rcb = (RadComboBox)sender;

            if (e.Key == Key.Return)
            {
                rcb.IsDropDownOpen = false;
            }
            else
            {
                rcb.IsDropDownOpen = true;
            }
            // FindName returns null if the template has no editable text box, hence the check. The
            // caret moves to the end with no selection, so the next keystroke appends to the text.
            TextBox tb = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (tb != null)
            {
                tb.SelectionLength = 0;
                tb.SelectionStart = tb.Text.Length;
                tb.Focus();
            }

        }

        /// <summary>
        /// Enter closes the list and clears the email and phone labels, but not the practice label.
        /// </summary>
        private void ref_KeyUp(object sender, KeyEventArgs e)
        {
            var rcb = (RadComboBox)sender;
            if (e.Key == Key.Return)
            {
                rcb.IsDropDownOpen = false;
                lblReferringEmailDisplay.Text = null;
                lblRefvetPhoneDisplay.Content = null;
            }
            else
            {
                // A request is made only when the text is exactly two characters long; typing a
                // third character sends no new query.
                if (rcb.Text != null && rcb.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    bool isSearching = true;
                    // If the stored query already contains the current text, no request is sent.
                    // Example: searchtext "ab", user deletes back to "ab", so no call; new text
                    // "ac", so searchtext becomes "ac" and a call is made.
                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(rcb.Text))
                        {
                            isSearching = false;
                        }
                        else
                        {
                            searchtext = rcb.Text;
                        }
                    }
                    else
                    {
                        searchtext = rcb.Text;
                    }

                    if (isSearching)
                    {
                        // With no connection, a notice is shown and the list is left unchanged.
                        if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();

                        }
                        else
                        {
                            // Query built as a dynamic object: referring vets only, isActive
                            // false, no specific vet id, and the two typed characters as the name
                            // filter.
                            dynamic search = new ExpandoObject();
                            ListCommonModel md = new ListCommonModel();

                            search.isReferring = true;
                            search.isActive = false;
                            search.vetId = Guid.Empty;
                            search.nameFilter = rcb.Text;
                            // On Backspace no request is sent, although searchtext has already
                            // been updated above.
                            if (e.Key != Key.Back)
                            {
                                // The response is bound straight to the combo. The email, phone
                                // and practice labels are cleared because the earlier selection no
                                // longer applies.
                                dynamic response = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.APP, search);
                                rcb.ItemsSource = response;
                                lblReferringEmailDisplay.Text = null;
                                lblRefvetPhoneDisplay.Content = null;
                                lblReferringVetPractice.Content = null;
                            }
                        }
                    }


                    Mouse.OverrideCursor = null;


                }
                else if (rcb.Text != null && rcb.Text.Length < 1)
                {
                    lblReferringEmailDisplay.Text = null;
                    lblRefvetPhoneDisplay.Content = null;
                    lblReferringVetPractice.Content = null;
                    rcb.ItemsSource = null;
                    rcb.SelectedValue = Guid.Empty;
                    searchtext = null;
                    rcb.Text = null;
                }
                else if (rcb.Text != null && rcb.Text.Length == 1 && e.Key == Key.Back)
                {
                    // stopping search on back key, searching will happen automatically for 1 character
                    var _s = rcb.Text;
                    rcb.ItemsSource = null;
                    searchtext = null;
                    rcb.SelectedValue = Guid.Empty;
                    // Puts back the single typed character after the list and selection resets
                    // above.
                    rcb.Text = _s;

                }
                // Reopened for every non-Enter key, including after the resets above.
                rcb.IsDropDownOpen = true;
            }

            TextBox tb = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (tb != null)
            {
                tb.SelectionLength = 0;
                tb.SelectionStart = tb.Text.Length;
                tb.Focus();
            }
        }

        /// <summary>
        /// Expects the hyperlink's first logical child to be an InlineUIContainer holding a
        /// TextBlock, whose text becomes the address in a mailto URI.
        /// </summary>
        private void btnLink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {

            // Get the TextBlock from the Hyperlink's logical children.
            TextBlock linkText = (TextBlock)LogicalTreeHelper.GetChildren(sender as Hyperlink).Cast<InlineUIContainer>().FirstOrDefault().Child;

            // Build a mailto URI.
            string uri = "mailto:" + linkText.Text;

            // Start the mail app.
            try
            {
                Process.Start(uri);
            }
            catch
            {
                // Any exception from starting the mail handler shows this same message.
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");

                // An error occurred, possibly because there's no mail app 
                // installed on the machine.
            }


        }

        /// <summary>
        /// The Daily, Weekly and Monthly handlers each show one recurrence panel and collapse the
        /// other two.
        /// </summary>
        private void rbtnDaily_Click(object sender, RoutedEventArgs e)
        {
            stkpDailyrecurrence.Visibility = System.Windows.Visibility.Visible;
            stkpWeeklyrecurrence.Visibility = System.Windows.Visibility.Collapsed;
            stkpMonthlyrecurrence.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void rbtnWeekly_Click(object sender, RoutedEventArgs e)
        {
            stkpDailyrecurrence.Visibility = System.Windows.Visibility.Collapsed;
            stkpWeeklyrecurrence.Visibility = System.Windows.Visibility.Visible;
            stkpMonthlyrecurrence.Visibility = System.Windows.Visibility.Collapsed;

        }

        private void rbtnMonthly_Click(object sender, RoutedEventArgs e)
        {
            stkpDailyrecurrence.Visibility = System.Windows.Visibility.Collapsed;
            stkpWeeklyrecurrence.Visibility = System.Windows.Visibility.Collapsed;
            stkpMonthlyrecurrence.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The Every and WeekDay options are kept exclusive by hand; choosing WeekDay also clears
        /// the interval box.
        /// </summary>
        private void rbtnEvery_Click(object sender, RoutedEventArgs e)
        {
            rbtnEvery.IsChecked = true;
            rbtnWeekDay.IsChecked = false;
        }

        private void rbtnWeekDay_Click(object sender, RoutedEventArgs e)
        {
            rbtnEvery.IsChecked = false;
            rbtnWeekDay.IsChecked = true;
            txtevery.Text = string.Empty;
        }

        /// <summary>
        /// Day mode clears the "The" mode inputs; SelectedIndex -1 leaves both combos with no
        /// selection.
        /// </summary>
        private void rbtnDay_Click(object sender, RoutedEventArgs e)
        {
            rbtnDay.IsChecked = true;
            rbtnThe.IsChecked = false;
            rcbWeekDay.SelectedIndex = -1;
            rcbWeekType.SelectedIndex = -1;
            txtweekMonth.Text = string.Empty;
        }

        /// <summary>
        /// "The" mode selects the first item of each combo and clears the Day mode boxes.
        /// </summary>
        private void rbtnThe_Click(object sender, RoutedEventArgs e)
        {
            rbtnDay.IsChecked = false;
            rbtnThe.IsChecked = true;
            rcbWeekDay.SelectedIndex = 0;
            rcbWeekType.SelectedIndex = 0;
            txtday.Text = string.Empty;
            txtMonth.Text = string.Empty;
        }


        /// <summary>
        /// IsDefault on the button is used as the open/closed flag for the recurrence section.
        /// </summary>
        private void btnRecurrence_Click(object sender, RoutedEventArgs e)
        {
            btnRecurrence.IsBackgroundVisible = false;
            if (((Button)sender).IsDefault == true)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }


            // Open: the recurrence row takes all star space and the date/time row drops to 0
            // pixels; closed is the reverse.
            if (btnRecurrence.IsDefault == true)
            {
                rowRecurrence.Height = new GridLength(1, GridUnitType.Star);
                rowDateTime.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                rowRecurrence.Height = new GridLength(0, GridUnitType.Pixel);
                rowDateTime.Height = new GridLength(1, GridUnitType.Star);
            }


            // Reset other values when toggling.
            stkpDailyrecurrence.Visibility = Visibility.Visible;
            stkpWeeklyrecurrence.Visibility = Visibility.Collapsed;
            stkpMonthlyrecurrence.Visibility = Visibility.Collapsed;

            // Opening and closing both restore the defaults: Daily, Day mode, Every, End after,
            // with the end date disabled and blank.
            rcbWeekDay.SelectedIndex = -1;
            rcbWeekType.SelectedIndex = -1;
            txtevery.Text = string.Empty;
            txtRecurevery.Text = string.Empty;
            txtday.Text = string.Empty;
            txtMonth.Text = string.Empty;
            txtoccurrences.Text = string.Empty;
            rbtnDaily.IsChecked = true;
            rbtnWeekly.IsChecked = false;
            rbtnMonthly.IsChecked = false;
            rbtnDay.IsChecked = true;
            rbtnThe.IsChecked = false;
            rbtnEvery.IsChecked = true;
            rbtnWeekDay.IsChecked = false;
            rbtnEndAfter.IsChecked = true;
            rbtnEndBy.IsChecked = false;
            rcalDailyEndDate.IsEnabled = false;
            rcalDailyEndDate.DateTimeText = null;


        }

        /// <summary>
        /// Rejects "0" as the first character of an empty box, so values never start with zero.
        /// Other input passes only if it matches the regex, which needs a leading digit; for single
        /// typed characters only digits get through. Example: "0" into empty box rejected, "5"
        /// accepted, "." rejected.
        /// </summary>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var reg = new Regex("^[0-9]([.,][0-9]{1,3})?$");
            if (e.Text.StartsWith("0") && ((TextBox)sender).Text == "")
            {
                e.Handled = true;
                return;
            }
            e.Handled = !reg.IsMatch(e.Text);
        }


        /// <summary>
        /// End after disables the end date and clears it.
        /// </summary>
        private void rbtnEndAfter_Click(object sender, RoutedEventArgs e)
        {
            rbtnEndAfter.IsChecked = true;
            rbtnEndBy.IsChecked = false;
            rcalDailyEndDate.IsEnabled = false;
            rcalDailyEndDate.DateTimeText = null;
        }

        /// <summary>
        /// End by only enables the end date picker and leaves it empty.
        /// </summary>
        private void rbtnEndBy_Click(object sender, RoutedEventArgs e)
        {
            rbtnEndAfter.IsChecked = false;
            rbtnEndBy.IsChecked = true;
            rcalDailyEndDate.IsEnabled = true;
        }

       
        /// <summary>
        /// Inserts the formatted date at the caret only after the notes box has had focus. Example:
        /// text "abc", caret 1, gives "a" + date + "bc". isFocus is reset, so another insert needs
        /// the notes box focused again.
        /// </summary>
        private void btnInsertDateTime_Click(object sender, RoutedEventArgs e)
        {
            string _DateDisplay = string.Empty;
            if (isFocus)
            {

                _DateDisplay = CommonResource.DateDisplayString();
                _DateDisplay = txtNotes.Text.Insert(txtNotes.CaretIndex, _DateDisplay);
                txtNotes.Text = _DateDisplay;
                isFocus = false;

            }
            else
            {
                this.AlertConfirm("Please place cursor in the text field where\n you want to insert the DateTime.", string.Empty, false);
            }



        }
        public bool AlertConfirm(string message, string property, bool iscancel = false)
        {


            // Message and property are joined into a single line of dialog text.
            frmAllertConfirmFor_OK Confirm = new frmAllertConfirmFor_OK("EVVETIA Notice", string.Concat(message, property), iscancel);

            // Returns true only when the dialog result's string form is exactly "OK".
            return (Confirm.ShowDialog().ToString() == "OK") ? true : false;
        }

        private void txtNotes_GotFocus(object sender, RoutedEventArgs e)
        {
            // Nothing here clears the flag on lost focus; it stays set until a date is inserted.
            isFocus = true;
        }
    }
}
