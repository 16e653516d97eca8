/*
 * Client search and image housekeeping for the add-dental-chart view, driven by RadComboBox key,
 * paste and mouse events. Once the typed or pasted text reaches two characters, the handlers ask
 * CommonResource for matching clients and put the results into the combo's ItemsSource; shorter
 * text resets the search state. The lstClient and searchtext fields are shared by these handlers
 * between events, and each successful lookup marks the application-wide IsSaveChanged property.
 * Changing the dentition type clears the four jaw images whose files exist on disk. Cancel deletes
 * "_Edit" temp files once no bone and soft tissue chart window is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;

using Telerik.Windows.Controls;


namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary> 
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Runs after each key in a client search combo; the text length and the key choose whether
        /// to query the server, reuse the cached list or reset the search.
        /// </summary>
        private void rcbsearch_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox itemsControl = (RadComboBox)sender;
            // A null SelectedValue is treated as Guid.Empty, so with no client chosen the value is
            // forced back to Guid.Empty.
            if ((itemsControl.SelectedValue == null ? Guid.Empty : new Guid(itemsControl.SelectedValue.ToString())) == Guid.Empty)
            {
                itemsControl.SelectedValue = Guid.Empty;
            }
            // Return closes the drop-down and Up or Down opens it; these keys never start a
            // lookup.
            if (e.Key == Key.Return || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (e.Key == Key.Return)
                {
                    itemsControl.IsDropDownOpen = false;
                }
                else
                {
                    itemsControl.IsDropDownOpen = true;
                }
            }
            else
            {
                // A lookup starts at exactly two characters, so typing "ab" queries once; the
                // third and later characters are handled by the branches below.
                if (itemsControl.Text != null && itemsControl.Text.Length == 2)
                {
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        // The old list is replaced rather than appended to, so results from an
                        // earlier prefix are never mixed in.
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsHasPatient(itemsControl.Text, lstClient, ListEnums.ListType._ListDentalChart.ToString());
                        // An empty result leaves the previous ItemsSource in place instead of
                        // emptying the drop-down.
                        if (lstClient.Count != 0)
                        {
                            itemsControl.ItemsSource = lstClient;
                        }

                        // Application.Properties.Add throws when the key already exists, so the
                        // flag is removed first; the Remove and Add pair recurs after every lookup
                        // below.
                        Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                        Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                    }
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length > 2 && e.Key == Key.Back)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else if (lstClient != null && lstClient.Count > 0)
                    {
                        // A probe query runs first, and lstClient is replaced only when the
                        // probe's count differs from the cached count; equal counts keep the
                        // current items.
                        var lst = CommonResource.GetAllClientsHasPatient(itemsControl.Text, new List<CommonModel>(), ListEnums.ListType._ListDentalChart.ToString());
                        if (lst.Count() != lstClient.Count())
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsHasPatient(itemsControl.Text, lstClient, ListEnums.ListType._ListDentalChart.ToString());
                            if (lstClient.Count != 0)
                            {
                                itemsControl.ItemsSource = lstClient;
                            }
                            Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                            Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                        }
                    }
                    else
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsHasPatient(itemsControl.Text, lstClient, ListEnums.ListType._ListDentalChart.ToString());
                        if (lstClient.Count != 0)
                        {
                            itemsControl.ItemsSource = lstClient;
                        }
                        Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                        Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                    }
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length > 2 && e.Key != Key.Back && (lstClient == null || lstClient.Count == 0))
                {
                    lstClient = new List<CommonModel>();
                    lstClient = CommonResource.GetAllClientsHasPatient(itemsControl.Text, lstClient, ListEnums.ListType._ListDentalChart.ToString());
                    if (lstClient.Count != 0)
                    {
                        itemsControl.ItemsSource = lstClient;
                    }
                    Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                    Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length > 2 && e.Key == Key.LeftCtrl)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsHasPatient(itemsControl.Text, lstClient, ListEnums.ListType._ListDentalChart.ToString());
                        if (lstClient.Count != 0)
                        {
                            itemsControl.ItemsSource = lstClient;
                        }
                        Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                        Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                    }
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length < 1)
                {
                    itemsControl.ItemsSource = null;
                    lstClient = new List<CommonModel>();
                    searchtext = null;
                    (itemsControl).SelectedValue = Guid.Empty;
                    itemsControl.Text = null;
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length == 1)
                {
                    // The single character is saved before the reset and written back afterwards,
                    // so it stays in the box.
                    string searchvalue = itemsControl.Text;
                    itemsControl.ItemsSource = null;
                    lstClient = new List<CommonModel>();
                    searchtext = null;
                    (itemsControl).SelectedValue = Guid.Empty;
                    itemsControl.Text = searchvalue;
                }
                // The drop-down is opened after every non-navigation key, whether a lookup ran or
                // not.
                itemsControl.IsDropDownOpen = true;
            }

            // The caret goes to the end of the editable text with no selection, so the next
            // keystroke is appended instead of replacing selected text.
            if (((itemsControl)).Template.FindName("PART_EditableTextBox", itemsControl) is TextBox textBox)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }
        /// <summary>
        /// Handles text pasted into the client combo; the lookup uses the pasted text alone, not
        /// the text already in the box.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                // Get the string value from the DataObject.
                string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as String;
                // Two or more pasted characters start a lookup; the results go straight to
                // rcbClient and are not stored in lstClient.
                if (text != null && text.Length >= 2)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        var i = new List<CommonModel>();
                        i = CommonResource.GetAllClientsHasPatient(text, i, ListEnums.ListType._ListDentalChart.ToString());
                        if (i.Count != 0)
                        {
                            rcbClient.ItemsSource = i;
                        }
                        Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                        Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);
                    }
                }
                else if (text != null && text.Length < 1)
                {
                    rcbClient.ItemsSource = null;
                    searchtext = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    rcbClient.Text = null;
                }
                else if (text != null && text.Length == 1)
                {
                    // A one-character paste keeps the combo's current text, not the pasted
                    // character, after resetting items and selection.
                    string searchvalue = rcbClient.Text;
                    rcbClient.ItemsSource = null;
                    searchtext = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    rcbClient.Text = searchvalue;
                }
                rcbClient.IsDropDownOpen = true;

                if (((rcbClient)).Template.FindName("PART_EditableTextBox", rcbClient) is TextBox textBox)
                {
                    textBox.SelectionLength = 0;
                    textBox.SelectionStart = textBox.Text.Length;
                    textBox.Focus();
                }
            }
        }
        /// <summary>
        /// With no client selected, a mouse-up on the window empties the editable text and all
        /// search state, so half-typed text is not left without a selection.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString())) == Guid.Empty)
            {
                if (((rcbClient)).Template.FindName("PART_EditableTextBox", rcbClient) is TextBox textBox)
                {
                    var searchvalue = textBox.Text;
                    textBox.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                }
            }
        }
        /// <summary>
        /// Blocks keys that would change the combo's selection or caret outside a search: Up and
        /// Down while the drop-down is closed, and Home, Left and Right while it is open.
        /// </summary>
        private void rcbClient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadComboBox rcb = (RadComboBox)sender;
            if ((!rcb.IsDropDownOpen))
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
            if (rcb.IsDropDownOpen)
            {
                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// An older search handler that queries only at two characters and skips a query when
        /// searchtext already contains the text.
        /// </summary>
        private void oldrcbsearch_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox itemsControl = (RadComboBox)sender;
            if ((itemsControl.SelectedValue == null ? Guid.Empty : new Guid(itemsControl.SelectedValue.ToString())) == Guid.Empty)
            {
                itemsControl.SelectedValue = Guid.Empty;
            }
            if (e.Key == Key.Return)
            {
                itemsControl.IsDropDownOpen = false;
            }
            else
            {
                if (itemsControl.Text != null && itemsControl.Text.Length == 2)
                {
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    bool isNew = true;
                    // searchtext holds the last two-character prefix that was queried; "ab" again
                    // matches and skips the call, while "bc" does not match, is recorded and is
                    // queried.
                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(itemsControl.Text))
                        {
                            isNew = false;
                        }
                        else
                        {
                            searchtext = itemsControl.Text;
                        }
                    }
                    else
                    {
                        searchtext = itemsControl.Text;
                    }
                    if (isNew == true)
                    {
                        if (!AppNetworkListUser.IsInternetAvailable()) 
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else
                        {
                            // A prefix reached by Backspace is recorded in searchtext but is not
                            // queried.
                            if (e.Key != Key.Back)
                            {
                                var i = CommonResource.BindClientHasPatients(ListEnums.ListType._ListDentalChart.ToString(), itemsControl.Text);
                                if(i.Count != 0)
                                {
                                    itemsControl.ItemsSource = i;
                                }

                            }
                        }
                    }
                    System.Windows.Input.Mouse.OverrideCursor = null;


                }
                else if (itemsControl.Text != null && itemsControl.Text.Length < 1)
                {
                    itemsControl.ItemsSource = null;
                    searchtext = null;
                    (itemsControl).SelectedValue = Guid.Empty;
                    itemsControl.Text = null;
                }
                else if (itemsControl.Text != null && itemsControl.Text.Length == 1 && e.Key == Key.Back)
                {
                    string searchvalue = itemsControl.Text;
                    itemsControl.ItemsSource = null;
                    searchtext = null;
                    (itemsControl).SelectedValue = Guid.Empty;
                    itemsControl.Text = searchvalue;
                }
                itemsControl.IsDropDownOpen = true;
            }

            if (((itemsControl)).Template.FindName("PART_EditableTextBox", itemsControl) is TextBox textBox)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
            }
        }
        
        /// <summary>
        /// Offline, the dentition type choice is undone; online, the change is recorded and any jaw
        /// image that points to an existing file is cleared.
        /// </summary>
        private void rcbDentitionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                rcbDentitionType.SelectedIndex = -1;
                rcbDentitionType.SelectedValue = 0;
            }
            else
            {
                Application.Current.Properties.Remove(C_SaveChanges.IsSaveChanged);
                Application.Current.Properties.Add(C_SaveChanges.IsSaveChanged, true);

                // IsChange is reset first, so afterwards it is true only when this pass cleared at
                // least one image.
                IsChange = false;
                if (MaxL.Source != null)
                {
                    if (File.Exists(MaxL.Source.ToString().Replace("file://", "").StartsWith("/") ? MaxL.Source.ToString().Replace("file:///", "") : MaxL.Source.ToString().Replace("file:", "")))
                    {
                        // Only images whose file exists are cleared; an image whose path is not
                        // found keeps its Source.
                        MaxL.Source = null;
                        IsChange = true;
                    }
                }
                if (MaxR.Source != null)
                {
                    if (File.Exists(MaxR.Source.ToString().Replace("file://", "").StartsWith("/") ? MaxR.Source.ToString().Replace("file:///", "") : MaxR.Source.ToString().Replace("file:", "")))
                    {
                        MaxR.Source = null;
                        IsChange = true;
                    }
                }
                if (ManL.Source != null)
                {
                    if (File.Exists(ManL.Source.ToString().Replace("file://", "").StartsWith("/") ? ManL.Source.ToString().Replace("file:///", "") : ManL.Source.ToString().Replace("file:", "")))
                    {
                        ManL.Source = null;
                        IsChange = true;
                    }
                }
                if (ManR.Source != null)
                {
                    if (File.Exists(ManR.Source.ToString().Replace("file://", "").StartsWith("/") ? ManR.Source.ToString().Replace("file:///", "") : ManR.Source.ToString().Replace("file:", "")))
                    {
                        ManR.Source = null;
                        IsChange = true;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the loader and hands DoGenericWork three delegates: an empty one, a cleanup step
        /// that hides the loader, and an error step that calls OnError.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            AppHelper.ShowLoader();
            DoGenericWork(
            // Action to do when success
                () =>
                {

                },
                 // Action to do after success
                () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        AppHelper.HideLoader();
                    }
                    else
                    {
                        // Convert.ToBoolean returns false for a missing property, so cleanup also
                        // runs when no lookup has ever set IsSaveChanged.
                        if (Convert.ToBoolean(Application.Current.Properties[C_SaveChanges.IsSaveChanged]) == false)
                        {
                            Window AddBSTC_Window = null;
                            foreach (Window _window in Application.Current.Windows)
                            {
                                // While a window with either bone and soft tissue chart title is
                                // open, the images and temp files are left alone.
                                if (_window.Title == "Add Bone And Soft Tissue Chart" || _window.Title == "Bone And Soft Tissue Chart Window")
                                {
                                    AddBSTC_Window = _window;
                                }
                            }

                            if (AddBSTC_Window == null)
                            {
                                IsChange = false;
                                var tempLogo = new DirectoryInfo(currentUser.BasePath + "\\Temp");
                                // The four images are released before deletion so they no longer
                                // refer to the temp files.
                                MaxL.Source = null;
                                MaxR.Source = null;
                                ManL.Source = null;
                                ManR.Source = null;
                                try
                                {
                                    // Only files with "_Edit" in their name are deleted from the
                                    // user's Temp folder; other temp files are kept.
                                    foreach (FileInfo fi in tempLogo.GetFiles())
                                    {
                                        if (fi.Name.Contains("_Edit"))
                                        {
                                            try
                                            {
                                                // Collecting garbage and waiting for finalizers lets
                                                // released image objects close their file handles
                                                // before Delete runs.
                                                GC.Collect();
                                                GC.WaitForPendingFinalizers();
                                                // The read-only flag is cleared first, because
                                                // Delete fails on a read-only file.
                                                fi.IsReadOnly = false;
                                                // An IOException on one file is ignored, so a locked
                                                // file does not stop the others; the outer catch
                                                // also ignores failures of the folder listing
                                                // itself.
                                                fi.Delete();
                                            }
                                            catch (IOException)
                                            {
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    // The loader is hidden here on every path, including the offline one that has
                    // already hidden it.
                    AppHelper.HideLoader();
                },
                () =>
                {
                    OnError();
                });
        }
    }
}
