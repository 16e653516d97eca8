/*
 * Handles input on the new-patient form: it sets the form's defaults, and its key, paste and mouse
 * handlers limit when the client and vet dropdowns (Telerik RadComboBox) ask the server for
 * matches, so a lookup does not run on every keystroke. InitView must run first: it sets the
 * default buttons, calls OnClientTypeChange and ConnectEvents, and then binds a
 * NewPatientViewModel built around a fresh Patient. rcb_KeyUp, OnPaste and Window_MouseUp share
 * the cached lstClient list, and they clear it when the search is reset. The searchtext property
 * is shared by every handler that touches it, so a value left by one dropdown affects the skip
 * check in the others.
 */
using EVVETIA.Win.ViewModels.Base.Interface;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _NewPatient.xaml
    /// </summary>
    public partial class _NewPatient : UserControl, IGenericView
    {
        /// <summary>
        /// The view model is built around a new, empty Patient. The cast on the line after the
        /// assignment reads back the object just assigned, so the view model gets a reference to
        /// this view.
        /// </summary>
        private void InitView()
        {
            // IsDefault makes a button respond to the Enter key.
            btnCanine.IsDefault = true;
            btnMale.IsDefault = true;

            OnClientTypeChange();
            ConnectEvents();

            var patient = new Models.Patient();
            DataContext = new NewPatientViewModel(patient);
            (DataContext as NewPatientViewModel).View = this;
        }

        /// <summary>
        /// MessageBox.Show is modal and blocks the caller until the user closes the box.
        /// </summary>
        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// Removes any tooltip and border colour set on the name box before, so it looks normal
        /// again while the user edits it.
        /// </summary>
        private void txtName_GotFocus(object sender, RoutedEventArgs e)
        {
            txtName.ToolTip = null;
            this.txtName.BorderBrush = Brushes.LightBlue;
        }

        /// <summary>
        /// Every key press is marked handled in the preview phase, so no text can be typed into the
        /// date-of-birth box. Its value can change only through input that is not the keyboard.
        /// </summary>
        private void txtDOB_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        #region Common Combobox implementation for restricting data retrieval on every character
        /// <summary>
        /// Holds the last search text. Oldrcb_KeyUp and ref_KeyUp use it to skip repeat loads, and
        /// the clearing paths set it back to null.
        /// </summary>
        public string searchtext { get; set; }

        /// <summary>
        /// Works for any RadComboBox that raises it. Return closes the dropdown and Up or Down open
        /// it. Any other key may refresh the list from the server, depending on the text length,
        /// the key and whether lstClient already holds results. In every case the caret is then
        /// moved to the end of the text.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            var client = (RadComboBox)sender;
            // A null SelectedValue is treated as Guid.Empty. Any other value is parsed from its
            // string form.
            Guid id = client.SelectedValue == null ? System.Guid.Empty : new System.Guid(client.SelectedValue.ToString());
            if (id == System.Guid.Empty)
            {
                client.SelectedValue = System.Guid.Empty;
            }
            if (e.Key == Key.Return
            || e.Key == Key.Up
            || e.Key == Key.Down)
            {
                if (e.Key == Key.Return)
                {
                    client.IsDropDownOpen = false;
                }
                else
                {
                    client.IsDropDownOpen = true;
                }
            }
            else
            {

                // Reaching exactly two characters always starts a fresh lookup. For example,
                // typing "s" and then "m" fetches the clients that match "sm". The wait cursor is
                // shown only around this branch.
                if (client.Text != null && client.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                        // ItemsSource is replaced only when the lookup returned rows, so an empty
                        // result leaves the earlier items in the list.
                        if (lstClient.Count != 0)
                        {
                            client.ItemsSource = (lstClient);
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (client.Text != null && client.Text.Length > 2 && e.Key == Key.Back)
                {

                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        if (lstClient != null && lstClient.Count > 0)
                        {
                            // The cached list is passed into the call, and its count is compared
                            // before and after. For example, if 10 rows were cached and 6 come
                            // back, the counts differ, so a lookup into a new empty list replaces
                            // ItemsSource. If the count is the same, the items on display stay as
                            // they are.
                            var previousCount = lstClient.Count;
                            lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                            if (previousCount != lstClient.Count)
                            {
                                lstClient = new List<CommonModel>();
                                lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                                if (lstClient.Count != 0)
                                {
                                    client.ItemsSource = (lstClient);
                                }
                            }
                        }
                        else
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                            if (lstClient.Count != 0)
                            {
                                client.ItemsSource = (lstClient);
                            }
                        }
                    }
                }
                else
                {
                    // Keys other than Backspace on text longer than two characters fetch only when
                    // nothing is cached. An example is after the list was cleared. If rows are
                    // already cached, the list is left alone.
                    if (client.Text != null && client.Text.Length > 2 && e.Key != Key.Back
                        && (lstClient == null || lstClient.Count == 0))
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                        if (lstClient.Count != 0)
                        {
                            client.ItemsSource = (lstClient);
                        }
                    }
                    else if (client.Text != null && client.Text.Length > 2 && e.Key == Key.LeftCtrl)
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsForDDL(client.Text, lstClient);
                            if (lstClient.Count != 0)
                            {
                                client.ItemsSource = (lstClient);
                            }
                        }
                    }
                    else if (client.Text != null && client.Text.Length < 1)
                    {
                        client.ItemsSource = (null);
                        lstClient = new List<CommonModel>();
                        searchtext = null;
                        client.SelectedValue = System.Guid.Empty;
                        client.Text = null;
                    }
                    else if (client.Text != null && client.Text.Length == 1)
                    {
                        // The text is saved and written back after the selection is reset, so the
                        // single typed character stays in the box.
                        string existText = client.Text;
                        client.ItemsSource = (null);
                        lstClient = new List<CommonModel>();
                        searchtext = null;
                        client.SelectedValue = System.Guid.Empty;
                        client.Text = existText;
                    }
                }
                // The dropdown opens after every key that is not Return, Up or Down, including the
                // paths that cleared the list.
                client.IsDropDownOpen = true;
            }

            // The Telerik editable text part is null if the template has no such part. With no
            // selection and the caret at the end, the next keystroke adds to the text and does not
            // replace it.
            var textBox = client.Template.FindName("PART_EditableTextBox", client) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }

        /// <summary>
        /// Always acts on rcbClient, whatever the sender. A paste with no Unicode text is ignored.
        /// The paste itself is never cancelled, so the text is still inserted after this handler
        /// runs.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                return;
            }
            string clientname = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;

            #region Client Search
            // The lookup uses only the pasted text and not the text already in the box. For
            // example, pasting "cd" into "ab" searches for "cd". Unlike rcb_KeyUp, this branch
            // does not fill lstClient.
            if (clientname != null && clientname.Length >= 2)
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    List<CommonModel> lstCommonModel = new List<CommonModel>();
                    lstCommonModel = CommonResource.GetAllClientsForDDL(clientname, lstCommonModel);
                    if (lstCommonModel.Count != 0)
                    {
                        rcbClient.ItemsSource = (lstCommonModel);
                    }
                }
            }
            else if (clientname != null && clientname.Length < 1)
            {
                rcbClient.ItemsSource = (null);
                searchtext = null;
                rcbClient.SelectedValue = System.Guid.Empty;
                rcbClient.Text = null;
            }
            else if (clientname != null && clientname.Length == 1)
            {
                // Keeps the text the box held before the paste while the items, searchtext and
                // selection are reset.
                string existText = rcbClient.Text;
                rcbClient.ItemsSource = (null);
                searchtext = null;
                rcbClient.SelectedValue = System.Guid.Empty;
                rcbClient.Text = existText;
            }
            #endregion
            // Opens the dropdown even when no lookup ran or it found nothing.
            rcbClient.IsDropDownOpen = true;
            var textBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }

        /// <summary>
        /// A mouse-up with no client chosen empties the editable text, searchtext, items and cache,
        /// so typed text cannot remain without a matching selection.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Guid id = rcbClient.SelectedValue == null ? System.Guid.Empty : new System.Guid(rcbClient.SelectedValue.ToString());
            if (id == System.Guid.Empty)
            {
                var textBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (textBox != null)
                {
                    var existText = textBox.Text;
                    textBox.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = (null);
                    rcbClient.SelectedValue = System.Guid.Empty;
                    this.lstClient = new List<CommonModel>();
                }
            }
        }

        /// <summary>
        /// Marking KeyDown handled does not stop the KeyUp event. So Up or Down on a closed
        /// dropdown does not move the selection, but a KeyUp handler such as rcb_KeyUp still
        /// receives the key.
        /// </summary>
        private void rcbClient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadComboBox comboBox = (RadComboBox)sender;
            if (!comboBox.IsDropDownOpen)
            {
                if (e.Key == Key.Down || e.Key == Key.Up) //Just to restrict Up & Down Key 
                {
                    e.Handled = true;
                    return;
                }
            }
            if (comboBox.IsDropDownOpen)
            {
                // While the list is open, Home, Left and Right are swallowed and do not reach the
                // combo box.
                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)  //Like Client add popup is open does not matter these key press
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// An older form of the client lookup. At exactly two characters it calls the client
        /// dropdown route directly through APIHelper. It skips the load when searchtext already
        /// contains the current text.
        /// </summary>
        private void Oldrcb_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox client = (RadComboBox)sender;
            if (e.Key == Key.Return)
            {
                client.IsDropDownOpen = false;
            }
            else
            {
                if (client.Text != null && client.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Mouse.OverrideCursor = Cursors.Wait;
                    bool dataload = true;
                    // For example, if searchtext is "sm" and the text returns to "sm", Contains is
                    // true, so no load happens. If the text is "sx", searchtext becomes "sx" and a
                    // load runs.
                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(client.Text))
                        {
                            dataload = false;
                        }
                        else
                        {
                            searchtext = client.Text;
                        }

                    }
                    else
                    {
                        searchtext = client.Text;
                    }
                    if (dataload)
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            // The ExpandoObject carries a single nameFilter member, which is sent
                            // as the query filter.
                            dynamic nameFilter = new ExpandoObject();
                            nameFilter.nameFilter = client.Text;
                            // Backspace that brings the text down to two characters updates
                            // searchtext but makes no call, so the current items stay.
                            if (e.Key != Key.Back)
                            {
                                dynamic lstCommonModel = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_CLIENT_DDL, SourceIdenfifier.EVVETIA, nameFilter);
                                client.ItemsSource = (lstCommonModel);
                            }
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (client.Text != null && client.Text.Length < 1)
                {
                    client.ItemsSource = (null);
                    client.SelectedValue = System.Guid.Empty;
                    searchtext = null;
                    client.Text = null;
                }
                else if ((client.Text != null && client.Text.Length == 1) && e.Key == Key.Back)
                {
                    string existText = client.Text;
                    client.ItemsSource = (null);
                    searchtext = null;
                    client.SelectedValue = System.Guid.Empty;
                    client.Text = existText;
                }
                client.IsDropDownOpen = true;
            }

            var textBox = client.Template.FindName("PART_EditableTextBox", client) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }

        /// <summary>
        /// The same skip-or-load pattern as Oldrcb_KeyUp, but for the referring-vet lookup, and it
        /// triggers at one character. Because it shares searchtext, a value of "sm" left by the
        /// client box makes the first "s" typed here match Contains, and no load runs.
        /// </summary>
        private void ref_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox client = (RadComboBox)sender;
            if (e.Key == Key.Return)
            {
                client.IsDropDownOpen = false;
            }
            else
            {
                if (client.Text != null && client.Text.Length == 1)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Mouse.OverrideCursor = Cursors.Wait;
                    bool dataload = true;
                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(client.Text))
                        {
                            dataload = false;
                        }
                        else
                        {
                            searchtext = client.Text;
                        }
                    }
                    else
                    {
                        searchtext = client.Text;
                    }
                    if (dataload)
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            // The filter asks for referring vets, sets isActive to false and sends
                            // an empty vetId together with the typed name.
                            dynamic nameFilter = new ExpandoObject();
                            ListCommonModel Statuslist = new ListCommonModel();
                            nameFilter.isReferring = true;
                            nameFilter.isActive = false;
                            nameFilter.vetId = System.Guid.Empty;
                            nameFilter.nameFilter = client.Text;
                            if (e.Key != Key.Back)
                            {
                                dynamic lstCommonModel = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.EVVETIA, nameFilter);
                                client.ItemsSource = (lstCommonModel);
                            }
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (client.Text != null && client.Text.Length < 1)
                {
                    client.ItemsSource = (null);
                    client.SelectedValue = System.Guid.Empty;
                    searchtext = null;
                    client.Text = null;
                }
                else if ((client.Text != null && client.Text.Length == 1) && e.Key == Key.Back)
                {
                    string existText = client.Text;
                    client.ItemsSource = (null);
                    searchtext = null;
                    client.SelectedValue = System.Guid.Empty;
                    client.Text = existText;
                }
                client.IsDropDownOpen = true;
            }

            var textBox = client.Template.FindName("PART_EditableTextBox", client) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }

        /// <summary>
        /// Runs no lookup. It only opens or closes the dropdown and moves the caret to the end, as
        /// in the other handlers.
        /// </summary>
        private void rcDefaultVet_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox client = (RadComboBox)sender;
            if (e.Key == Key.Return)
            {
                client.IsDropDownOpen = false;
            }
            else
            {
                client.IsDropDownOpen = true;
            }

            var textBox = client.Template.FindName("PART_EditableTextBox", client) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }
        #endregion

        private void chkDisplayAlert_Checked(object sender, RoutedEventArgs e)
        {
            // This is the only place shown where txtAlert becomes visible.
            txtAlert.Visibility = Visibility.Visible;
        }

        private void chkDisplayAlert_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the alert box's layout space, unlike Collapsed.
            txtAlert.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// With no connection, the box is cleared and the input is rejected. Otherwise each piece
        /// of text input is accepted only if every character is an ASCII letter or digit, because
        /// the pattern is anchored at both ends. For example, "A7" passes and "-" is rejected.
        /// </summary>
        private void txtCastorID_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                tb.Text = string.Empty;
                e.Handled = true;
                return;
            }
            var regex = new Regex(@"^[a-zA-Z0-9]+$");
            e.Handled = !regex.IsMatch(e.Text);
        }
    }
}
