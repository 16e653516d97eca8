/*
 * Backs a settings screen that edits one SystemSettings record through an
 * AddSystemSettingViewModel, which gets this control as its view and whose LoadedCommand runs when
 * the control loads. Display fills the form from a record with a non-empty ID, or clears it for a
 * new one. The date format and SMTP SSL choices have no text box. They are held in the buttons'
 * IsDefault flags instead: every format click handler and Display set exactly one of the three
 * format buttons, and the SSL button toggles.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for AddSystemSettings.xaml
    /// </summary>
    public partial class AddSystemSettings : UserControl, IGenericView
    {
        #region Constructor
        /// <summary>
        /// Read by a field initializer, which runs before the constructor body, so the permission
        /// checks below use the user settings current when the control is created.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Constructor
        /// </summary>
        public AddSystemSettings()
        {
            InitializeComponent();
            SystemSettings _systemSettings = new SystemSettings();
            // The view model starts from an empty SystemSettings; the record to show reaches this
            // control as the context argument of Display.
            DataContext = new AddSystemSettingViewModel(_systemSettings);
            (DataContext as AddSystemSettingViewModel).View = this;
            // Runs the command on every Loaded event, which WPF can raise more than once if the
            // control leaves and re-enters the visual tree.
            Loaded += (s, e) => (DataContext as AddSystemSettingViewModel).LoadedCommand.Execute(null);
            // Save is shown when the AddSystemSettings permission entry grants AddRecord; if that
            // hides it, EditRecord is checked next, so either right alone makes the button
            // visible.
            btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "AddSystemSettings").AddRecord);
            if (btnSave.Visibility != System.Windows.Visibility.Visible)
            {
                btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "AddSystemSettings").EditRecord);
            }
        }
        #endregion
        /// <summary>
        /// The three format buttons act as one choice: each handler sets its own IsDefault and
        /// clears the other two, matching the mapping Display uses.
        /// </summary>
        private void btnFormat1_Click(object sender, RoutedEventArgs e)
        {
            btnFormat1.IsDefault = true;
            btnFormat2.IsDefault = false;
            btnFormat3.IsDefault = false;
        }

        private void btnFormat2_Click(object sender, RoutedEventArgs e)
        {
            btnFormat1.IsDefault = false;
            btnFormat2.IsDefault = true;
            btnFormat3.IsDefault = false;
        }
        private void btnFormat3_Click(object sender, RoutedEventArgs e)
        {
            btnFormat1.IsDefault = false;
            btnFormat2.IsDefault = false;
            btnFormat3.IsDefault = true;
        }

        /// <summary>
        /// To show message on View layer
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(string message)
        {
        }
        /// <summary>
        /// To display view
        /// </summary>
        /// <param name="context"></param>
        public void Display(object context)
        {
            btnFormat1.Focus();
            SystemSettings model = (context as SystemSettings);
            // An empty ID marks a record not yet saved, so the else branch resets every field to
            // blank instead of copying values.
            if (model.ID != Guid.Empty)
            {
                txtID.Text = model.ID.ToString();
                // Only the exact strings MMM/dd/yyyy and MM/dd/yyyy select the first two buttons;
                // any other value, for example dd/MM/yyyy, selects the third.
                if (model.DefaultDateFormat == "MMM/dd/yyyy")
                {
                    btnFormat1.IsDefault = true;
                    btnFormat2.IsDefault = false;
                    btnFormat3.IsDefault = false;
                }
                else if (model.DefaultDateFormat == "MM/dd/yyyy")
                {
                    btnFormat1.IsDefault = false;
                    btnFormat2.IsDefault = true;
                    btnFormat3.IsDefault = false;
                }
                else
                {
                    btnFormat1.IsDefault = false;
                    btnFormat2.IsDefault = false;
                    btnFormat3.IsDefault = true;
                }
                txtWebsiteSubscriptionLink.Text = model.SubscriptionLink;
                txtAboutWebsiteLink.Text = model.AboutLink;
                txtSDcString.Text = model.SystemDBConnString;
                // A trial duration of zero shows as an empty box rather than 0; a null string also
                // converts to 0 here.
                if (Convert.ToInt32(model.TrialDuration) == 0)
                {
                    txtTrialPeriodDuration.Text = string.Empty;
                }
                else
                {
                    txtTrialPeriodDuration.Text = model.TrialDuration;
                }
                txtPrice.Text = model.AnnualSubscriptionPrice;
                rcCurrencyType.SelectedValue = model.AnnualSubscriptionCurrencyID;
                txtUser.Text = model.PaypalUsername;
                txtPassword.Password = model.PaypalPassword;
                txtSmtpHostname.Text = model.SMTPHostName;
                txtSmtpUsername.Text = model.SMTPUserName;
                txtSmtpPassword.Password = model.SMTPPassword;
                txtSmtpPort.Text = model.SMTPPort;
                if (model.IsSMTPSSL == true)
                {
                    btnSMTPSSL.IsDefault = true;
                }
                else
                {
                    btnSMTPSSL.IsDefault = false;
                }
                txtContactUsLink.Text = model.ContactUsLink;
            }
            else
            {
                txtContactUsLink.Text = string.Empty;
                txtID.Text = string.Empty;
                txtWebsiteSubscriptionLink.Text = string.Empty;
                txtAboutWebsiteLink.Text = string.Empty;
                txtSDcString.Text = string.Empty;
                txtTrialPeriodDuration.Text = string.Empty;
                btnFormat1.IsDefault = true;
                btnFormat2.IsDefault = false;
                btnFormat3.IsDefault = false;
                btnSMTPSSL.IsDefault = false;
                txtPrice.Text = string.Empty;
                // A new record preselects the second currency entry, index 1, not the first.
                rcCurrencyType.SelectedIndex = 1;
                txtUser.Text = string.Empty;
                txtPassword.Password = string.Empty;
                txtSmtpHostname.Text = string.Empty;
                txtSmtpUsername.Text = string.Empty;
                txtSmtpPassword.Password = string.Empty;
                txtSmtpPort.Text = string.Empty;
            }
        }

        /// <summary>
        /// Flips the SSL flag on each click; Display sets it from IsSMTPSSL, where any value other
        /// than true leaves it cleared.
        /// </summary>
        private void btnSMTPSSL_Click(object sender, RoutedEventArgs e)
        {
            if (btnSMTPSSL.IsDefault == true)
            {
                btnSMTPSSL.IsDefault = false;
            }
            else
            {
                btnSMTPSSL.IsDefault = true;
            }
        }
    }
}
