/*
 * Runs the owner (client) search box on the add-appointment screen. Typing or pasting at least two
 * characters fetches matching clients through CommonResource.GetAllClientsForDDL and binds them to
 * rcbClient. Leaving the box, clicking elsewhere or clearing the text with no owner chosen resets
 * the search state: lstClient, searchtext, the item source and the email/phone labels. Choosing an
 * owner loads that owner's patients into rcbPatient. The file also fills the header with the
 * practice name, a greeting and a logo that has a fallback image, and appends messages to a local
 * error file.
 */
using System;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Collections.Generic;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using Telerik.Windows.Data;
using System.Windows.Input;
using System.Dynamic;
using b = System.Windows.Controls;
using System.IO.Packaging;
using System.Drawing.Imaging;
using EVVETIA.Objects.Models.Admin;
using System.Runtime.InteropServices;
using Ionic.Zip;
using Control = System.Windows.Controls.Control;
using System.Windows.Documents;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels;

namespace EVVETIA.Win.Views.Partial.Patient
{
    public partial class _AddAppointment : UserControl, IGenericView
    {
        #region Event
        /// <summary>
        /// Only the clicked box's own selection is checked, even though both selections are read.
        /// When that box is empty, the caret goes to the end of its text so a click lets typing
        /// continue the search instead of selecting or replacing text.
        /// </summary>
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A selected value must be a Guid or a string that parses as one, since it goes
            // through ToString into new Guid. A null value counts as no selection and becomes
            // Guid.Empty.
            var selectedClientId = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            var selectedPatientId = rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(rcbPatient.SelectedValue.ToString());
            var rcbSender = (RadComboBox)sender;
            // PART_EditableTextBox is the template part that holds the typed text. FindName gives
            // null when the template has no such part, and then nothing happens.
            var _editableTextBox = rcbSender.Template.FindName("PART_EditableTextBox", rcbSender) as TextBox;
            if (_editableTextBox != null)
            {
                if (rcbSender.Name == "rcbClient" && selectedClientId == Guid.Empty)
                {
                    _editableTextBox.Focus();
                    _editableTextBox.SelectionStart = _editableTextBox.Text.Length;
                }
                else if (rcbSender.Name == "rcbPatient" && selectedPatientId == Guid.Empty)
                {
                    _editableTextBox.Focus();
                    _editableTextBox.SelectionStart = _editableTextBox.Text.Length;
                }
            }
        }
        /// <summary>
        /// With an owner chosen, focus moves off the box to dummyTB. With none chosen, the typed
        /// search text is wiped so a half-typed name does not stay in the box as if it had been
        /// picked.
        /// </summary>
        private void DropDownClosed(object sender, EventArgs e)
        {
            var selectedClientId = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            if (selectedClientId != Guid.Empty)
            {
                dummyTB.Focus();
            }
            if (selectedClientId == Guid.Empty)
            {
                var _editableTextBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (_editableTextBox != null)
                {
                    var searchText = _editableTextBox.Text;
                    _editableTextBox.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = null;
                    // Selection is reset to Guid.Empty rather than null. The reads in this file
                    // treat both values as no selection.
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                    // Focus leaves only when the mouse is not over the owner box. This lets the
                    // user click back into the box without it losing focus.
                    if (((RadComboBox)sender).Name == "rcbClient" && !rcbClient.IsHighlighted)
                    {
                        dummyTB.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// The patient box offers the patients of the owner chosen (none while no owner is).
        /// </summary>
        private void rcbClient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            rcbPatient.ItemsSource = rcbClient.SelectedItem is CommonModel owner ? CommonResource.GetPatientListByClientId(owner.ID) : null;
        }
        #endregion

        #region Set Logo
        /// <summary>
        /// The practice name prefers currentUser.PracticeName and falls back to the name on its
        /// nested CurrentUser. For the logo, the practice logo file is used if its path is set and
        /// the file exists. Otherwise System\pawlogo.jpg under BasePath is used if that file
        /// exists. If neither exists, imgLogo keeps its current source.
        /// </summary>
        public void SetLogo()
        {
            txbPracticeName.Text = currentUser.PracticeName == null ? currentUser.CurrentUser.PracticeName : currentUser.PracticeName;
            // Application.Current.Properties["UserSetting"] must hold a UserSetting. The "as" cast
            // gives null for any other value, and the member access on it would then throw.
            txbUserName.Text = "Welcome  " + ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser.Title) + " " + ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).FirstName + " " + ((Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser).LastName;
            var imgPath = currentUser.PracticeLogoFilePath;
            string str = Path.Combine(currentUser.BasePath, @"System\pawlogo.jpg");
            if (!string.IsNullOrEmpty(imgPath))
            {
                // The Image element only carries the bitmap. Its Source is what gets copied to
                // imgLogo.
                Image img = new Image();
                Uri uri = new Uri(imgPath, UriKind.RelativeOrAbsolute);
                if (File.Exists(imgPath))
                {

                    img.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
                    imgLogo.Source = img.Source;
                }
                else
                {
                    if (File.Exists(str))
                    {
                        img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(str, UriKind.RelativeOrAbsolute));
                        imgLogo.Source = img.Source;
                    }
                }
            }
            else
            {
                if (File.Exists(str))
                {
                    Image img = new Image();
                    img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(str, UriKind.RelativeOrAbsolute));
                    imgLogo.Source = img.Source;
                }
            }
        }
        #endregion

        #region Log
        /// <summary>
        /// Appends a line to Errors.txt under LocalApplicationData\EVVETIA, creating the file if
        /// needed. The page tag written is CalendarView, whatever screen calls it.
        /// </summary>
        private void log(string message)
        {
            // The EVVETIA folder must already exist, because StreamWriter creates the file but not
            // missing directories. The true argument makes it append.
            using (StreamWriter writer = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA").Trim() + "\\Errors.txt", true))
            {
                // The message runs straight into "Time:" and "Page:" with no separator. The time
                // is written in the current culture's format.
                writer.WriteLine(message + "Time:" + (DateTime.Now).ToString() + "Page:CalendarView");
            }
        }
        #endregion
        public void ShowMessage(string message)
        {
        }
     
        /// <summary>
        /// Holds the last query text. rcb_KeyUp and the reset paths only ever set it to null.
        /// Oldrcb_KeyUp reads it to skip fetching the same two-character query again.
        /// </summary>
        public string searchtext { get; set; }
        /// <summary>
        /// Return closes the list and Up/Down open it. Any other key may trigger a search,
        /// depending on text length and key, and then opens the list. After every key the caret is
        /// moved to the end of the text.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            var rcbSender = (RadComboBox)sender;
            // The sender must be a RadComboBox, or the cast throws.
            var selectedClientId = rcbSender.SelectedValue == null ? Guid.Empty : new Guid(rcbSender.SelectedValue.ToString());
            if (selectedClientId == Guid.Empty)
            {
                rcbSender.SelectedValue = Guid.Empty;
            }
            if (e.Key == Key.Return || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (e.Key == Key.Return)
                {
                    lblEmailDisplay.Text = null;
                    lblPhoneDisplay.Text = null;
                    rcbSender.IsDropDownOpen = false;
                }
                else
                {
                    rcbSender.IsDropDownOpen = true;
                }
            }
            else
            {
                // Two characters is where searching starts. For example, typing "Sm" fetches
                // clients but "S" does not. The wait cursor covers the call, because its list is
                // used directly and the UI waits for it.
                if (rcbSender.Text != null && rcbSender.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstClient = new List<EVVETIA.Objects.Models.CommonModel>();
                        // A fresh empty list is passed in, and the returned list replaces
                        // lstClient. This is the cache that the longer-text branches below check.
                        lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                        // An empty result leaves the previous ItemsSource bound, so the list still
                        // shows the last matches.
                        if (lstClient.Count != 0)
                        {
                            lblEmailDisplay.Text = null;
                            lblPhoneDisplay.Text = null;
                            rcbSender.ItemsSource = lstClient;
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (rcbSender.Text != null && rcbSender.Text.Length > 2 && e.Key == Key.Back)
                {
                    // Backspace at three or more characters makes the query shorter, so more
                    // clients may match.
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        if (lstClient != null && lstClient.Count > 0)
                        {
                            // The cached list is passed with the shorter text, and the result
                            // count is compared with the old one. For example, if "Smit" gave 5
                            // and the call on "Smi" gives 8, a second call with an empty list is
                            // made and bound. Equal counts keep the current binding.
                            int previousCount = lstClient.Count;
                            lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                            if (previousCount != lstClient.Count())
                            {
                                lstClient = new List<CommonModel>();
                                lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                                if (lstClient.Count != 0)
                                {
                                    lblEmailDisplay.Text = null;
                                    lblPhoneDisplay.Text = null;
                                    rcbSender.ItemsSource = lstClient;
                                }
                            }
                        }
                        else
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                            if (lstClient.Count != 0)
                            {
                                lblEmailDisplay.Text = null;
                                lblPhoneDisplay.Text = null;
                                rcbSender.ItemsSource = lstClient;
                            }
                        }
                    }
                }
                else
                {
                    // With more than two characters and nothing cached, any key except Backspace
                    // fetches. This covers text that got past two characters without a search,
                    // such as fast typing.
                    if (rcbSender.Text != null && rcbSender.Text.Length > 2 && e.Key != Key.Back && (lstClient == null || lstClient.Count == 0))
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                        if (lstClient.Count != 0)
                        {
                            lblEmailDisplay.Text = null;
                            lblPhoneDisplay.Text = null;
                            rcbSender.ItemsSource = lstClient;
                        }
                    }
                    else if (rcbSender.Text != null && rcbSender.Text.Length > 2 && e.Key == Key.LeftCtrl)
                    {
                        // This branch is reached only when lstClient already holds results,
                        // because the empty case is taken just above. So LeftCtrl forces a fresh
                        // fetch for the current text.
                        if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsForDDL(rcbSender.Text, lstClient);
                            if (lstClient.Count != 0)
                            {
                                lblEmailDisplay.Text = null;
                                lblPhoneDisplay.Text = null;
                                rcbSender.ItemsSource = lstClient;
                            }
                        }
                    }
                    else if (rcbSender.Text != null && rcbSender.Text.Length < 1)
                    {
                        // Emptied text resets selection, labels, cache and searchtext. Null text
                        // matches none of these branches.
                        rcbSender.ItemsSource = null;
                        lblEmailDisplay.Text = null;
                        lblPhoneDisplay.Text = null;
                        lstClient = new List<CommonModel>();
                        searchtext = null;
                        rcbSender.SelectedValue = Guid.Empty;
                        rcbSender.Text = null;
                    }
                    else if (rcbSender.Text != null && rcbSender.Text.Length == 1)
                    {
                        // The single character is saved before the selection reset and written
                        // back after it, so the user's keystroke stays in the box while the old
                        // list is dropped.
                        var txtSearch = rcbSender.Text;
                        rcbSender.ItemsSource = null;
                        lblEmailDisplay.Text = null;
                        lblPhoneDisplay.Text = null;
                        lstClient = new List<CommonModel>();
                        searchtext = null;
                        rcbSender.SelectedValue = Guid.Empty;
                        rcbSender.Text = txtSearch;
                    }
                }
                // Opened for every key except Return, Up and Down, including after a reset, so the
                // list or empty dropdown stays visible while typing.
                rcbSender.IsDropDownOpen = true;
            }
            var _editableTextBox = rcbSender.Template.FindName("PART_EditableTextBox", rcbSender) as TextBox;
            if (_editableTextBox != null)
            {
                // Any selected text is cleared and the caret goes to the end, so the next
                // keystroke adds to the query instead of overwriting it.
                _editableTextBox.SelectionLength = 0;
                _editableTextBox.SelectionStart = _editableTextBox.Text.Length;
                _editableTextBox.Focus();
            }
        }
        /// <summary>
        /// Handles a paste into the owner box. The paste is not cancelled, so the text still goes
        /// in. Results bind straight to rcbClient and are not stored in lstClient.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Passing true accepts any clipboard format that can be converted to Unicode text.
            // Without such text, the handler does nothing.
            if (!e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
                return;

            var data = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
            // Pasted text of two or more characters is searched as it stands. For example, pasting
            // "Smith" queries "Smith", not its first two letters.
            if (data != null && data.Length >= 2)
            {
                if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    var tempLstPP = new List<CommonModel>();
                    tempLstPP = CommonResource.GetAllClientsForDDL(data, tempLstPP);
                    if (tempLstPP.Count != 0)
                    {
                        rcbClient.ItemsSource = tempLstPP;
                        lblEmailDisplay.Text = null;
                        lblPhoneDisplay.Text = null;
                    }
                }
            }
            else if (data != null && data.Length < 1)
            {
                rcbClient.ItemsSource = null;
                lblEmailDisplay.Text = null;
                lblPhoneDisplay.Text = null;
                searchtext = null;
                rcbClient.SelectedValue = Guid.Empty;
                rcbClient.Text = null;
            }
            else if (data != null && data.Length == 1)
            {
                // The Pasting event fires before the text is inserted. So this keeps the box's
                // text from before the paste, not the pasted character.
                var txtSearch = rcbClient.Text;
                rcbClient.ItemsSource = null;
                lblEmailDisplay.Text = null;
                lblPhoneDisplay.Text = null;
                searchtext = null;
                rcbClient.SelectedValue = Guid.Empty;
                rcbClient.Text = txtSearch;
            }
            // The list is opened in every branch that got past the format check.
            rcbClient.IsDropDownOpen = true;
            var _editableTextBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
            if (_editableTextBox != null)
            {
                _editableTextBox.SelectionLength = 0;
                _editableTextBox.SelectionStart = _editableTextBox.Text.Length;
                _editableTextBox.Focus();
            }
        }
        /// <summary>
        /// A click elsewhere with no owner chosen discards the partial search, the bound items, the
        /// labels and lstClient. This matches what DropDownClosed does, with the labels cleared
        /// too.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var selectedClientId = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            if (selectedClientId == Guid.Empty)
            {
                var _editableTextBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (_editableTextBox != null)
                {
                    var searchText = _editableTextBox.Text;
                    _editableTextBox.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = null;
                    lblEmailDisplay.Text = null;
                    lblPhoneDisplay.Text = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                }
            }
        }
        /// <summary>
        /// When the list is closed, Up and Down are marked handled so they do not change the
        /// selection; rcb_KeyUp then opens the list on those keys. When the list is open, Home,
        /// Left and Right are swallowed.
        /// </summary>
        private void rcbClient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var rcbSender = (RadComboBox)sender;
            if (!rcbSender.IsDropDownOpen)
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
            if (rcbSender.IsDropDownOpen)
            {
                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Searches at exactly two characters through the API helper directly, with searchtext as a
        /// guard against repeat queries. Return closes the list, and emptied text or a single
        /// character after Backspace resets the state.
        /// </summary>
        private void Oldrcb_KeyUp(object sender, KeyEventArgs e)
        {
            var rcbSender = (RadComboBox)sender;
            var selectedClientId = rcbSender.SelectedValue == null ? Guid.Empty : new Guid(rcbSender.SelectedValue.ToString());
            if (selectedClientId == Guid.Empty)
            {
                rcbSender.SelectedValue = Guid.Empty;
            }
            if (e.Key == Key.Return)
            {
                rcbSender.IsDropDownOpen = false;
                lblEmailDisplay.Text = null;
                lblPhoneDisplay.Text = null;
            }
            else
            {
                if (rcbSender.Text != null && rcbSender.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    bool isSearchTextChanged = true;
                    // The check is a case-sensitive Contains. If searchtext is "Sm" and the text
                    // is "Sm" again, no fetch happens. If the text is "Jo", searchtext becomes
                    // "Jo" and a fetch follows.
                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(rcbSender.Text))
                        {
                            isSearchTextChanged = false;
                        }
                        else
                        {
                            searchtext = rcbSender.Text;
                        }
                    }
                    else
                    {
                        searchtext = rcbSender.Text;
                    }
                    if (isSearchTextChanged)
                    {
                        if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            // The query goes to the GET_CLIENT_DDL route as an object with a
                            // single nameFilter property.
                            dynamic obj = new ExpandoObject();
                            obj.nameFilter = rcbSender.Text;
                            // Backspace onto two characters stores searchtext but does not fetch,
                            // so the current list stays.
                            if (e.Key != Key.Back)
                            {
                                // The response binds straight to the box and is not stored in
                                // lstClient.
                                var responseResult = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_CLIENT_DDL, SourceIdenfifier.WEB, obj);
                                if (responseResult.Count != 0)
                                {
                                    rcbSender.ItemsSource = responseResult;
                                    lblEmailDisplay.Text = null;
                                    lblPhoneDisplay.Text = null;
                                }
                            }
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (rcbSender.Text != null && rcbSender.Text.Length < 1)
                {
                    lblEmailDisplay.Text = null;
                    lblPhoneDisplay.Text = null;
                    rcbSender.ItemsSource = null;
                    searchtext = null;
                    rcbSender.SelectedValue = Guid.Empty;
                    rcbSender.Text = null;
                }
                else if (rcbSender.Text != null && rcbSender.Text.Length == 1 && e.Key == Key.Back)
                {
                    // The remaining character is saved and written back after the selection reset,
                    // so one Backspace from two letters leaves one letter in place.
                    var _orginaltxtsearch = rcbSender.Text;
                    rcbSender.ItemsSource = null;
                    searchtext = null;
                    rcbSender.SelectedValue = Guid.Empty;
                    rcbSender.Text = _orginaltxtsearch;
                }
                // Opened for every key except Return, including after the resets above.
                rcbSender.IsDropDownOpen = true;
            }
            var _editableTextBox = rcbSender.Template.FindName("PART_EditableTextBox", rcbSender) as TextBox;
            if (_editableTextBox != null)
            {
                _editableTextBox.SelectionLength = 0;
                _editableTextBox.SelectionStart = _editableTextBox.Text.Length;
                _editableTextBox.Focus();
            }
        }
    }
}
