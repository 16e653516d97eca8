/*
 * Hosts the remote user grid and binds it to a RemoteUsersViewModel built in the constructor,
 * which gets this control back as its view. The size handlers resize the grid and split its width
 * between two columns, and they publish the latest width or height as strings in
 * Application.Current.Properties, where the height-based handlers read it back to size the grid.
 * The add button opens a licence popup. Save passes the chosen count to the view model, closes
 * that popup and opens a second one when the answer is missing or refused. Keyboard handlers block
 * input without internet and keep the text box to numeric entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;
using System.Text.RegularExpressions;
using EVVETIA.Objects.Models.Admin;
using System.Windows.Media.Animation;
using EVVETIA.Objects.Proxies.Common;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _RemoteUsers.xaml
    /// </summary>
    public partial class _RemoteUsers : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Hold the last new width and height as text; Windowresize and Windowresize1 set them and
        /// copy them into the application properties.
        /// </summary>
        public string currentWidth;
        public string currentHeight;
        public string heig;

        Popup pop = new Popup();

        /// <summary>
        /// Fetched once when the control is constructed; btnAdd_Click reads the active remote user
        /// count from it.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        #region HandOvered Controller Methods
        private Cursor _previousCursor;
        #endregion

        #region Constructors

        public _RemoteUsers()
            :base()
        {
            InitializeComponent();
            // The view model receives its own new proxy, and the view is assigned afterwards so it
            // can call back through IGenericView.
            RemoteUserProxy obj = new RemoteUserProxy();
            this.DataContext = new RemoteUsersViewModel(obj);
            (this.DataContext as RemoteUsersViewModel).View = this;
        }
     

        #endregion
   
        #region Protected Methods
        /// <summary>
        /// The grid height is the stored height minus 400; if GetCurrentHeight yields 900, the grid
        /// becomes 500 tall. Nothing happens until a height has been stored.
        /// </summary>
        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRemoteUser.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 400;
              
              
            }
        }

        private void Windowresize1(SizeChangedEventArgs e)
        {
            double difheight;
            double setheight;
            // A previous height of 0 marks the first measurement, handled by the else branch.
            if (e.PreviousSize.Height != 0)
            {
                if (e.HeightChanged)
                {

                    difheight = e.NewSize.Height - e.PreviousSize.Height;
                    if (rgvRemoteUser.Width + difheight > 0)
                    {
                        rgvRemoteUser.Height = rgvRemoteUser.Width + difheight;
                       
                    }
                    currentHeight = e.NewSize.Height.ToString();
                    // The key is removed before Add, because Add on an existing key of this
                    // dictionary throws.
                    Application.Current.Properties.Remove("currentHeight");
                    Application.Current.Properties.Add("currentHeight", currentHeight);
                }
            }
            else
            {
                // On first measurement the grid takes the new height minus 50, and only when that
                // is positive.
                setheight = e.NewSize.Height - 50;
                if (setheight > 0)
                {
                    rgvRemoteUser.Height = setheight;
                }
                currentHeight = e.NewSize.Height.ToString();
                Application.Current.Properties.Remove("currentHeight");
                Application.Current.Properties.Add("currentHeight", currentHeight);

            }
        }

        /// <summary>
        /// Runs on every layout pass, so the grid keeps the stored height minus 400 once any height
        /// has been stored.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {

            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRemoteUser.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 400;
            }

        }

        #endregion

        #region Public Method

        public void Display(object context)
        {


        }
        #region IGenricView Implementation
        public void ShowMessage(string message)
        {
        }
        #endregion

       
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
     
        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Windowresize(e);


          }

        private void Windowresize(SizeChangedEventArgs e)
        {
            double difwidth;
            double setwidth;
            // On first measurement (previous width 0) the grid takes the new width minus 50. For
            // 800 that gives 750, and then columns of 423 and 325.
            if (e.PreviousSize.Width != 0)
            {
                if (e.WidthChanged)
                {

                    // Later changes add the width difference to the grid, skipped if the result
                    // would not be positive. For a 700 wide grid each column gets (700 - 100) / 2
                    // = 300, and the logon name column gets 98 more, so 398.
                    difwidth = e.NewSize.Width - e.PreviousSize.Width;
                    if (rgvRemoteUser.Width + difwidth > 0)
                    {
                        rgvRemoteUser.Width = rgvRemoteUser.Width + difwidth;
                        colLogonName.Width = ((rgvRemoteUser.Width - 100) / 2) + 98;
                        colReset.Width = ((rgvRemoteUser.Width - 100) / 2);     
                      }
                    currentWidth = e.NewSize.Width.ToString();
                    Application.Current.Properties.Remove("currentWidth");
                    Application.Current.Properties.Add("currentWidth", currentWidth);
                }
            }
            else
            {
                setwidth = e.NewSize.Width - 50;
                if (setwidth > 0)
                {
                    rgvRemoteUser.Width = setwidth;
                    colLogonName.Width = ((rgvRemoteUser.Width - 100) / 2) + 98;
                    colReset.Width = ((rgvRemoteUser.Width - 100) / 2);
                }
                currentWidth = e.NewSize.Width.ToString();
                Application.Current.Properties.Remove("currentWidth");
                Application.Current.Properties.Add("currentWidth", currentWidth);

            }
        }

        private void txt1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox t = sender as TextBox;

           
            // Without internet the box is cleared and the keystroke is swallowed before any
            // pattern check.
            bool internet = AppNetworkListUser.IsInternetAvailable();
            if (!internet)
            {
                CommonResource.NoInternetConnection();
                t.Text = string.Empty;
                e.Handled = true;
                return;
            }


            // A typed character usually arrives alone. "5" matches, while "a" and "." fail,
            // because the separator must be followed by one to three digits.
            Regex regex = new Regex("^[0-9]([.,][0-9]{1,3})?$"); //regex that matches allowed text
            e.Handled = !regex.IsMatch(e.Text);
        }


        private void txt_KeyUp(object sender, KeyEventArgs e)
        {


            TextBox textBox = (TextBox)sender;

            // Moving focus to the add button and back raises the box's LostFocus before it regains
            // focus.
            if (e.Key == Key.Return)
            {
                btnAdd.Focus();
                textBox.Focus();
                return;
            }
            if (e.Key == Key.LeftCtrl)
            {
                if (!string.IsNullOrEmpty(textBox.Text))
                {

                    // The condition is true whenever the first character is not a digit. "a1" and
                    // ".5" are cleared here, "5.2" is cleared by the dot check below, and "52" is
                    // kept.
                    char c = textBox.Text.ToString()[0];
                    //validate the first character of the newly passing string
                    e.Handled = !Char.IsNumber(c) //It must be numeric
                            && (textBox.Text.Contains(".")
                            || !(c == '.'));

                    if (e.Handled)
                    {
                        //Empty the text, so that the exception would not be through.
                        textBox.Text = string.Empty;
                        return;
                    }

                    if (textBox.Text.Contains("."))
                    {
                        textBox.Text = string.Empty;
                        return;
                    }
                }


            }
            else if (textBox.Text != null)
            {
                btnAdd.Focus();
                textBox.Focus();
                if (e.Key == Key.Tab)
                {
                    textBox.SelectAll();
                }
            }

        }

        private void rgvRemoteUser_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from reaching ancestors, so they do not scroll
            // to bring grid elements into view.
            e.Handled = true;
        }
        /// <summary>
        /// Opens the licence popup with the practice's current number of remote desktop licences.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            txtNumberofCurrentLicenses.Text = currentUser.CurrentUser.NoOfActiveRemoteUsers.ToString();
            popup.IsOpen = true;
        }

        private void btnPopupCancel_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }

        /// <summary>
        /// Sends the chosen number of licences; a refusal is shown in the message popup.
        /// </summary>
        private void btnpopupsave_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToInt32 turns a null selection into 0 and throws on a non-numeric value.
            var answer = (DataContext as RemoteUsersViewModel).UpdateLicenceCount(Convert.ToInt32(rcbnumberOflicenses.SelectedValue));
            popup.IsOpen = false;
            // A null answer is reported as "no answer". A successful answer only closes the
            // licence popup.
            if (answer == null || !answer.Status)
            {
                lbl1.Content = "Remote Desktop License(s)";
                txb3.Text = "The number of licenses was not changed (" + (answer == null ? "no answer" : answer.Message) + ").";
                popup2.IsOpen = true;
            }
        }

        private void btnPopupOk_Click(object sender, RoutedEventArgs e)
        {
            popup2.IsOpen = false;

        }


        private void txt_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private static void closeExternalWindow()
        {
            CommonResource.MinimizeExternalWindow();
            Window EVVETIAWin = null;
            // Find the Animal Dental Chart window
            foreach (Window w in Application.Current.Windows)
            {
                if (w.Title == "Animal Dental Chart")
                {
                    EVVETIAWin = w;
                }
            }

            // Activate the Animal Dental Chart window
            if (EVVETIAWin != null)
            {
                EVVETIAWin.Activate();
            }
        }

    }
}
