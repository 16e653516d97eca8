/*
 * Shows a client education screen: a folder tree and file list rooted at the "System\Client
 * Education" folder under the user's base path, a client and patient picker pair, and a read-only
 * date field. The constructor points the tree at that folder, sets Annotate visibility from the
 * user's permissions, applies the user's date format, and sizes the grid, tree and file list from
 * the "currentHeight" entry in Application.Current.Properties. Typing or pasting into the client
 * combo box searches for clients with patients once two characters are present, and the results
 * are kept in lstClient. Choosing a patient stores a MedicalHistoryClient under
 * "QuickViewSearchDetail", and edits set the application-wide "IsSaveChanged" flag. Most actions
 * first check for an internet connection and stop with a message when there is none.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Newtonsoft.Json;
using QuickZip.IO.PIDL;
using QuickZip.IO.PIDL.UserControls;
using RTFEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{ 
    /// <summary>
    /// Interaction logic for ClientEducation.xaml
    /// </summary>
    public partial class _ClientEducation : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Read once when the control is created; the constructor takes the base path and the
        /// "_ClientEducation" permissions from it.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Current client search results. Reset paths replace it with an empty list rather than
        /// null, so the Count checks in rcbsearch_KeyUp decide whether a new query is needed.
        /// </summary>
        private List<CommonModel> lstClient = new List<CommonModel>();
        public string currentWidth;
        public string currentHeight;
      
        /// <summary>
        /// Set when the patient tab becomes selected. UserControl_LayoutUpdated uses it once to
        /// focus the client combo when no client is chosen, then clears it.
        /// </summary>
        public bool IsFirstTime = false;
      

        /// <summary>
        /// Cleared by every reset path. oldrcbsearch_KeyUp uses it to skip a query when the last
        /// two-character search already contains the typed text.
        /// </summary>
        public string searchtext { get; set; }
        public _ClientEducation()
        {
            InitializeComponent();
            // The view model gets its back reference to this view further down, after the folder
            // check, so the early return leaves it without one.
            DataContext = new EducationViewModel();
     

            string currentPath = string.Empty;
            string basePath = currentUser.BasePath;
            // The verbatim string is two backslashes. Example: a base path of "D:\Data\\" loses
            // both trailing characters, and Path.Combine then gives "D:\Data\System\Client
            // Education\".
            if (basePath.EndsWith(@"\\"))
            {
                basePath = basePath.Remove(basePath.Length - 2);
            }

            currentPath = System.IO.Path.Combine(basePath, @"System\Client Education\");

            // When the folder is missing, the layout is hidden and a message is shown. The return
            // also skips the permission, date, sizing, SizeChanged and paste setup below.
            if (!System.IO.Directory.Exists(currentPath))
            {
                rootLayout.Visibility = Visibility.Collapsed;
                txtMassage.Text = "Client Education Folder not found in system.";
                return;
            }
            // Root and selected directory are the same folder, so the tree opens at the education
            // folder itself.
            dirTree.RootDirectory = FileSystemInfoEx.FromString(currentPath) as DirectoryInfoEx;
            dirTree.SelectedDirectory = FileSystemInfoEx.FromString(currentPath) as DirectoryInfoEx;
            dirTree.AutoCollapse = false;
            // Annotate is visible with AddRecord on "_ClientEducation"; otherwise EditRecord is
            // checked, so either permission is enough.
            btnAnnotated.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ClientEducation").AddRecord);
            if (btnAnnotated.Visibility != System.Windows.Visibility.Visible)
            {
                btnAnnotated.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ClientEducation").EditRecord);
            }
            var Setting = Application.Current.Properties["UserSetting"] as UserSetting;
            var dateformat = Setting.DateFormat;
            // A fresh en-US culture is created so that changing its short date pattern to the
            // user's format, or the fallback when none is set, affects only this date box.
            txtDate.Culture = new CultureInfo("en-US");
            txtDate.Culture.DateTimeFormat.ShortDatePattern = dateformat == null ? "MM-dd-yyy" : dateformat;
            (this.DataContext as EducationViewModel).View = this;
            this.SizeChanged += OnWindowSizeChanged;
            // The grid height is the stored height minus 395, and the tree and file list copy it.
            // Example: a stored height of 1000 gives 605.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRolePermission.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 395;
               
                dirTree.Height = rgvRolePermission.Height;
                flist.Height = rgvRolePermission.Height;
            }
            else
            {
                // With no stored height, the primary screen's working-area height minus 385 is
                // used. Example: 1040 gives 655.
                double D = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 385;
                rgvRolePermission.Height = D;
                dirTree.Height = rgvRolePermission.Height;
                flist.Height = rgvRolePermission.Height;
            }
            // Two SizeChanged handlers are attached. OnWindowSizeChanged adjusts widths and this
            // one re-applies the stored height.
            this.SizeChanged += OnWindowSizeChanged1;
            // A paste into the client combo runs OnPaste, which searches on the pasted text.
            DataObject.AddPastingHandler(rcbClient, OnPaste);
        }

        /// <summary>
        /// When the clicked combo has no selection, focus and the caret go to the end of its
        /// editable text so typing continues the search. SelectedValue must be empty or hold a
        /// value whose string form is a GUID.
        /// </summary>
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Guid clientId = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            Guid patientId = rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(rcbPatient.SelectedValue.ToString());
            RadComboBox sendr = (RadComboBox)sender;
            // PART_EditableTextBox is the editable text part of the combo template; if the
            // template has none, the click does nothing.
            var textboxtmp = sendr.Template.FindName("PART_EditableTextBox", sendr) as TextBox;
            if (textboxtmp != null)
            {
                if (sendr.Name == "rcbClient" && clientId == Guid.Empty)
                {
                    textboxtmp.Focus();
                    textboxtmp.SelectionStart = textboxtmp.Text.Length;
                }
                else if (sendr.Name == "rcbPatient" && patientId == Guid.Empty)
                {
                    textboxtmp.Focus();
                    textboxtmp.SelectionStart = textboxtmp.Text.Length;
                }
            }
        }


        /// <summary>
        /// With a client chosen, focus moves to dummyTB. With none chosen, the typed text, results,
        /// search text and selection are cleared, so no partial text stays behind without a
        /// matching client.
        /// </summary>
        private void DropDownClosed(object sender, System.EventArgs e)
        {
            Guid ComboEClientID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());

                if (ComboEClientID != Guid.Empty)
                {
                    dummyTB.Focus();
                }

            if (ComboEClientID == Guid.Empty)
            {
                var textboxtmp = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (textboxtmp != null)
                {
                    var vlr = textboxtmp.Text;
                    textboxtmp.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                    // Focus leaves the combo only when the sender is the client combo and it is
                    // not highlighted.
                    if (((RadComboBox)sender).Name == "rcbClient")
                    {
                        if (!rcbClient.IsHighlighted)
                        {
                            dummyTB.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each of the three view buttons sets slidx to its own fixed value and marks only itself
        /// as default, so exactly one of them is default after any click. When offline, nothing
        /// changes.
        /// </summary>
        private void btnListview_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            slidx.Value = 13;
            #region button
            btnListview.IsDefault = true;
            btnTileview.IsDefault = false;
            btnLargeview.IsDefault = false;
            #endregion
        }

        private void btnTileview_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            slidx.Value = 14;
            #region button
            btnListview.IsDefault = false;
            btnTileview.IsDefault = true;
            btnLargeview.IsDefault = false;
            #endregion
        }

        private void btnLargeview_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            slidx.Value = 80;
            #region button
            btnListview.IsDefault = false;
            btnTileview.IsDefault = false;
            btnLargeview.IsDefault = true;
            #endregion
        }

        /// <summary>
        /// Only the first selected entry is used when several are selected, and nothing happens
        /// when none is selected.
        /// </summary>
        private void btnAnnotated_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // Annotate is enabled only while an image sheet is chosen (UserControl_LayoutUpdated);
            // its path is handed to the annotated client education form.
            if (flist.SelectedEntries.Count > 0)
            {
                (DataContext as EducationViewModel).Add(flist.SelectedEntries[0].FullName);
            }
        }

        /// <summary>
        /// When offline, the flags of whichever tab is already selected are set again, IsFirstTime
        /// is true only for the patient tab, and the message is shown. When online, selecting the
        /// patient tab sets IsFirstTime and a short wait cursor is shown.
        /// </summary>
        private void RadTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                if (TabClientItem.IsSelected == true)
                {
                    TabClientItem.IsSelected = true;
                    TabLibraryItem.IsSelected = false;
                    TabPatientItem.IsSelected = false;
                    IsFirstTime = false;
                }
                else if (TabLibraryItem.IsSelected == true)
                {
                    TabClientItem.IsSelected = false;
                    TabLibraryItem.IsSelected = true;
                    TabPatientItem.IsSelected = false;
                    IsFirstTime = false;
                }
                else
                {
                    IsFirstTime = true;
                    TabClientItem.IsSelected = false;
                    TabLibraryItem.IsSelected = false;
                    TabPatientItem.IsSelected = true;
                }
                CommonResource.NoInternetConnection();
                return;
            }
            else
            {
                if (TabPatientItem != null)
                {
                    if (TabPatientItem.IsSelected == true)
                    {
                        IsFirstTime = true;
                    }
                }



                Mouse.OverrideCursor = Cursors.Wait;
                // The Tick handler stops the timer on its first tick, so the wait cursor is
                // cleared once, about 0.3 seconds later.
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(0.3);
                timer.Start();
                timer.Tick += (s, args) =>
                {
                    timer.Stop();
                    Mouse.OverrideCursor = null;
                };
            }
        }

        /// <summary>
        /// Re-applies the stored height minus 395 on every size change and does nothing when no
        /// height is stored. It never updates the stored value.
        /// </summary>
        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRolePermission.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 395;
                dirTree.Height = rgvRolePermission.Height;
                flist.Height = rgvRolePermission.Height;
            }
        }
        /// <summary>
        /// Writes the new control height as a string to "currentHeight", which the constructor,
        /// OnWindowSizeChanged1 and LayoutUpdated read through GetCurrentHeight. On the first
        /// sizing (previous height 0), the grid, tree and list get the new height minus 50 when
        /// that is positive.
        /// </summary>
        private void Windowresize1(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Height != 0)
            {
                if (e.HeightChanged)
                {
                    var Height = e.NewSize.Height - e.PreviousSize.Height;
                    if (rgvRolePermission.Width + Height > 0)
                    {
                        rgvRolePermission.Height = rgvRolePermission.Width + Height;
                        dirTree.Height = rgvRolePermission.Height;
                        flist.Height = rgvRolePermission.Height;
                    }

                    currentHeight = e.NewSize.Height.ToString();
                    // Remove comes before Add so that Add does not fail on a key that already
                    // exists. The same pattern is used for every shared property in this class.
                    Application.Current.Properties.Remove("currentHeight");
                    Application.Current.Properties.Add("currentHeight", currentHeight);
                }
            }
            else
            {
                var height = e.NewSize.Height - 50;
                if (height > 0)
                {
                    rgvRolePermission.Height = height;
                    dirTree.Height = rgvRolePermission.Height;
                    flist.Height = rgvRolePermission.Height;
                }
                currentHeight = e.NewSize.Height.ToString();
                Application.Current.Properties.Remove("currentHeight");
                Application.Current.Properties.Add("currentHeight", currentHeight);
            }
        }

        /// <summary>
        /// Runs after every layout pass. It re-applies the grid height, enables Annotate only for
        /// an image selection, and consumes IsFirstTime. Any exception sets the grid to a fixed
        /// height of 358.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                if (Application.Current.Properties["currentHeight"] != null)
                {
                    // Convert.ToInt32 rounds to a whole height. Example: a stored height of 1000.6
                    // gives 605.6, which becomes 606.
                    rgvRolePermission.Height = Convert.ToInt32(GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 395);
                   
                }
                // Annotate is disabled first, so it stays disabled when there is no selection or
                // the selection is not an image. The extension is lowercased, so ".JPG" also
                // matches.
                btnAnnotated.IsEnabled = false;
                if (flist.SelectedEntries.Count > 0)
                {
                    var ext = flist.SelectedEntries[0].Extension;
                    if (ext.ToLower() == ".jpg" || ext.ToLower() == ".png" || ext.ToLower() == ".gif" || ext.ToLower() == ".jpeg")
                    {
                        btnAnnotated.IsEnabled = true;
                    }
                }

               
                if (TabPatientItem != null)
                {
                    if (TabPatientItem.IsSelected)
                    {
                        // Runs once per selection of the patient tab, because the flag is cleared
                        // right after.
                        if (IsFirstTime)
                        {
                            Guid clientId = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
                            if (clientId == Guid.Empty)
                            {
                                rcbClient.Focus();
                            }
                            IsFirstTime = false;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                rgvRolePermission.Height = 358;
            }
        }

        public void Display(object context)
        {
        }

        public void ShowMessage(string message)
        {

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Width handling is in Windowresize; height handling is in OnWindowSizeChanged1.
        /// </summary>
        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Windowresize(e);
        }
        /// <summary>
        /// On the first sizing (previous width 0), the grid gets the new width minus 50, the tree
        /// 20% of it and the list 77%. Example: a width of 1250 gives a grid of 1200, a tree of 240
        /// and a list of 924. After that, each width change adds its difference to the grid width,
        /// and only when the result stays positive.
        /// </summary>
        private void Windowresize(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Width != 0)
            {
                if (e.WidthChanged)
                {
                    double Width = e.NewSize.Width - e.PreviousSize.Width;
                    if (rgvRolePermission.Width + Width > 0)
                    {
                        rgvRolePermission.Width = rgvRolePermission.Width + Width;
                        // Right margin by grid width: up to 966 gives 1, up to 1100 gives 5, wider
                        // gives 10. The margin set below takes its place whenever the tree plus
                        // list width is positive.
                        if (rgvRolePermission.Width <= 966)
                        {
                            btnAnnotated.Margin = new Thickness(10, 10, 1, 0);
                        }
                        else if (rgvRolePermission.Width <= 1100)
                        {
                            btnAnnotated.Margin = new Thickness(10, 10, 5, 0);
                        }
                        else
                        {
                            btnAnnotated.Margin = new Thickness(10, 10, 10, 0);
                        }
                        dirTree.Width = (rgvRolePermission.Width * 20) / 100;
                        flist.Width = (rgvRolePermission.Width * 77) / 100;
                        // In grid view mode, the first column is fixed at 300 and the other three
                        // split the rest of the list width. Example: a list width of 924 gives
                        // (924 - 300) / 3 = 208 each. The view needs at least four columns.
                        if (flist.ViewMode.ToString() == "vmGrid")
                        {
                            System.Windows.Controls.GridView gridView1 = (System.Windows.Controls.GridView)flist.View;
                            gridView1.Columns[0].Width = 300;
                            gridView1.Columns[1].Width = (flist.Width - 300) / 3;
                            gridView1.Columns[2].Width = (flist.Width - 300) / 3;
                            gridView1.Columns[3].Width = (flist.Width - 300) / 3;
                        }
                        // Left margin is the tree plus list width minus 50. Example: 240 + 924 =
                        // 1164 gives a left margin of 1114.
                        double btnresize = dirTree.Width + flist.Width;
                        if (btnresize > 0)
                        {
                            btnAnnotated.Margin = new Thickness(btnresize - 50, 10, 0, 0);
                        }
                    }
                }
            }
            else
            {
                var widths = e.NewSize.Width - 50;
                if (widths > 0)
                {
                    rgvRolePermission.Width = widths;
                    dirTree.Width = (rgvRolePermission.Width * 20) / 100;
                    flist.Width = (rgvRolePermission.Width * 77) / 100;
                }
            }
        }

        /// <summary>
        /// Main search handler for the client combo. An empty selection is set to a nullable
        /// Guid.Empty. Return closes the drop-down and Up or Down opens it. Any other key runs the
        /// first matching branch, chosen by text length, key and whether lstClient already holds
        /// results.
        /// </summary>
        private void rcbsearch_KeyUp(object sender, KeyEventArgs e)
        {

            var sendr = (RadComboBox)sender;
            Guid clientId = sendr.SelectedValue == null ? Guid.Empty : new Guid(sendr.SelectedValue.ToString());
            if (clientId == Guid.Empty)
            {
                sendr.SelectedValue = (Guid?)Guid.Empty;
            }

            if (e.Key == Key.Return || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (e.Key == Key.Return)
                {
                    sendr.IsDropDownOpen = false;
                }
                else
                {
                    sendr.IsDropDownOpen = true;
                }

            }
            else
            {

                // At exactly two characters a new query always runs. Only a non-empty result
                // replaces ItemsSource, so an empty result keeps the list shown before. The typed
                // text also becomes an unsaved change.
                if (sendr.Text != null && sendr.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                        if (lstClient.Count != 0)
                        {
                            sendr.ItemsSource = lstClient;
                        }
                        Application.Current.Properties.Remove("IsSaveChanged");
                        Application.Current.Properties.Add("IsSaveChanged", true);
                    }

                    Mouse.OverrideCursor = null;
                }
                else if (sendr.Text != null && sendr.Text.Length > 2 && (e.Key == Key.Back))
                {
                    // Backspace with more than two characters searches again with the current
                    // text. When results are already held, that list is passed to the query;
                    // otherwise a new empty list is passed.
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        if (lstClient != null && lstClient.Count > 0)
                        {
                            System.Collections.Generic.List<CommonModel> lstBack = new List<CommonModel>();
                            lstClient = lstBack = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                            if (lstBack.Count() != lstClient.Count())
                            {
                                lstClient = new List<CommonModel>();
                                lstClient = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                                if (lstClient.Count != 0)
                                {
                                    sendr.ItemsSource = lstClient;
                                }
                                Application.Current.Properties.Remove("IsSaveChanged");
                                Application.Current.Properties.Add("IsSaveChanged", true);
                            }
                        }
                        else
                        {
                            lstClient = new List<CommonModel>();
                            lstClient = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                            if (lstClient.Count != 0)
                            {
                                sendr.ItemsSource = lstClient;
                            }
                            Application.Current.Properties.Remove("IsSaveChanged");
                            Application.Current.Properties.Add("IsSaveChanged", true);
                        }
                    }

                }
                else if (sendr.Text != null && sendr.Text.Length > 2 && e.Key != Key.Back && (lstClient == null || lstClient.Count == 0))
                {
                    // Other keys with more than two characters query only when no results are
                    // held. Example: after a search on "sm" found clients, typing "smi" sends no
                    // new query.
                    lstClient = new List<CommonModel>();
                    lstClient = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                    if (lstClient.Count != 0)
                    {
                        sendr.ItemsSource = lstClient;
                    }
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                }
                else if (sendr.Text != null && sendr.Text.Length > 2 && (e.Key == Key.LeftCtrl))
                {
                    // Reached only when lstClient already has results, because the branch above
                    // handles the empty case. Releasing Left Ctrl, for example after a paste,
                    // searches again with the current text.
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstClient = new List<CommonModel>();
                        lstClient = CommonResource.GetAllClientsHasPatient(sendr.Text, lstClient, "_ClientEducation", default(Guid));
                        if (lstClient.Count != 0)
                        {
                            sendr.ItemsSource = lstClient;
                        }
                        Application.Current.Properties.Remove("IsSaveChanged");
                        Application.Current.Properties.Add("IsSaveChanged", true);
                    }
                }
                else if (sendr.Text != null && sendr.Text.Length < 1)
                {
                    // Empty text resets the results, the search text, the selection and the text
                    // itself.
                    sendr.ItemsSource = null;
                    lstClient = new List<CommonModel>();
                    searchtext = null;
                    sendr.SelectedValue = (Guid?)Guid.Empty;
                    sendr.Text = null;
                }
                else if (sendr.Text != null && sendr.Text.Length == 1)
                {
                    // With one character, the same reset runs but the typed character is saved and
                    // restored, so the reset does not lose it.
                    var tmp = sendr.Text;
                    sendr.ItemsSource = null;
                    lstClient = new List<CommonModel>();
                    searchtext = null;
                    sendr.SelectedValue = (Guid?)Guid.Empty;
                    sendr.Text = tmp;
                }


                // Every key other than Return, Up and Down leaves the drop-down open.
                sendr.IsDropDownOpen = true;
            }

            // Clearing the selection length and moving the caret to the end makes the next
            // keystroke append to the search text instead of replacing selected text.
            var textboxname = sendr.Template.FindName("PART_EditableTextBox", sendr) as TextBox;
            if (textboxname != null)
            {
                textboxname.SelectionLength = 0;
                textboxname.SelectionStart = textboxname.Text.Length;
                textboxname.Focus();
            }
        }

        /// <summary>
        /// Works on the pasted text, not on the combo text after the paste. Two or more characters
        /// set the results directly on rcbClient without updating lstClient. The paste is not
        /// cancelled, so the text still goes into the box.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
                if (text != null && text.Length >= 2)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        List<CommonModel> lstPaste = new List<CommonModel>();
                        lstPaste = CommonResource.GetAllClientsHasPatient(text, lstPaste, "_ClientEducation", default(Guid));
                        if (lstPaste.Count != 0)
                        {
                            rcbClient.ItemsSource = lstPaste;
                        }
                        Application.Current.Properties.Remove("IsSaveChanged");
                        Application.Current.Properties.Add("IsSaveChanged", true);
                    }
                }
                else if (text != null && text.Length < 1)
                {
                    rcbClient.ItemsSource = null;
                    searchtext = null;
                    rcbClient.SelectedValue = (Guid?)Guid.Empty;
                    rcbClient.Text = null;
                }
                else if (text != null && text.Length == 1)
                {
                    // For a one-character paste, the combo's current text is saved and restored
                    // around the reset.
                    var tmp = rcbClient.Text;
                    rcbClient.ItemsSource = null;
                    searchtext = null;
                    rcbClient.SelectedValue = (Guid?)Guid.Empty;
                    rcbClient.Text = tmp;
                }
                rcbClient.IsDropDownOpen = true;
                var textboxname = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (textboxname != null)
                {
                    textboxname.SelectionLength = 0;
                    textboxname.SelectionStart = textboxname.Text.Length;
                    textboxname.Focus();
                }
            }
        }

        /// <summary>
        /// Clicking anywhere while no client is chosen clears the partial search text, the results
        /// and the selection, the same reset DropDownClosed does.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Guid ComboEClientID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            if (ComboEClientID == Guid.Empty)
            {
                var textboxtmp = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (textboxtmp != null)
                {
                    var vlr = textboxtmp.Text;
                    textboxtmp.Text = "";
                    searchtext = null;
                    rcbClient.ItemsSource = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                }
            }
        }

        /// <summary>
        /// Handled in PreviewKeyDown so the marked keys are stopped before the combo box acts on
        /// them.
        /// </summary>
        private void rcbClient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadComboBox s = (RadComboBox)sender;
            if (!s.IsDropDownOpen)   // Drop Down is not open, so you can disable keyboard navigation only in this case
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
            if (s.IsDropDownOpen)  // Drop Down is open, so you can move selected index, but don't move the lists text
            {
                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Another search handler that calls BindClientHasPatients only at exactly two characters.
        /// Example: with searchtext "jo", typing "jo" again sends no query; typing "ja" stores "ja"
        /// and searches. Backspace at two characters sends no query, and Return only closes the
        /// drop-down.
        /// </summary>
        private void oldrcbsearch_KeyUp(object sender, KeyEventArgs e)
        {

            var sendr = (RadComboBox)sender;

            Guid clientId = sendr.SelectedValue == null ? Guid.Empty : new Guid(sendr.SelectedValue.ToString());
            if (clientId == Guid.Empty)
            {
                sendr.SelectedValue = (Guid?)Guid.Empty;
            }

            if (e.Key == Key.Return)
            {
                sendr.IsDropDownOpen = false;
            }
            else
            {

                if (sendr.Text != null && sendr.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Mouse.OverrideCursor = Cursors.Wait;
                    bool search = true;

                    if (searchtext != null && searchtext != string.Empty)
                    {
                        if (searchtext.Contains(sendr.Text))
                        {
                            search = false;
                        }
                        else
                        {
                            searchtext = sendr.Text;
                        }
                    }
                    else
                    {
                        searchtext = sendr.Text;
                    }

                    if (search)
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();
                        }
                        else if (e.Key != Key.Back)
                        {
                            // Only a non-empty result replaces ItemsSource, so the last list stays
                            // when nothing matches.
                            ListCommonModel lstCommons = CommonResource.BindClientHasPatients("_ClientEducation", sendr.Text);
                            if (lstCommons.Count != 0)
                            {
                                sendr.ItemsSource = lstCommons;
                            }
                        }
                    }

                    Mouse.OverrideCursor = null;
                }
                else if (sendr.Text != null && sendr.Text.Length < 1)
                {
                    sendr.ItemsSource = null;
                    searchtext = null;
                    sendr.SelectedValue = (Guid?)Guid.Empty;
                    sendr.Text = null;
                }
                else if (sendr.Text != null && sendr.Text.Length == 1 && (e.Key == Key.Back))
                {
                    var tmp = sendr.Text;
                    sendr.ItemsSource = null;
                    searchtext = null;
                    sendr.SelectedValue = (Guid?)Guid.Empty;
                    sendr.Text = tmp;

                }
                sendr.IsDropDownOpen = true;
            }

            var textboxname = sendr.Template.FindName("PART_EditableTextBox", sendr) as TextBox;
            if (textboxname != null)
            {
                textboxname.SelectionLength = 0;
                textboxname.SelectionStart = textboxname.Text.Length;
                textboxname.Focus();
            }
        }


        /// <summary>
        /// General handler for the other combos: Return closes the drop-down and any other key
        /// opens it. The caret goes to the end, and the change is flagged only when the editable
        /// text box is found.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox sendr = (RadComboBox)sender;

            if (e.Key == Key.Return)
            {
                sendr.IsDropDownOpen = false;
            }
            else
            {
                sendr.IsDropDownOpen = true;
            }
            var textboxtmp = sendr.Template.FindName("PART_EditableTextBox", sendr) as TextBox;
            if (textboxtmp != null)
            {
                textboxtmp.SelectionLength = 0;
                textboxtmp.SelectionStart = textboxtmp.Text.Length;
                textboxtmp.Focus();
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
            }


        }

        /// <summary>
        /// Every key is swallowed, so the date can only be changed with the picker.
        /// </summary>
        private void txtDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Open File: the file chosen is kept in the hidden file fields and opened with the
        /// program Windows has for it.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                TxtFilepath.Text = dialog.FileName;
                txtFileName.Text = System.IO.Path.GetFileName(dialog.FileName);
                txtFiletype.Text = System.IO.Path.GetExtension(dialog.FileName);
                // UseShellExecute = true opens the chosen file with the program Windows associates
                // with it, instead of running it as an executable. Cancelling the dialog leaves
                // the hidden fields unchanged.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// When a patient and a client are both selected, the change is flagged, the patient is
        /// fetched by id, and a MedicalHistoryClient is stored under "QuickViewSearchDetail". In
        /// every other case that key is removed.
        /// </summary>
        private void rcbPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EVVETIA.Objects.Models.Patient.PatientModel patient = new EVVETIA.Objects.Models.Patient.PatientModel();
            if (rcbPatient.SelectedIndex != -1)
            {
                if (rcbClient.SelectedIndex != -1 || rcbClient.SelectedValue != null)
                {
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                    // IsSaveChanged is already set when this check returns early, so a null
                    // patient value still counts as a change but stores no detail.
                    if (rcbPatient.SelectedValue == null)
                    {
                        return;
                    }
                    // An ExpandoObject carries the patientId as the request object for the
                    // GET_PATIENT_BY_ID route.
                    dynamic oPatient = new System.Dynamic.ExpandoObject();

                    oPatient.patientId = new Guid(rcbPatient.SelectedValue.ToString());


                    patient = EVVETIA.Objects.Helpers.APIHelper<EVVETIA.Objects.Models.Patient.PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.App, oPatient);

                    MedicalHistoryClient medicalHistoryClient = new MedicalHistoryClient();
                    if (patient != null)
                    {
                        medicalHistoryClient.ClientId = patient.ClientID.ToString();
                        medicalHistoryClient.PatientId = patient.ID.ToString();
                        medicalHistoryClient.ClientName = patient.ClientName;
                        medicalHistoryClient.PatientName = patient.PatientName;
                    }
                    else
                    {
                        // When the API returns no patient, the ids come from the combos' selected
                        // values and the names from their displayed text.
                        medicalHistoryClient.ClientId = rcbClient.SelectedValue.ToString();
                        medicalHistoryClient.PatientId = rcbPatient.SelectedValue.ToString();
                        medicalHistoryClient.ClientName = rcbClient.Text;
                        medicalHistoryClient.PatientName = rcbPatient.Text;
                    }

                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    Application.Current.Properties.Add("QuickViewSearchDetail", medicalHistoryClient);
                }
                else
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                }
            }
            else
            {
                Application.Current.Properties.Remove("QuickViewSearchDetail");
            }

        }

        /// <summary>
        /// Copies id, name, created date and path from each FileDetail entry of the animal into a
        /// new BaseFileModel. Returns an empty list when there are none. FileDetail must not be
        /// null.
        /// </summary>
        private List<BaseFileModel> listFiles(EVVETIA.Win.Models.Animal animal)
        {
            List<BaseFileModel> baseFiles = new List<BaseFileModel>();
            if (animal.FileDetail.Count > 0)
            {
                foreach (var item in animal.FileDetail)
                {
                    BaseFileModel objbaseFileModel = new BaseFileModel();
                    objbaseFileModel.FileId = item.ID;
                    objbaseFileModel.FileName = item.FileName;
                    objbaseFileModel.CreatedDate = item.CreatedDate;

                    objbaseFileModel.filePath = item.FilePath;
                    baseFiles.Add(objbaseFileModel);
                }
            }

            return baseFiles;
        }

        /// <summary>
        /// Any date change marks the screen as having unsaved changes.
        /// </summary>
        private void txtDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }
    }
}
