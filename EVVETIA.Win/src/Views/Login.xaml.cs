/*
 * Runs the WPF login window: it checks the entered e-mail and password, authenticates against the
 * server, and then uses the returned user record to decide what happens next. Depending on that
 * record it blocks access, offers an upgrade, shows a free-trial or renewal notice, opens the
 * subscription-pricing popup, or loads the user's settings and opens the main window. State passes
 * to the rest of the program through Application.Current.Properties. CheckUser and SetValue fill
 * it, and the pricing methods read it back under the key lstSubscribeDetails. The pricing popup
 * recalculates monthly, quarterly or annual totals into pAmount whenever the term, licence count
 * or coupon changes; saving posts the subscription and runs CheckUser again. On load, an optional
 * automatedLogin config section can fill the fields and press Login on a timer, and an
 * installation or practice key is recorded.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using EVVETIA.Win.Models;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Properties;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using System.Windows.Markup;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Models.Master;
using System.Dynamic;
using System.Windows.Controls;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Objects.Proxies;
using System.Security.Principal;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies.Admin;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Telerik.Windows.Controls;
namespace EVVETIA.Win.Views
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login
    {
        /// <summary>
        /// The p-prefixed fields hold the subscription terms being edited in the pricing popup.
        /// OpenpopupWithsubscriptionDetails and the Calculate methods fill them, and
        /// btnpopupsave_Click copies them into the LogonModel it posts. pPracticeID comes from the
        /// SubscribeDetails handed to OpenpopupWithsubscriptionDetails. pTerm is set to 1, 2 or 3
        /// for monthly, quarterly or annual when the user saves.
        /// </summary>
        public int pPracticeID;
        public int pTerm;
        /// <summary>
        /// pAmount is the single payable amount last computed by
        /// CalculateMonthlySubscriptionDetails or CalculateAnnualSubscriptionDetails. Whichever of
        /// them ran last decides what is sent as SubscriptionAmount on save, so any change that
        /// skips a recalculation leaves a stale value here.
        /// </summary>
        public decimal pAmount;
        public decimal pMonthlyRate;
        public decimal pQuarterlyRate;

        public decimal pAnnualRate;
        public decimal pAnnualSupportFee;
        /// <summary>
        /// The two first-year discount fields are written by AnnualSubscriptionDetails. They are
        /// nonzero only for a practice that is not an active subscriber and has no first-year
        /// discount applied yet. btnpopupsave_Click resets both to zero when the monthly or
        /// quarterly term is chosen.
        /// </summary>
        public decimal pAnnualSupportFeeDiscountFirstYear;
        public decimal pAmountDiscountFirstYear;
        public decimal pAnnualRateRemoteLicenses;
        public decimal pMonthlyRateRemoteLicenses;

        public int NoOfBilledRemoteUsers;

        /// <summary>
        /// IsApplicationClosed is set to true on every expiry path that opens the pricing popup.
        /// btnpopupCancel_Click reads it to decide whether cancelling closes the window (true) or
        /// runs CheckUser again (false). btnSubscribeNow_Click sets it back to false because that
        /// popup is opened by choice, not forced.
        /// </summary>
        public bool IsApplicationClosed;
        /// <summary>
        /// IsContinueFreeTrial becomes true once the user presses Continue on the free-trial
        /// notice. CheckUser then skips the free-trial branch when it runs again in the same
        /// window, so the notice does not come back.
        /// </summary>
        public bool IsContinueFreeTrial;
        /// <summary>
        /// pActiveSubscriber mirrors the server's Active_Subscriber flag. The pricing code reads it
        /// to pick the discount rules, and btnpopupsave_Click copies it into pIsSubscription before
        /// posting.
        /// </summary>
        public bool pIsAnnualDiscountApply;
        public bool pActiveSubscriber;
        public bool pIsSubscription;
        /// <summary>
        /// leftdays is the whole number of days from today to the subscription expiry date (start
        /// date plus one year minus one day). CheckUser computes it, and btnpopupsave_Click sends
        /// it as LeftDays. TimeSpan.Days truncates, so 7 days and 20 hours counts as 7.
        /// </summary>
        public int leftdays;


        /// <summary>
        /// pPracticeGuid keeps the ID from the last successful or suspended logon. It is used as
        /// the ID when the free trial is extended and when the subscription is updated.
        /// </summary>
        Guid pPracticeGuid = Guid.Empty;
        /// <summary>
        /// The last authentication response is kept here so the popup buttons can act on the same
        /// user without authenticating again. btnContinue_Click passes its User to SetValue, and
        /// btnpopupsave_Click checks its role.
        /// </summary>
        LogonResponseProxy IsContinueFreeTrialResult = new LogonResponseProxy();

        /// <summary>
        /// These fields are filled in window_Loaded from the automatedLogin configuration section.
        /// When Enabled parses as true, the saved username and password are typed into the form and
        /// Login is pressed automatically once.
        /// </summary>
        NameValueCollection _autoLoginSettings = null;
        bool _isAutomatedLoginEnabled = false;
        string _automatedUsername = null;
        string _automatedPassword = null;

        /// <summary>
        /// Shows the wait cursor only while the XAML loads. If a username was saved by a previous
        /// successful login, it is prefilled and focus goes to the password box; otherwise the
        /// e-mail box gets focus. The hidden grid row and blank label are used later by the revoked
        /// and cancelled messages.
        /// </summary>
        public Login()
        {

            Mouse.OverrideCursor = Cursors.Wait;
            InitializeComponent();
            Mouse.OverrideCursor = null;
            if (Properties.Settings.Default.UserName != string.Empty)
            {
                txtUserName.Text = Properties.Settings.Default.UserName;
                this.pbPassword.Focus();
            }
            else
            {
                this.txtUserName.TabIndex = 1;
                this.txtUserName.Focus();
            }
            lbl1.Content = string.Empty;
            // A height of zero collapses this row. The revoked and cancelled branches in CheckUser
            // also set it to zero before opening popup2.
            gridrow.Height = new GridLength(0);
        }
        #region /*-----Application upgrade------*/
        /// <summary>
        /// Builds the download target for upgrades: an EVVETIA folder inside the Internet cache
        /// folder, holding a file named Upgrade.exe. The folder is created on each read if it is
        /// missing, so both the download and the later Process.Start can rely on it existing.
        /// </summary>
        private static string UpgradeInstallerFileName
        {
            get
            {
                string installerFolder = string.Empty;
                installerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), "EVVETIA");
                if (!Directory.Exists(installerFolder))
                {
                    Directory.CreateDirectory(installerFolder);
                }

                return Path.Combine(installerFolder, "Upgrade.exe");
            }
        }

        /// <summary>
        /// Starts an asynchronous download of the installer from the given link and shows the
        /// upgrade panel. Progress and completion are reported through the two handlers below,
        /// which run the installer when the download succeeds. An empty or whitespace link does
        /// nothing, and the login window stays as it is.
        /// </summary>
        private void UpgradeApp(string upgradeInstallerLink)
        {
            if (!String.IsNullOrWhiteSpace(upgradeInstallerLink))
            {
                popUpUpgrade.Visibility = Visibility.Visible;
                txtUpgrade.Text = "Downloading upgrade installer...";
                using (WebClient client = new WebClient())
                {
                    client.DownloadFileAsync(new Uri(upgradeInstallerLink), UpgradeInstallerFileName);
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Upgrade_ProgressChanged);
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(Upgrade_DownloadCompleted);
                }
            }
        }
        /// <summary>
        /// ProgressPercentage runs from 0 to 100 and is copied unchanged onto the progress bar, for
        /// example 45 percent sets the value to 45.
        /// </summary>
        private void Upgrade_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            pbUpgrade.Value = double.Parse(e.ProgressPercentage.ToString());

        }

        /// <summary>
        /// On success the login window closes first, then the downloaded installer is started with
        /// the runas verb, which asks Windows to run it elevated. On any download error only the
        /// status text changes and the window stays open.
        /// </summary>
        private void Upgrade_DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                txtUpgrade.Text = "Running EVVETIA upgrade...";
                Close();
                var proc = new ProcessStartInfo(UpgradeInstallerFileName);
                proc.Verb = "runas";
                Process.Start(proc);
            }
            else
            {
                txtUpgrade.Text = "Download failed. Please check your connection";
            }
        }
        #endregion
        /// <summary>
        /// While the pricing popup or the subscribe-now notice is open, the close command is
        /// swallowed and focus goes back to the coupon box, so the window cannot close behind an
        /// open popup.
        /// </summary>
        private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (popup.IsOpen || frmSubscribeNow.IsOpen)
            {
                txtCouponCode.Focus();
                return;
            }
            Close();
        }

        /// <summary>
        /// The window has no standard title bar to drag, so a left-button press anywhere moves it
        /// with DragMove. Dragging is blocked while the pricing popup is open and focus returns to
        /// the coupon box instead.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (popup.IsOpen == true)
            {
                txtCouponCode.Focus();
                return;
            }
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// Clears the per-login values that other screens keep in Application.Current.Properties,
        /// then validates the input and calls CheckUser. The validation checks are chained, so only
        /// the first input problem is kept. The internet check runs on its own afterwards and
        /// overwrites that message. For example, an empty password while offline shows only the
        /// no-internet notice.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            bool validationFlag = false;
            string message = "";
            // Each key is removed before it is added because Properties.Add would fail on a key
            // left behind by an earlier attempt in the same session.
            Application.Current.Properties.Remove("IsCalendarBack");
            Application.Current.Properties.Add("IsCalendarBack", "0");
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            Application.Current.Properties.Remove("UserDetailsID");
            Application.Current.Properties.Remove("RecordID");
            Application.Current.Properties.Remove("RecordType");
            if (txtUserName.Text.Length <= 0)
            {
                message = "Please enter an e-mail address.";
                validationFlag = true;
            }
            else if (pbPassword.Password.Length <= 0)
            {
                message = "Please enter your password.";
                validationFlag = true;
            }
            else if (pbPassword.Password.Length < 3)
            {
                message = "Password requires 3 or more characters.";
                validationFlag = true;
            }
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                message = "Unable to access the EVVETIA database because there is no internet connection.\n Please connect to the internet.";
                validationFlag = true;
            }
            if (!validationFlag)
            {
                // The local time zone Id is stored for later API calls. listConsultationView, for
                // example, passes Properties["LocalTimeZone"] to the notes search.
                TimeZoneInfo localZone = TimeZoneInfo.Local;
                Application.Current.Properties.Remove("LocalTimeZone");
                Application.Current.Properties.Add("LocalTimeZone", localZone.Id);

                string userName = txtUserName.Text;
                string password = pbPassword.Password;

                CheckUser(userName, password);

            }
            else
            {
                EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK confirmation = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", message,false);
                confirmation.ShowDialog();
                // In automated mode the Login button starts disabled. After a failed validation it
                // is turned back on so a person can retry by hand.
                EnableLoginButtonInAutomatedMode();
            }
            CommonResource.RemoveCursor();

        }

        /// <summary>
        /// Turns the Login button back on only in automated-login mode. In normal mode the button
        /// is never disabled, so there is nothing to restore. Failure branches in CheckUser call it
        /// before returning.
        /// </summary>
        private void EnableLoginButtonInAutomatedMode()
        {
            if (_isAutomatedLoginEnabled)
            {
                btnLogin.IsEnabled = true;
            }
        }

        /// <summary>
        /// Check Login user is valid or not. If valid then get user details and save in system varibles
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>

        private void CheckUser(string userName, string password)
        {
            // Sends the e-mail and the MD5 hash of the password to the authentication route. It
            // maps the returned StatusID onto AuthStatus and branches. Every branch ends in one of
            // four outcomes: a blocking notice, the upgrade download, a popup that waits for the
            // user, or SetValue, which completes the login and opens the main window.
            EVVETIA.Objects.Constants.AuthStatus status = EVVETIA.Objects.Constants.AuthStatus.DoesNotExist;
            var loginModel = new LogonProxy
            {
                Email = userName,
                Password = EVVETIAHelper.GetMD5HashData(password),
                IsApp = true
            };
            // This empty instance is replaced with server values in the Success and Suspended
            // branches. The Expired branch passes it on unchanged.
            SubscribeDetails objSubscribeDetails = new SubscribeDetails();

            var logon = APIHelper<LogonResponseProxy>.PostJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.Portal.User.AUTHENTICATE_USER, loginModel
                      , EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer, null
                      , EVVETIA.Objects.Constants.SourceIdenfifier.App
                      , null);
            // StatusID is turned into text and parsed as the enum name or number. If the parse
            // fails, TryParse sets status to the enum's zero value rather than keeping the
            // DoesNotExist set above.
            Enum.TryParse<EVVETIA.Objects.Constants.AuthStatus>(logon.Response.StatusID.ToString(), out status);

            // The response is stored before branching so that btnContinue_Click and
            // btnpopupsave_Click can reuse logon.User after CheckUser has returned early to show a
            // popup.
            IsContinueFreeTrialResult = logon;


            switch (status)
            {
                case Objects.Constants.AuthStatus.DoesNotExist:
                    var AuthStatusDoesNotExist = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "The E-mail Address or Password you entered do not match.\n Please try again.",false);
                    AuthStatusDoesNotExist.ShowDialog();
                    EnableLoginButtonInAutomatedMode();
                    CommonResource.RemoveCursor();
                    break;
                case Objects.Constants.AuthStatus.NotAllowed:
                    EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK AuthStatusNotAllowed = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "You are not authorized to access this application.\n Please contact the Administrator.",false);
                    AuthStatusNotAllowed.ShowDialog();
                    EnableLoginButtonInAutomatedMode();
                    break;
                case Objects.Constants.AuthStatus.InvalidAppVersion:
                    {
                        // For an outdated client the server's Data payload is deserialized as an
                        // AppVersionModel giving the link, version and force flag. A forced
                        // upgrade deletes the EVVETIA\System folder under local application data
                        // and shows an OK-only notice; otherwise the user chooses between OK and
                        // Cancel.
                        var versionDetails = (AppVersionModel)JsonConvert.DeserializeObject(logon.Response.Data.ToString(), typeof(AppVersionModel));
                        string link = versionDetails.DownloadLink;
                        string version = versionDetails.Version;
                        var isforce = versionDetails.IsForce;
                        var result = System.Windows.Forms.DialogResult.None;
                        if (isforce == true)
                        {
                            DirectoryInfo NewVersionDownloadFileDirectory = new DirectoryInfo(System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA"), "System"));
                            if (NewVersionDownloadFileDirectory.Exists)
                            {
                                NewVersionDownloadFileDirectory.Delete(true);
                            }
                            result = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "A new EVVETIA version has been released.\n You must upgrade to this version now.",false){TopMost=false}.ShowDialog();
                        }
                        else
                        {
                            result = new frmAllertConfirm("EVVETIA Notice", "A new EVVETIA version has been released.\n You may upgrade to this version (click OK) or continue using the current version (click Cancel)", true) { TopMost = false }.ShowDialog();
                        }
                        // The dialog result is compared by its name. OK starts the download
                        // through UpgradeApp. Any other result, including closing a forced-upgrade
                        // notice without OK, continues the login through SetValue with the current
                        // version.
                        if (result.ToString() == "OK")
                        {
                            UpgradeApp(link);
                        }
                        else
                        {
                            SetValue(logon.User);
                        }
                    }
                    break;
                case Objects.Constants.AuthStatus.Success:
                    // A RoleBitValue of exactly 32 gets the message that clients may not use the
                    // Windows application, and the method returns without re-enabling the Login
                    // button.
                    if (logon.User.RoleBitValue == 32)
                    {
                        frmAllertConfirmFor_OK confirmation = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Clients may not use the Windows application.",false);
                        confirmation.ShowDialog();
                        return;
                    }
                    else if (logon.User.Is_Revoked == true)
                    {
                        gridrow.Height = new GridLength(0);
                        lbl1.Content = "Your access to the EVVETIA application has\nbeen revoked.";
                        lblIsRevoked.Visibility = Visibility.Visible;
                        lblIsSubscriptionCancelled.Visibility = Visibility.Hidden;
                        lblIssubscriptionsuspended.Visibility = Visibility.Hidden;
                        popup2.IsOpen = true;
                        return;
                    }
                    else if (logon.User.Subscription_Cancelled == true)
                    {
                        gridrow.Height = new GridLength(0);
                        lbl1.Content = "Thank you for your subscription to the EVVETIA\napplication.You subscription has now been\ncancelled.";
                        lblIsRevoked.Visibility = Visibility.Hidden;
                        lblIsSubscriptionCancelled.Visibility = Visibility.Visible;
                        lblIssubscriptionsuspended.Visibility = Visibility.Hidden;

                        popup2.IsOpen = true;
                        return;
                    }

                    else if (logon.User.Active_Subscriber == false && logon.User.IsSuspended == true)
                    {
                        var result1 = new frmAllertConfirmFor_OK("EVVETIA Notice", "The EVVETIA application cannot currently be run.\n Your Practice Director has been notified by e-mail.",false);
                        EnableLoginButtonInAutomatedMode();
                        result1.ShowDialog();
                        this.Close();
                        return;
                    }
                    // The nullable server values are cast into a SubscribeDetails snapshot. The
                    // snapshot is stored under lstSubscribeDetails, and every later pricing
                    // calculation, the subscribe-now button and the license selection read it from
                    // there.
                    objSubscribeDetails = new SubscribeDetails
                    {
                        PracticeID = (int)logon.User.SubscriptionPracticeID,
                        PracticeTypeID = (int)logon.User.PracticeTypeID,
                        MonthlyRate = logon.User.MonthlyRate,
                        QuarterlyRate = logon.User.QuarterlyRate,
                        AnnualRate = logon.User.AnnualRate,
                        AnnualRateDiscountFirstYear = logon.User.AnnualRateDiscountFirstYear,
                        AnnualSupportFee = logon.User.Annual_Support_Fee,
                        AnnualSupportRateDiscountFirstYear = logon.User.Annual_Support_Fee_DiscountFirstYear,
                        SubscriptionStartDate = (DateTime)logon.User.SubscriptionStartDate,
                        SubscriptionStartDateForFirstYear = (DateTime)logon.User.SubscriptionStartDateForFirstYear,
                        DeviceHourlySupportFee = logon.User.Device_Hourly_Support_Fee,
                        IsAnnualDiscountFirstYearApply = logon.User.IsAnnualDiscountFirstYearApply,
                        Active_Subscriber = logon.User.Active_Subscriber,
                        AnnualRateRemoteLicenses = logon.User.AnnualRateRemoteLicenses,
                        MonthlyRateRemoteLicenses = logon.User.MonthlyRateRemoteLicenses,
                        NoOfActiveRemoteUsers = logon.User.NoOfActiveRemoteUsers
                    };


                    #region New code (subscription changes)-------With cancel and with in date reports are avalible otherwise not available

                    pActiveSubscriber = logon.User.Active_Subscriber;
                    pPracticeGuid = logon.User.ID;
                    Application.Current.Properties.Remove("lstSubscribeDetails");
                    Application.Current.Properties.Add("lstSubscribeDetails", objSubscribeDetails);

                    // With Term 0 and an expired flag, a practice whose PracticeTypeID is not 1 is
                    // always stopped here. AppAdmin, PracticeManager and StoreManager roles get
                    // the pricing popup; any other role only sees a notice telling them to ask
                    // those roles to subscribe.
                    if (logon.User.IsExpired == true && logon.User.Term == 0 && logon.User.PracticeTypeID != 1)
                    {

                        IsApplicationClosed = true;
                        if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                        {

                            OpenpopupWithsubscriptionDetails(objSubscribeDetails);
                            popup.IsOpen = true;
                            return;
                        }
                        else
                        {
                            var EnrollresultEnrollExpired = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Your subscription to the EVVETIA application has expired.\n Please advise your Practice Director or Practice Manager to login to EVVETIA to subscribe.",false);
                            status = (EVVETIA.Objects.Constants.AuthStatus)EnrollresultEnrollExpired.ShowDialog();
                            return;
                        }
                    }
                    else if (logon.User.IsExpired == true && logon.User.Term == 0 && logon.User.PracticeTypeID == 1)
                    {
                        if (logon.User.MonthlyRate > 0 || logon.User.QuarterlyRate > 0 || logon.User.AnnualRate > 0)
                        {
                            IsApplicationClosed = true;
                            if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                            {
                                OpenpopupWithsubscriptionDetails(objSubscribeDetails);
                                popup.IsOpen = true;

                                return;
                            }
                            else
                            {
                                var resultExp1 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Your subscription to the EVVETIA application has expired.\n Please advise your Practice Director or Practice Manager to login to EVVETIA to renew your subscription.",false);
                                status = (EVVETIA.Objects.Constants.AuthStatus)resultExp1.ShowDialog();
                                return;
                            }
                        }
                    }
                    // A paid term (Term not 0) on a practice that is no longer an active
                    // subscriber is refused outright with a contact notice.
                    if (logon.User.Term != 0 && logon.User.Active_Subscriber == false)
                    {

                        frmAllertConfirmFor_OK confirmation = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "You do not have access for application.\n Please contact support@vendor.example",false);
                        EnableLoginButtonInAutomatedMode();
                        status = (EVVETIA.Objects.Constants.AuthStatus)confirmation.ShowDialog();
                        return;
                    }
                    #region Check Relese Version details
                    // A release date later than the install date means a newer build exists. The
                    // user may then install it now or carry on; choosing OK with a nonempty
                    // DownloadLink starts UpgradeApp and skips the rest of the login.
                    TimeSpan ReleseDateInterval = logon.User.ReleaseDate - logon.User.InstallDate;
                    var resultVersion = System.Windows.Forms.DialogResult.None;
                    if (ReleseDateInterval.TotalMilliseconds > 0)
                    {
                        resultVersion = new EVVETIA.Win.Views.Partial.frmAllertConfirm("EVVETIA Notice", "An optional update is available for the EVVETIA application.\n Would you like to install it now?", true) { TopMost = false }.ShowDialog();


                    }

                    if (resultVersion.ToString() == "OK")
                    {
                        if (!String.IsNullOrEmpty(logon.User.DownloadLink))
                        {
                            UpgradeApp(logon.User.DownloadLink);
                        }
                    }
                    else
                    {
                        #region Start----- New , If Suspened True and Expired TRUE  but Not Suspeneded After

                        // When the time zone's standard name is Pacific Standard Time, three hours
                        // are added to the current local time before the expiry comparisons below;
                        // every other zone uses an offset of zero. Only those two offset
                        // comparisons use it; the leftdays count further down does not.
                        TimeZone currentTimeZone = TimeZone.CurrentTimeZone;
                        int offset = 0;
                        if (currentTimeZone != null)
                        {
                            if (currentTimeZone.StandardName == "Pacific Standard Time")
                            {
                                offset = 3;
                            }
                            else
                            {
                                offset = 0;


                            }
                        }

                        bool isExpiredWithintime = false;
                        DateTime PracticeLocalTime;
                        DateTime SubstartTime;
                        // The subscription expires one day before the first anniversary of its
                        // start date. A start on day D of a month gives an expiry of day D minus
                        // one, one year later, so the practice is past expiry from the anniversary
                        // itself onwards.
                        SubstartTime = Convert.ToDateTime(objSubscribeDetails.SubscriptionStartDate);
                        DateTime subscriptionexpiredDate = SubstartTime.Date;
                        subscriptionexpiredDate = subscriptionexpiredDate.AddYears(1);
                        subscriptionexpiredDate = subscriptionexpiredDate.AddDays((double)-1);

                        // isExpiredWithintime is true only for an active, paid, suspended practice
                        // whose year has already run out. Such a practice is sent on to the expiry
                        // popup instead of the suspension notice, because renewing is the way back
                        // in.
                        if (logon.User.Term != 0 && logon.User.Active_Subscriber == true && logon.User.IsSuspended == true)
                        {
                            PracticeLocalTime = System.DateTime.Now;
                            PracticeLocalTime = PracticeLocalTime.AddHours(offset);
                            DateTime dateTime1 = PracticeLocalTime.Date;
                            SubstartTime = Convert.ToDateTime(subscriptionexpiredDate);
                            if (dateTime1 > SubstartTime.Date)
                            {
                                isExpiredWithintime = true;
                            }
                        }

                        if (isExpiredWithintime == false)
                        {
                            // Any other suspended user is shown the suspension notice and the
                            // window closes.
                            if (logon.User.IsSuspended == true)
                            {
                                var result5 = new frmAllertConfirmFor_OK("EVVETIA Notice", "The EVVETIA application cannot currently be run.\n Your Practice Director has been notified by e-mail.",false);
                                result5.ShowDialog();
                                EnableLoginButtonInAutomatedMode();
                                this.Close();
                                return;
                            }
                        }

                        // For every paid term, reaching the day after the expiry date counts as
                        // expired. The same role split as above then decides between the pricing
                        // popup and a notice.
                        if (logon.User.Term != 0)
                        {
                            PracticeLocalTime = System.DateTime.Now;
                            PracticeLocalTime = PracticeLocalTime.AddHours(offset);
                            DateTime dateTime2 = PracticeLocalTime.Date;
                            SubstartTime = Convert.ToDateTime(subscriptionexpiredDate);
                            if (dateTime2 > SubstartTime.Date)
                            {
                                IsApplicationClosed = true;
                                if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                                {
                                    OpenpopupWithsubscriptionDetails(objSubscribeDetails);
                                    popup.IsOpen = true;
                                    return;
                                }
                                else
                                {
                                    var resultExp1 = new frmAllertConfirmFor_OK("EVVETIA Notice", "Your subscription to the EVVETIA application has expired.\n Please advise your Practice Director or Practice Manager to login to EVVETIA to renew your subscription.",false);
                                    status = (EVVETIA.Objects.Constants.AuthStatus)resultExp1.ShowDialog();
                                    return;
                                }
                            }
                        }
                        // Free-trial handling applies only to Term 0 inactive practices that have
                        // not already chosen to continue the trial in this window. leftDays counts
                        // days from today to EndDate. For example, an end date ten days away gives
                        // 10, and an end date already passed gives zero or a negative number.
                        if (logon.User.Term == 0 && logon.User.Active_Subscriber == false)
                        {
                            if (IsContinueFreeTrial == false)
                            {
                                DateTime PracticeLoacalTime = System.DateTime.Today;
                                DateTime SubscriptionEndDate = logon.User.EndDate;
                                int leftDays = SubscriptionEndDate.Subtract(PracticeLoacalTime).Days;

                                // For PracticeTypeID 1 with every rate at zero, no notice is
                                // shown. Once the trial has run out (leftDays below 1), the server
                                // is asked to extend it through INCREASE_FREETRIAL. The reply is
                                // not examined, and the login then continues to SetValue.
                                if (logon.User.PracticeTypeID == 1 && logon.User.AnnualRate <= 0 && logon.User.MonthlyRate <= 0 && logon.User.QuarterlyRate <= 0)
                                {
                                    if (leftDays < 1)
                                    {
                                        LogonModel model = new LogonModel { SubscriptionPracticeID = logon.User.SubscriptionPracticeID, FreeTrialLength = logon.User.FreeTrialLength, ID = pPracticeGuid };
                                        var UpdateResult = APIHelper<ResponseProxy>.PostJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.Settings.INCREASE_FREETRIAL, model
                                            , EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer, null
                                            , EVVETIA.Objects.Constants.SourceIdenfifier.App
                                            , null);
                                    }
                                }
                                else
                                {
                                    // Other trial practices see the days-left notice. Only the
                                    // three manager roles see the Subscribe Now button; other
                                    // roles get the extra text asking a manager to log in. The
                                    // method then returns and waits for btnContinue_Click or
                                    // btnSubscribeNow_Click.
                                    lblDisplayText.Text = "You have " + leftDays.ToString() + " days left on your free trial.\n Your free trial expires " + SubscriptionEndDate.ToString("MMMM dd, yyyy") + ".";
                                    btnContinue.Content = "Continue Free Trial";
                                    if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                                    {
                                        btnSubscribeNow.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        btnSubscribeNow.Visibility = Visibility.Hidden;
                                        lblDisplayText.Text = string.Empty;
                                        lblDisplayText.Text = "You have " + leftDays.ToString() + " days left on your free trial.\n Your free trial expires " + SubscriptionEndDate.ToString("MMMM dd, yyyy") + ". \n \n Please advise your Practice Director or Practice Manager \n to login to EVVETIA to subscribe.";

                                    }
                                    frmSubscribeNow.IsOpen = true;
                                    return;
                                }
                            }
                        }
                        // leftdays is kept in the field because btnpopupsave_Click sends it later.
                        // For active paid subscribers, seven or fewer days before expiry brings up
                        // the renewal notice. For example, with 5 days left the Continue button
                        // becomes Exit and pIsSubscription is set to true.
                        pIsSubscription = false;
                        DateTime PracticeCurTime = System.DateTime.Today;
                        DateTime subscriptionExpiredDate = subscriptionexpiredDate;
                        leftdays = subscriptionExpiredDate.Subtract(PracticeCurTime).Days;
                        if (logon.User.Term != 0 && logon.User.Active_Subscriber == true)
                        {
                            if (leftdays <= 7)

                            {
                                lblDisplayText.Text = "You have " + leftdays.ToString() + " days left on your subscription.\n Your subscription expires " + subscriptionExpiredDate.ToString("MMMM dd, yyyy") + ". ";
                                btnContinue.Content = "Exit";
                                btnSubscribeNow.Content = "Renew Subscription";
                                if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                                {
                                    btnSubscribeNow.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    btnSubscribeNow.Visibility = Visibility.Hidden;
                                    lblDisplayText.Text = string.Empty;
                                    lblDisplayText.Text = "You have " + leftdays.ToString() + " days left on your subscription.\n Your subscription expires " + subscriptionExpiredDate.ToString("MMMM dd, yyyy") + ".\n\n Please advise your Practice Director or Practice Manager  \n to login to EVVETIA to renew your subscription.  ";
                                }
                                frmSubscribeNow.IsOpen = true;
                                pIsSubscription = true;
                                return;
                            }
                        }
                        #endregion
                        // Reached only when no earlier branch returned: the user may enter, and
                        // SetValue loads the settings and opens the main window.
                        SetValue(logon.User);
                    }
                    #endregion

                    #endregion

                    break;
                case Objects.Constants.AuthStatus.Suspended:
                    {
                        // A suspended response can still carry the user record. In that case the
                        // subscription snapshot is stored just as in the Success branch, so the
                        // pricing popup has rates to work with.
                        if (logon.User != null)
                        {
                            objSubscribeDetails = new SubscribeDetails
                            {
                                PracticeID = (int)logon.User.SubscriptionPracticeID,
                                PracticeTypeID = (int)logon.User.PracticeTypeID,
                                MonthlyRate = logon.User.MonthlyRate,
                                QuarterlyRate = logon.User.QuarterlyRate,
                                AnnualRate = logon.User.AnnualRate,
                                AnnualRateRemoteLicenses = logon.User.AnnualRateRemoteLicenses,
                                MonthlyRateRemoteLicenses = logon.User.MonthlyRateRemoteLicenses,
                                AnnualRateDiscountFirstYear = logon.User.AnnualRateDiscountFirstYear,
                                AnnualSupportFee = logon.User.Annual_Support_Fee,
                                AnnualSupportRateDiscountFirstYear = logon.User.Annual_Support_Fee_DiscountFirstYear,
                                SubscriptionStartDate = (DateTime)logon.User.SubscriptionStartDate,
                                SubscriptionStartDateForFirstYear = (DateTime)logon.User.SubscriptionStartDateForFirstYear,
                                DeviceHourlySupportFee = logon.User.Device_Hourly_Support_Fee,
                                IsAnnualDiscountFirstYearApply = logon.User.IsAnnualDiscountFirstYearApply,
                                Active_Subscriber = logon.User.Active_Subscriber
                            };

                            pActiveSubscriber = logon.User.Active_Subscriber;


                            pPracticeGuid = logon.User.ID;
                            Application.Current.Properties.Remove("lstSubscribeDetails");
                            Application.Current.Properties.Add("lstSubscribeDetails", objSubscribeDetails);

                            DateTime SubstartTime = Convert.ToDateTime(objSubscribeDetails.SubscriptionStartDate);
                            DateTime subscriptionexpiredDate = SubstartTime.Date;
                            subscriptionexpiredDate = subscriptionexpiredDate.AddYears(1);
                            subscriptionexpiredDate = subscriptionexpiredDate.AddDays((double)-1);
                            // An active paid subscriber whose year has ended is handled as expired
                            // instead of suspended, so managers can renew. This comparison uses
                            // the plain local date with no time-zone offset.
                            if (logon.User.Term != 0 && logon.User.Active_Subscriber == true)
                            {
                                SubstartTime = Convert.ToDateTime(System.DateTime.Now);
                                DateTime dateTime3 = SubstartTime.Date;
                                SubstartTime = Convert.ToDateTime(subscriptionexpiredDate);
                                if (dateTime3 > SubstartTime.Date)
                                {
                                    IsApplicationClosed = true;
                                    if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                                    {
                                        OpenpopupWithsubscriptionDetails(objSubscribeDetails);
                                        popup.IsOpen = true;
                                        return;
                                    }
                                    else
                                    {
                                        var resultExp1 = new frmAllertConfirmFor_OK("EVVETIA Notice", "Your subscription to the EVVETIA application has expired.\n Please advise your Practice Director or Practice Manager.",false);
                                        status = (EVVETIA.Objects.Constants.AuthStatus)resultExp1.ShowDialog();
                                        return;
                                    }
                                }
                            }
                        }

                        // Every other suspended case, including a response with no user record,
                        // ends with the suspension notice and closes the login window.
                        frmAllertConfirmFor_OK confirmation = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "The EVVETIA application cannot currently be run.\n Your Practice Director has been notified by e-mail.",false);
                        EnableLoginButtonInAutomatedMode();
                        var resultSuspend = confirmation.ShowDialog();
                        this.Close();
                    }
                    break;
                case Objects.Constants.AuthStatus.Expired:

                    // For an Expired status the manager roles go straight to the pricing popup and
                    // the Login button is re-enabled for automated mode; other roles get a notice.
                    IsApplicationClosed = true;
                    if (logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || logon.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
                    {

                        OpenpopupWithsubscriptionDetails(objSubscribeDetails);
                        popup.IsOpen = true;
                        EnableLoginButtonInAutomatedMode();
                        return;
                    }
                    else
                    {
                        var resultExp1 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Your subscription to the EVVETIA application has expired.\n Please advise your Practice Director or Practice Manager.",false);
                        status = (EVVETIA.Objects.Constants.AuthStatus)resultExp1.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Finishes a login. It clears local working folders, collects user, practice and lookup
        /// data from several API calls into one UserSetting, publishes it and individual user
        /// values in Application.Current.Properties, and opens the main window. If any step throws,
        /// the catch block only clears the wait cursor, so the login window stays open with no
        /// message.
        /// </summary>
        private void SetValue(LogonModel user)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // An empty theme is replaced here so that UserSetting.CurrentUser always carries a
                // theme name.
                user.Theme = string.IsNullOrEmpty(user.Theme) ? "Windows 8 Touch" : user.Theme;
                UserSetting objUserSetting = new UserSetting();
                var basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA");
                // The Temp folder under local application data is emptied by deleting and
                // recreating it. The AuditLog folder is deleted and not recreated. Failures to
                // delete, such as files still in use, are ignored so the login can go on.
                DirectoryInfo NewVersionDownloadFileDirectory = new DirectoryInfo(System.IO.Path.Combine(basePath, "Temp"));
                if (NewVersionDownloadFileDirectory.Exists)
                {
                    try
                    {
                        NewVersionDownloadFileDirectory.Delete(true);

                    }
                    catch(Exception ex)
                    { }
                }

                if (!Directory.Exists(System.IO.Path.Combine(basePath, "Temp")))
                {
                    Directory.CreateDirectory(System.IO.Path.Combine(basePath, "Temp"));
                }
                DirectoryInfo NewAuditDirectory = new DirectoryInfo(System.IO.Path.Combine(basePath, "AuditLog"));
                if (NewAuditDirectory.Exists)
                {
                    try
                    {
                        NewAuditDirectory.Delete(true);

                    }
                    catch (Exception ex)
                    { }
                }

                // CurrentUser holds the same object as user, so the following assignments copy
                // each property onto itself and leave the values unchanged.
                objUserSetting.CurrentUser = user;
                objUserSetting.BasePath = basePath;
                objUserSetting.CurrentUser.RoleBitValue = user.RoleBitValue;
                objUserSetting.CurrentUser.ClientID = user.ClientID;
                objUserSetting.CurrentUser.RefVatId = user.RefVatId;
                objUserSetting.CurrentUser.IsResearch = user.IsResearch;
                objUserSetting.CurrentUser.ResearchDate = user.ResearchDate;

                //User Setting
                Application.Current.Properties.Remove("AppoientmentStartDate");
                // The key is reset to null on every login, which clears any appointment start date
                // left from a previous session.
                Application.Current.Properties.Add("AppoientmentStartDate", null);

                // Practice Setting
                AppSettingProxy objAppSettingProxy = APIHelper<AppSettingProxy>.GetJsonAsync(
                      ServiceRouteData.App.Common.Settings.GET_SETTINGS
                      , EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer);

                // Diagnosis and procedure colour details and the template tag list (master items
                // of type 28) are fetched once here and cached on UserSetting for the rest of the
                // session.
                List<DiagnosisProcedureModel> lstdiagnosisProcedureModel = new List<DiagnosisProcedureModel>();
                lstdiagnosisProcedureModel = APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_COMMAN_DIAGNOSIS_PROCEDURE_COLOR_DETAILS,
                       EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer);
                objUserSetting.DiagnosisProcedure = lstdiagnosisProcedureModel;
                //Fill Master Items

                dynamic param = new ExpandoObject();
                param.type = 28;
                objUserSetting.TemplateTagList = APIHelper<ListCommonIdModel>.GetJsonAsync(
                    ServiceRouteData.App.Common.Master.GET_MASTERITMS_DDL, Objects.Constants.SourceIdenfifier.AuthorizationServer, param);


                //Get allclients has patients
                try
                {
                    // The client, patient and referring-vet search lists are loaded together. If
                    // any of the three calls or casts fails, the remaining lists are skipped and
                    // the login continues without them.
                    EVVETIA.Objects.Models.ListCommonModel effect = EVVETIA.Win.ViewModels.Common.CommonResource.BindAllClientHasPatients();
                    objUserSetting.ClientSearchList = (List<EVVETIA.Objects.Models.CommonModel>)effect;
                    //Get all patients has clients
                    EVVETIA.Objects.Models.ListCommonModel effect1 = EVVETIA.Win.ViewModels.Common.CommonResource.BindAllPatientsHasClient();
                    objUserSetting.PatientSearchList = (List<EVVETIA.Objects.Models.CommonModel>)effect1;
                    //Get allReferringVet has clients
                    EVVETIA.Objects.Models.ListCommonModel effect2 = EVVETIA.Win.ViewModels.Common.CommonResource.BindAllReferringVetHasClient();
                    objUserSetting.ReferringVetSearchList = (List<EVVETIA.Objects.Models.CommonModel>)effect2;
                }
                catch
                {

                }
                // The practice settings are copied only when the settings call returned data.
                // Without them UserSetting keeps its defaults and no DateTimeFormate or
                // addTemplatesDetails key is written.
                if (objAppSettingProxy != null)
                {
                    //Set Default Practice Weight Unit
                    objUserSetting.SystemSetting = objAppSettingProxy.SystemSetting;
                    if (objAppSettingProxy.PracticeSetting != null)
                    {
                        objUserSetting.WeightUOMID = objAppSettingProxy.PracticeSetting.WeightUOMID;
                        objUserSetting.NumberOFCount = objAppSettingProxy.PracticeSetting.NumberOFCount;
                        objUserSetting.ClientWelcomeEmailText = objAppSettingProxy.PracticeSetting.ClientWelcomeEmailText;
                        objUserSetting.ReferringVetWelcomeEmailTex = objAppSettingProxy.PracticeSetting.ReferringVetWelcomeEmailTex;
                        objUserSetting.Practice_ContactEmail = objAppSettingProxy.PracticeSetting.Practice_ContactEmail;
                        objUserSetting.SumOfRoleBitValue = objAppSettingProxy.PracticeSetting.SumOfRoleBitValue;
                        objUserSetting.IsCanineSelected = objAppSettingProxy.PracticeSetting.IsCanineSelected;
                        //Set Default Practice DateFormat
                        objUserSetting.DateFormat = objAppSettingProxy.PracticeSetting.DateFormat;
                        objUserSetting.IsReferringVetAccept = objAppSettingProxy.PracticeSetting.IsReferringVetAccept;
                        objUserSetting.WeightUOMID = objAppSettingProxy.PracticeSetting.WeightUOMID;
                        objUserSetting.TemperatureUOMID = objAppSettingProxy.PracticeSetting.TemperatureUOMID;

                        objUserSetting.IsPlaqueandCalculusIndex = objAppSettingProxy.PracticeSetting.IsPlaqueandCalculusIndex;
                        objUserSetting.IsFESelected = objAppSettingProxy.PracticeSetting.IsFESelected;

                        objUserSetting.IsMobilitySelected = objAppSettingProxy.PracticeSetting.IsMobilitySelected;
                        objUserSetting.IsGISelected = objAppSettingProxy.PracticeSetting.IsGISelected;
                        objUserSetting.IsPDSelected = objAppSettingProxy.PracticeSetting.IsPDSelected;
                        objUserSetting.IsCHSelected = objAppSettingProxy.PracticeSetting.IsCHSelected;
                        objUserSetting.IsPALBRSelected = objAppSettingProxy.PracticeSetting.IsPALBRSelected;
                        objUserSetting.IsGBIBRSelected = objAppSettingProxy.PracticeSetting.IsGBIBRSelected;

                        objUserSetting.IsWorstPDScore = objAppSettingProxy.PracticeSetting.IsWorstPDScore;
                        objUserSetting.IsRADtaken = objAppSettingProxy.PracticeSetting.IsRADtaken;
                        objUserSetting.IsMobilitySelectedTeeth = objAppSettingProxy.PracticeSetting.IsMobilitySelectedTeeth;
                        objUserSetting.IsCastorID = objAppSettingProxy.PracticeSetting.IsCastorID;
                        objUserSetting.IsFESelectedTeeth = objAppSettingProxy.PracticeSetting.IsFESelectedTeeth;
                        objUserSetting.IsAnestheticLocalDateTime = objAppSettingProxy.PracticeSetting.IsAnestheticLocalDateTime;
                        objUserSetting.IsAbbreviationSearch = objAppSettingProxy.PracticeSetting.IsAbbreviationSearch;
                        objUserSetting.IsMedicalDescriptionSearch = objAppSettingProxy.PracticeSetting.IsMedicalDescriptionSearch;
                        objUserSetting.IsDentalChartSettings = objAppSettingProxy.PracticeSetting.IsDentalChartSettings;
                        objUserSetting.WeightUOM = objAppSettingProxy.PracticeSetting.WeightUOM;
                        objUserSetting.TemperatureUOM = objAppSettingProxy.PracticeSetting.TemperatureUOM;
                        objUserSetting.DefaultVetId = objAppSettingProxy.PracticeSetting.DefaultVetId;
                        objUserSetting.ContactUsLink = objAppSettingProxy.PracticeSetting.ContactUsLink;

                        objUserSetting.IsCaseSummaryUpdate = objAppSettingProxy.PracticeSetting.IsCaseSummaryUpdate;
                        objUserSetting.IsConsultationUpdate = objAppSettingProxy.PracticeSetting.IsConsultationUpdate;
                        objUserSetting.IsMasterProblemListUpdate = objAppSettingProxy.PracticeSetting.IsMasterProblemListUpdate;
                        objUserSetting.IsProgressNotesUpdate = objAppSettingProxy.PracticeSetting.IsProgressNotesUpdate;
                        objUserSetting.IsRecheckUpdate = objAppSettingProxy.PracticeSetting.IsRecheckUpdate;

                        // The country starts at zero and is overwritten only when both
                        // PracticeDetails and its ContactDetails are present.
                        objUserSetting.MasterPracticeCountryID = 0;

                        Application.Current.Properties.Remove("DateTimeFormate");
                        Application.Current.Properties.Add("DateTimeFormate", objAppSettingProxy.PracticeSetting.DateFormat);

                        DefaultTemplatesDetails addTemplatesDetails = new DefaultTemplatesDetails();
                        addTemplatesDetails.CaseSummaryTemplateValue = objAppSettingProxy.PracticeSetting.CaseSummaryTemplate;
                        addTemplatesDetails.ConsultationTemplateValue = objAppSettingProxy.PracticeSetting.ConsultationTemplate;
                        addTemplatesDetails.MasterProblemListTemplateValue = objAppSettingProxy.PracticeSetting.MasterProblemListTemplate;
                        addTemplatesDetails.ProgressNotesTemplateValue = objAppSettingProxy.PracticeSetting.ProgressNotesTemplate;
                        addTemplatesDetails.RecheckTemplateValue = objAppSettingProxy.PracticeSetting.RecheckTemplate;

                        Application.Current.Properties.Remove("addTemplatesDetails");
                        Application.Current.Properties.Add("addTemplatesDetails", addTemplatesDetails);

                        //Set Default Practice CountryID
                        if (objAppSettingProxy.PracticeSetting.PracticeDetails != null)
                        {
                            if (objAppSettingProxy.PracticeSetting.PracticeDetails.ContactDetails != null)
                            {
                                objUserSetting.MasterPracticeCountryID = (int)objAppSettingProxy.PracticeSetting.PracticeDetails.ContactDetails.CountryID;
                            }

                        }

                    }
                }
                // UserSetting is published here and again after the logo is resolved. Both times
                // it is the same object, so screens reading it later also see
                // PracticeLogoFilePath.
                Application.Current.Properties.Remove("UserSetting");
                Application.Current.Properties.Add("UserSetting", objUserSetting);


                // Unlike the keys above, these are added without a prior Remove, so they must not
                // already exist when SetValue runs.
                Application.Current.Properties.Add("UserID", user.ID);
                Application.Current.Properties.Add("IsVisualChangePassword", user.IsVisualChangePassword);
                Application.Current.Properties.Add("FirstName", user.FirstName);
                Application.Current.Properties.Add("LastName", user.LastName);
                Application.Current.Properties.Add("Title", user.Title);
                Application.Current.Properties.Add("Email", user.Email);
                Application.Current.Properties.Add("PracticeID", user.PracticeID);
                Application.Current.Properties.Add("RoalID", user.RoleBitValue);
                Application.Current.Properties.Remove("Theme");
                // An empty theme is stored as Windows8Touch here, but user.Theme was already given
                // a default at the top of the method, so this fallback is not reached.
                Application.Current.Properties.Add("Theme", string.IsNullOrEmpty(user.Theme) ? "Windows8Touch" : user.Theme);
                Application.Current.Properties.Add("PracticeName", user.PracticeName);
                Application.Current.Properties.Add("PracticeSubDomain", user.PracticeSubDomain);
                #region Practice Logo
                // The practice logo is downloaded into a folder named after the practice ID under
                // the base path. The path is kept only if the file is actually there afterwards.
                // With no logo ID, a default image path under System is used.
                Guid LogoFileID = (objAppSettingProxy != null && objAppSettingProxy.PracticeSetting != null && objAppSettingProxy.PracticeSetting.PracticeDetails != null) ? objAppSettingProxy.PracticeSetting.PracticeDetails.LogoFileID : Guid.Empty;
                if (LogoFileID != Guid.Empty)
                {

                    CommonResource.DownloadLogoFile(LogoFileID, objAppSettingProxy.PracticeSetting.PracticeDetails.ID.ToString(), basePath);

                    string filePath = Path.Combine(basePath, objAppSettingProxy.PracticeSetting.PracticeDetails.ID.ToString(), objAppSettingProxy.PracticeSetting.PracticeDetails.LogoFileDetail.FileName);
                    {
                        if (File.Exists(filePath))
                        {
                            objUserSetting.PracticeLogoFilePath = filePath;
                        }
                    }
                }
                else
                {
                    objUserSetting.PracticeLogoFilePath = "System\\pawlogo.jpg";
                }
                #endregion
                Application.Current.Properties.Remove("UserSetting");
                Application.Current.Properties.Add("UserSetting", objUserSetting);
                ShowMainView();
            }
            catch(Exception ex)
            {
                Mouse.OverrideCursor = null;
            }
        }

        public List<Animal> lstAllRecords { get; private set; }
        /// <summary>
        /// Searches all notes of the given type with empty client, patient and vet filters, and
        /// turns each into an Animal record. For every note with text, and for every Body Weight
        /// note (type 3) even without text, it also generates a PDF report. Types 4, 5, 12, 13 and
        /// 14 map to Consultation, Recheck, Master Problem List, Hospital Flowsheet and Notes, and
        /// Case Summary; other types get an empty label.
        /// </summary>
        private List<Animal> listConsultationView(int pNotesType)
        {
            List<NotesModel> ConsultModel = new List<NotesModel>();
            List<Animal> ConsultList = new List<Animal>();


            dynamic notetypes = new ExpandoObject();
            notetypes.noteType = pNotesType;
            notetypes.clientId = Guid.Empty; //ClientID
            notetypes.patientId = Guid.Empty; //PatientID 
            notetypes.pracVetId = Guid.Empty;
            notetypes.refVatId = Guid.Empty;
            notetypes.searchText = "";
            ConsultModel = APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.SEARCH_NOTES, SourceIdenfifier.AuthorizationServer, notetypes,Application.Current.Properties["LocalTimeZone"].ToString());
            if (ConsultModel!= null && ConsultModel.Count > 0)
            {
                Animal obj;
                foreach (NotesModel objConsult in ConsultModel)
                {
                    obj = new Animal();
                    obj.Notes = objConsult.Notes;
                    obj.Date = Convert.ToDateTime(objConsult.Date);
                    obj.ID = objConsult.ID;
                    if (!string.IsNullOrEmpty(obj.Notes) || objConsult.NoteType == 3)
                    {
                        string strTemplate = string.Empty;
                        if (objConsult.NoteType == 4)
                        {
                            strTemplate = "Consultation";
                        }
                        else if (objConsult.NoteType == 5)
                        {
                            strTemplate = "Recheck ";
                        }

                        else if (objConsult.NoteType == 12)
                        {
                            strTemplate = "Master Problem List ";
                        }

                        else if (objConsult.NoteType == 13)
                        {
                            strTemplate = "Hospital Flowsheet and Notes ";
                        }
                        else if (objConsult.NoteType == 14)
                        {
                            strTemplate = "Case Summary ";
                        }
                        else if (objConsult.NoteType == 3)
                        {
                            strTemplate = "Body Weight";
                        }
                        ExportChart.PdfMedicalRecordsReport(obj.ID, strTemplate, null);
                    }

                    ConsultList.Add(obj);
                }
            }
            return ConsultList;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Builds the main window with a MainViewModel whose RequestClose event closes it. The
        /// handler removes itself before closing so it cannot run twice. The username is saved for
        /// the next start before AppHelper().Login runs. The main window is owned by the login
        /// window, which is hidden rather than closed so the owner stays alive.
        /// </summary>
        private void ShowMainView()
        {
            Main Home = new Main();

            MainViewModel viewModel = new MainViewModel();
            viewModel.CurrentForm = new GenericViewModel();
            EventHandler handler = null;
            handler = delegate
            {
                viewModel.RequestClose -= handler;
                Home.Close();
            };
            viewModel.RequestClose += handler;
            Home.DataContext = viewModel;

            Properties.Settings.Default.UserName = txtUserName.Text;
            Properties.Settings.Default.Save();
            new AppHelper().Login();

            Home.Owner = this;
            Home.WindowState = System.Windows.WindowState.Maximized;
            Hide();
            Home.Show();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Does nothing offline. While the pricing popup is open it only returns focus to the
        /// coupon box. Otherwise it requires an e-mail address and posts it to the forgot-password
        /// route. A reply that converts to true shows a reset notice; anything else opens popup3.
        /// </summary>
        private void btnForgot_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (!popup.IsOpen)
            {

                AppHelper.GenterateRandomPassword();
                if (string.IsNullOrEmpty(txtUserName.Text))
                {
                    Partial.frmAllertConfirmFor_OK confirmation = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.",false);
                    confirmation.ShowDialog();
                    return;

                }
                else
                {
                    LogonProxy forgotPasswd = new LogonProxy();
                    forgotPasswd.Email = txtUserName.Text.Trim();
                    // The response string is converted with Convert.ToBoolean, so only text such
                    // as True or False is accepted.
                    var ret = Convert.ToBoolean(APIHelper<string>.PostJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.Portal.User.FORGOT_PWD, forgotPasswd
                                               , EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer, null
                                               , EVVETIA.Objects.Constants.SourceIdenfifier.App
                                               , null));
                    if (ret == true)
                    {
                        var result1 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Your password has been reset.\n Please check your e-mail.",false);
                        result1.ShowDialog();
                        return;
                    }
                    else
                    {
                        popup3.IsOpen = true;
                        return;
                    }
                }
            }

            txtCouponCode.Focus();
        }

        private void Exit()
        {
            Application.Current.Shutdown();
        }


        /// <summary>
        /// Reads the automatedLogin configuration section as name/value pairs. Missing section or
        /// keys leave automated mode off. In automated mode the credentials are filled in and the
        /// Login button is disabled. A one-shot timer then presses it after 1.5 seconds at
        /// ApplicationIdle priority, so the window has finished loading first.
        /// LoadPracticeKeySettings runs in every mode.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            this._autoLoginSettings = ConfigurationManager.GetSection("automatedLogin") as NameValueCollection;

            if (this._autoLoginSettings != null)
            {
                Boolean.TryParse(this._autoLoginSettings["Enabled"], out this._isAutomatedLoginEnabled);
                this._automatedUsername = this._autoLoginSettings["Username"];
                this._automatedPassword = this._autoLoginSettings["Password"];
            }

            this.window.Activate();

            if (this._isAutomatedLoginEnabled)
            {
                this.txtUserName.Text = this._automatedUsername;
                this.pbPassword.Password = this._automatedPassword;
            }
            else if (Settings.Default.UserName != string.Empty)
            {
                txtUserName.Text = String.Empty;
                txtUserName.Text = Settings.Default.UserName;
                this.pbPassword.Focus();
            }
            else
            {
                this.txtUserName.Focus();
                this.txtUserName.TabIndex = 1;
            }

            this.btnLogin.IsEnabled = !this._isAutomatedLoginEnabled;

            if (this._isAutomatedLoginEnabled)
            {
                // This DispatcherTimer constructor starts the timer immediately. The tick handler
                // stops it after the first tick, so the automatic login happens only once.
                new System.Windows.Threading.DispatcherTimer(
                    new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 1, milliseconds: 500),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                    this.automatedLoginTick,
                    Application.Current.Dispatcher);
            }
            LoadPracticeKeySettings();
        }

        private void automatedLoginTick(object sender, EventArgs e)
        {
            // Raising ClickEvent on the disabled button still runs btnLogin_Click, which is how
            // the automated mode logs in without enabling the button.
            this.btnLogin.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            (sender as System.Windows.Threading.DispatcherTimer).Stop();
        }

        /// <summary>
        /// Saves the subscription chosen in the pricing popup. Only the three manager roles may do
        /// so, checked against the stored logon response. The term and discount fields are set from
        /// the ticked box, the LogonModel is posted to UPDATE_SUBSCRIPTION without checking the
        /// reply, and CheckUser runs again so the new state decides what happens next.
        /// </summary>
        private void btnpopupsave_Click(object sender, RoutedEventArgs e)
        {
            if (IsContinueFreeTrialResult.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin) || IsContinueFreeTrialResult.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager) || IsContinueFreeTrialResult.User.RoleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager))
            {
                // An empty licence count selects the first combo entry so that the Convert.ToInt32
                // below reads a number.
                if (string.IsNullOrEmpty(rcbnumberOflicenses.Text))
                {
                    rcbnumberOflicenses.SelectedIndex = 0;
                }
                if (chkMonthly.IsChecked == true)
                {
                    this.pTerm = 1;
                    this.pAnnualSupportFeeDiscountFirstYear = 0.0m;
                    this.pAmountDiscountFirstYear = 0.0m;
                    this.pIsAnnualDiscountApply = false;
                }
                else if (chkQuarterly.IsChecked == true)
                {
                    this.pTerm = 2;
                    this.pAnnualSupportFeeDiscountFirstYear = 0.0m;
                    this.pAmountDiscountFirstYear = 0.0m;
                    this.pIsAnnualDiscountApply = false;
                }
                else
                {
                    // When no box is ticked the term defaults to annual (3). The annual first-year
                    // discount values kept are the ones last written by AnnualSubscriptionDetails.
                    this.pTerm = 3;
                    this.pIsAnnualDiscountApply = true;
                }

                if (this.pActiveSubscriber == true)
                {
                    this.pIsSubscription = true;
                }
                else
                {
                    this.pIsSubscription = false;
                }

                LogonModel model = new LogonModel
                {
                    SubscriptionPracticeID = this.pPracticeID,
                    Term = this.pTerm,
                    SubscriptionAmount = this.pAmount,
                    Annual_Support_Fee = this.pAnnualSupportFee,
                    Annual_Support_Fee_DiscountFirstYear = this.pAnnualSupportFeeDiscountFirstYear,
                    SubscriptionAmountDiscountFirstYear = this.pAmountDiscountFirstYear,
                    IsAnnualDiscountFirstYearApply = this.pIsAnnualDiscountApply,
                    Active_Subscriber = this.pActiveSubscriber,
                    LeftDays = this.leftdays,
                    ID = this.pPracticeGuid,
                    IsSubscription = this.pIsSubscription,
                    NoOfActiveRemoteUsers = Convert.ToInt32(rcbnumberOflicenses.Text)
                };
                var UpdateResult = APIHelper<ResponseProxy>.PostJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.Settings.UPDATE_SUBSCRIPTION, model
                                           , EVVETIA.Objects.Constants.SourceIdenfifier.AuthorizationServer, null
                                           , EVVETIA.Objects.Constants.SourceIdenfifier.App
                                           , null);
                this.popup.IsOpen = false;
                // CheckUser repeats the authentication with the credentials still in the form.
                // With the subscription updated, the normal flow can reach SetValue or another
                // notice.
                this.CheckUser(this.txtUserName.Text, this.pbPassword.Password);
            }
            else
            {
                Partial.frmAllertConfirmFor_OK result = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "You are not authorized to subscription this application.\n Please advise your Practice Director or Practice Manager.",false);
                result.ShowDialog();
            }
        }
        #region Get EVVETIA Subscription price + update subscription
        /// <summary>
        /// Opens the link's absolute URI through the shell and marks the event handled so the
        /// window itself does not try to navigate.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// The three term checkboxes act as one choice. WPF has already toggled the clicked box, so
        /// if no other box was checked the user has just unchecked the current term, and the else
        /// branch ticks it again. When switching from another term, the licence count is reset to
        /// the stored value and the monthly grid and totals are shown.
        /// </summary>
        private void chkMonthly_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkQuarterly.IsChecked == true || this.chkAnnual.IsChecked == true)
            {
                this.chkQuarterly.IsChecked = false;
                this.chkAnnual.IsChecked = false;
                SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] == null ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
                if (details == null)
                {
                    details = new SubscribeDetails();
                }
                rcbnumberOflicenses.SelectedValue = details.NoOfActiveRemoteUsers.ToString();

                this.grbAnualPaymentCalculation.Visibility = Visibility.Hidden;
                grbCouponCode.Visibility = Visibility.Hidden;
                this.grbMonthlyPaymentCalculation.Visibility = Visibility.Visible;
                this.CalculateMonthlySubscriptionDetails();
            }
            else
            {
                this.chkMonthly.IsChecked = true;
                this.chkQuarterly.IsChecked = false;
                this.chkAnnual.IsChecked = false;
            }
            this.txbterm.Text = "The EVVETIA monthly subscription includes EVVETIA application support and free upgrades.";
        }

        /// <summary>
        /// Keeps the checkboxes mutually exclusive in the same way as chkMonthly_Click: switching
        /// clears the other two, and clicking the already-ticked box ticks it again. The term text
        /// is updated.
        /// </summary>
        private void chkQuarterly_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkMonthly.IsChecked == true || this.chkAnnual.IsChecked == true)
            {
                this.chkMonthly.IsChecked = false;
                this.chkAnnual.IsChecked = false;
            }
            else
            {
                this.chkQuarterly.IsChecked = true;
                this.chkMonthly.IsChecked = false;
                this.chkAnnual.IsChecked = false;
            }
            this.txbterm.Text = "The EVVETIA quarterly subscription includes EVVETIA application support and free upgrades.";
        }

        /// <summary>
        /// Switching to annual resets the licence count to the stored value, shows the annual grid
        /// and coupon box, and recalculates with whatever coupon text is present. Clicking annual
        /// while it is already ticked only re-ticks it.
        /// </summary>
        private void chkAnnual_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkMonthly.IsChecked == true || this.chkQuarterly.IsChecked == true)
            {
                this.chkAnnual.IsChecked = true;
                this.chkMonthly.IsChecked = false;
                this.chkQuarterly.IsChecked = false;
                SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] == null ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
                if (details == null)
                {
                    details = new SubscribeDetails();
                }
                rcbnumberOflicenses.SelectedValue = details.NoOfActiveRemoteUsers.ToString();
                this.grbAnualPaymentCalculation.Visibility = Visibility.Visible;
                grbCouponCode.Visibility = Visibility.Visible;
                this.grbMonthlyPaymentCalculation.Visibility = Visibility.Hidden;
                this.CalculateAnnualSubscriptionDetails(txtCouponCode.Text.ToString().Trim());
            }
            else
            {
                this.chkAnnual.IsChecked = true;
                this.chkMonthly.IsChecked = false;
                this.chkQuarterly.IsChecked = false;
            }
            this.txbterm.Text = "The EVVETIA annual subscription includes EVVETIA application support and free upgrades.";
        }

        /// <summary>
        /// Recalculates for annual or monthly when the licence text changes. The annual path
        /// includes the current coupon code, so each change can look the coupon up again.
        /// </summary>
        private void txtRemoteDesktopLicenses_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (chkAnnual.IsChecked == true)
            {
                CalculateAnnualSubscriptionDetails(txtCouponCode.Text.ToString().Trim());
            }
            else if (chkMonthly.IsChecked == true)
            {
                CalculateMonthlySubscriptionDetails();
            }
        }

        /// <summary>
        /// OK on the revoked or cancelled popup clears the message and closes the login window.
        /// </summary>
        private void btnPopupOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            lbl1.Content = string.Empty;
            popup2.IsOpen = false;
            Close();
        }
        /// <summary>
        /// Opens the mailto or web link from the notice. If the shell cannot open it, an error
        /// message is shown. All three popups and the window are then closed in either case.
        /// </summary>
        private void hyperlink3_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }
            catch
            {
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");
            }
            popup2.IsOpen = false;
            popup3.IsOpen = false;
            popup.IsOpen = false;
            Close();

        }

        /// <summary>
        /// Closes the three popups and leaves the login window open.
        /// </summary>
        private void btnPopup3Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popup2.IsOpen = false;
            popup3.IsOpen = false;
            popup.IsOpen = false;
        }
        private void btnpopupNext_Click(object sender, RoutedEventArgs e)
        {
            this.CalculateMonthlySubscriptionDetails();
        }

        /// <summary>
        /// Builds the monthly or quarterly price breakdown from the stored SubscribeDetails and the
        /// selected licence count, and sets pAmount. Monthly example: rate 50, support fee 100,
        /// licence rate 10 and 2 licences gives 50 + 100 + 20 = 170. Quarterly uses four times the
        /// quarterly rate plus the same support and monthly licence charge, then divides by 4. For
        /// example, rate 120 gives (480 + 100 + 20) / 4 = 150 per payment.
        /// </summary>
        private void CalculateMonthlySubscriptionDetails()
        {
            int RemoteUsers = 0;

            // An empty licence box counts as zero licences.
            if (!string.IsNullOrEmpty(this.rcbnumberOflicenses.Text))
            {
                RemoteUsers = Convert.ToInt32(this.rcbnumberOflicenses.Text);
            }

            SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] == null ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
            if (details == null)
            {
                details = new SubscribeDetails();
            }

            // The support fee, subscriber flag and first-year discounts are refreshed from the
            // stored snapshot every time, so the fields match what btnpopupsave_Click will post.
            pAnnualSupportFee = details.AnnualSupportFee;
            pActiveSubscriber = details.Active_Subscriber;
            pAnnualSupportFeeDiscountFirstYear = details.AnnualSupportRateDiscountFirstYear;
            pAmountDiscountFirstYear = details.AnnualRateDiscountFirstYear;

            if (chkMonthly.IsChecked == true)
            {
                this.lblSubscriptionType.Content = "";
                this.lblSubscriptionTypeValue.Content = "";
                this.lblAnnualApplicationSupport.Content = "";
                this.lblAnnualApplicationSupportValue.Content = "";

                this.lblSubtotalValue.Content = string.Empty;
                this.lblSubscriptionType.Content = "Subscription Fee ($" + details.MonthlyRate + " per month):";
                this.lblSubscriptionTypeValue.Content = "  $" + Math.Round(Convert.ToDecimal(details.MonthlyRate), 2);
                //Annual Application Support Fee computation
                this.lblAnnualApplicationSupport.Content = "Annual EVVETIA Application Support Fee:";
                this.lblAnnualApplicationSupportValue.Content = "  $" + details.AnnualSupportFee;
                //Remote desktop Licenses computation
                this.lblRemoteDesktopLicense.Content = "Remote Desktop License(s) Fee ($" + details.MonthlyRateRemoteLicenses + " per license per month):";

                this.lblRemoteDesktopLicenseValue.Content = "  $" + Math.Round(Convert.ToDecimal(details.MonthlyRateRemoteLicenses*RemoteUsers), 2); 
                // A positive support fee shows the fee row. A fee of zero hides it and shows the
                // support and staff training rows instead.
                if (details.AnnualSupportFee > 0)
                {
                    this.lblAnnualApplicationSupport.Visibility = Visibility.Visible;
                    this.lblAnnualApplicationSupportValue.Visibility = Visibility.Visible;
                    this.lblSupportForEVVETIA.Visibility = Visibility.Hidden;
                    this.lblSupportForEVVETIAValue.Visibility = Visibility.Hidden;
                    this.lblStafftraining.Visibility = Visibility.Hidden;
                    this.lblStafftrainingValye.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.lblAnnualApplicationSupport.Visibility = Visibility.Hidden;
                    this.lblAnnualApplicationSupportValue.Visibility = Visibility.Hidden;
                    this.lblSupportForEVVETIA.Visibility = Visibility.Visible;
                    this.lblSupportForEVVETIAValue.Visibility = Visibility.Visible;
                    this.lblStafftraining.Visibility = Visibility.Visible;
                    this.lblStafftrainingValye.Visibility = Visibility.Visible;
                }
                lblSubtotalValue.Content = "  $" + Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.MonthlyRate)+details.AnnualSupportFee+ details.MonthlyRateRemoteLicenses* RemoteUsers ), 2);
                this.lblSubscriptionPayment.Content = "Monthly Subscription Payment:";
                this.lblSubscriptionPayment.Visibility = Visibility.Hidden;
                this.lblSubscriptionPaymentValue.Visibility = Visibility.Hidden;
                this.lblSubscriptionPaymentValue.Content = "  $" + Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.MonthlyRate) + details.AnnualSupportFee + details.MonthlyRateRemoteLicenses * RemoteUsers), 2);
                lblSubscriptionTypeDescription.Content = "Monthly Subscription Payment: " + this.lblSubscriptionPaymentValue.Content; 
                this.pAmount = Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.MonthlyRate) + details.AnnualSupportFee+ details.MonthlyRateRemoteLicenses * RemoteUsers), 2);

            }

            if (chkQuarterly.IsChecked == true)
            {
                this.lblSubscriptionType.Content = "";
                this.lblSubscriptionTypeValue.Content = "";
                this.lblAnnualApplicationSupport.Content = "";
                this.lblAnnualApplicationSupportValue.Content = "";

                this.lblSubtotalValue.Content = string.Empty;
                this.lblSubscriptionType.Content = "Subscription Fee ($" + details.QuarterlyRate + " per quarter):";
                this.lblSubscriptionTypeValue.Content = "  $" + Math.Round(Convert.ToDecimal(details.QuarterlyRate * 4), 2);
                //Annual Application Support Fee computation
                this.lblAnnualApplicationSupport.Content = "Annual EVVETIA Application Support Fee:";
                this.lblAnnualApplicationSupportValue.Content = "  $" + details.AnnualSupportFee;
                //Remote desktop Licenses computation
                this.lblRemoteDesktopLicenseValue.Content = "  $" + Math.Round(Convert.ToDecimal(details.MonthlyRateRemoteLicenses * RemoteUsers), 2); 
                if (details.AnnualSupportFee > 0)
                {
                    this.lblAnnualApplicationSupport.Visibility = Visibility.Visible;
                    this.lblAnnualApplicationSupportValue.Visibility = Visibility.Visible;
                    this.lblSupportForEVVETIA.Visibility = Visibility.Hidden;
                    this.lblSupportForEVVETIAValue.Visibility = Visibility.Hidden;
                    this.lblStafftraining.Visibility = Visibility.Hidden;
                    this.lblStafftrainingValye.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.lblAnnualApplicationSupport.Visibility = Visibility.Hidden;
                    this.lblAnnualApplicationSupportValue.Visibility = Visibility.Hidden;
                    this.lblSupportForEVVETIA.Visibility = Visibility.Visible;
                    this.lblSupportForEVVETIAValue.Visibility = Visibility.Visible;
                    this.lblStafftraining.Visibility = Visibility.Visible;
                    this.lblStafftrainingValye.Visibility = Visibility.Visible;
                }
                lblSubtotalValue.Content = "  $" + Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.QuarterlyRate * 4) + details.AnnualSupportFee + details.MonthlyRateRemoteLicenses * RemoteUsers), 2);
                this.lblSubscriptionPayment.Content = "Quarterly Subscription Payment:";
                this.lblSubscriptionPaymentValue.Content = "  $" + Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.QuarterlyRate * 4) + details.AnnualSupportFee + details.MonthlyRateRemoteLicenses * RemoteUsers)/4, 2);

                lblSubscriptionTypeDescription.Content = "Quarterly Subscription Payment: " + this.lblSubscriptionPaymentValue.Content;
                this.pAmount = Math.Round(Convert.ToDecimal(Convert.ToDecimal(details.QuarterlyRate * 4) + details.AnnualSupportFee + details.MonthlyRateRemoteLicenses * RemoteUsers) / 4, 2);
            }

            // The licence rows are hidden only when the formatted value is exactly "  $0.00". A
            // zero total formatted with a different number of decimals stays visible.
            if (this.lblRemoteDesktopLicenseValue.Content.ToString() == "  $0.00")
            {
                this.lblRemoteDesktopLicenseValue.Visibility = Visibility.Hidden;
                this.lblRemoteDesktopLicense.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lblRemoteDesktopLicenseValue.Visibility = Visibility.Visible;
                this.lblRemoteDesktopLicense.Visibility = Visibility.Visible;
            }

            this.popupMonthlyGrid.Visibility = Visibility.Visible;
        }
        private void btnpopupNext2_Click(object sender, RoutedEventArgs e)
        {
            this.CalculateAnnualSubscriptionDetails(txtCouponCode.Text.ToString().Trim());

        }
        /// <summary>
        /// Computes the annual amount through AnnualSubscriptionDetails and applies an optional
        /// coupon looked up on the portal. The coupon must exist, be active, and have today between
        /// its start and end dates inclusive. Type 1 subtracts a fixed amount: 610 minus 50 gives
        /// 560. Any other type is a percentage: 10 percent of 610 is 61, giving 549. Rows 7 to 9
        /// show only the discount lines that apply.
        /// </summary>
        private void CalculateAnnualSubscriptionDetails(string pCouponCode)
        {
            if (!string.IsNullOrEmpty(pCouponCode))
            {
                dynamic paramExpando = new ExpandoObject();
                paramExpando.couponcode = pCouponCode;
                SubscriptionCouponProxy SubscriptionCouponResult = APIHelper<SubscriptionCouponProxy>.GetJsonAsync(ServiceRouteData.Portal.Admin.SubscriptionCoupon.GET_SUBSCRIPTION_COUPON_DETAILS
                                , SourceIdenfifier.Portal, paramExpando);
                if (SubscriptionCouponResult != null && !string.IsNullOrEmpty(SubscriptionCouponResult.Code))
                {
                    if (SubscriptionCouponResult.IsActive == true)
                    {
                        if (SubscriptionCouponResult.StartDate <= Convert.ToDateTime(DateTime.Now.Date) && SubscriptionCouponResult.EndDate >= Convert.ToDateTime(DateTime.Now.Date))
                        {
                            lbAnnuallCouponDiscount.Content = SubscriptionCouponResult.Code + " Coupon Discount:";

                            #region Annual Subscription Amount Details 
                            decimal AnnualSubscriptionAmount = AnnualSubscriptionDetails();
                            #endregion

                            #region Calculate Coupon Discount amount
                            if (SubscriptionCouponResult.SubscriptionCouponTypeId == 1)
                            {

                                this.row7.Height = new GridLength(1, GridUnitType.Star);
                                this.row8.Height = new GridLength(1, GridUnitType.Star);
                                this.row9.Height = new GridLength(0);
                                this.lblAnnualCouponDiscountValue.Content = string.Empty;
                                this.lblAnnualCouponDiscountValue.Content = "- $" + SubscriptionCouponResult.Amount;
                                this.pAmount = Math.Round(AnnualSubscriptionAmount - SubscriptionCouponResult.Amount, 2);
                                this.lblAnnualSubscriptionPaymentValue.Content = "  $" + this.pAmount;

                                this.lblSubscriptionTypeDescription.Content = "Annual Subscription Payment:  $" + this.pAmount;
                            }
                            else
                            {
                                this.row7.Height = new GridLength(1, GridUnitType.Star);
                                this.row8.Height = new GridLength(1, GridUnitType.Star);
                                this.row9.Height = new GridLength(1, GridUnitType.Star);
                                // Removing ".00" makes a whole-number percentage display cleanly,
                                // for example 10.00 becomes 10%.
                                this.lblAnnualCouponDiscountValue.Content = SubscriptionCouponResult.Amount.ToString().Replace(".00", "") + "%";
                                lblAnnualCouponDiscountValue.Content = "  " + lblAnnualCouponDiscountValue.Content;
                                lblAnnualDiscountAmountValue.Content = string.Empty;
                                lblAnnualDiscountAmountValue.Content = "- $" + Math.Round(AnnualSubscriptionAmount * SubscriptionCouponResult.Amount / 100, 2) + "";
                                this.pAmount = Math.Round(AnnualSubscriptionAmount - (AnnualSubscriptionAmount * SubscriptionCouponResult.Amount / 100), 2);
                                this.lblAnnualSubscriptionPaymentValue.Content = "  $" + this.pAmount;

                                this.lblSubscriptionTypeDescription.Content = "Annual Subscription Payment:  $" + this.pAmount;
                            }
                            #endregion


                        }
                        else
                        {

                            // For an expired or inactive coupon only a notice is shown. The labels
                            // and pAmount keep the values from the previous calculation.
                            var result6 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "We are sorry, the " + txtCouponCode.Text + " coupon code has expired.",false);
                            result6.ShowDialog();

                        }
                    }
                    else
                    {
                        var result6 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "We are sorry, the " + txtCouponCode.Text + " coupon code is no longer active.",false);
                        result6.ShowDialog();

                    }

                }
                else
                {
                    var result6 = new Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "The Coupon Code " + txtCouponCode.Text + " is invalid.\n Please re-enter your Coupon Code",false);
                    result6.ShowDialog();
                    // After an unknown coupon code the method calls itself with an empty code, so
                    // the totals are redrawn without any discount.
                    CalculateAnnualSubscriptionDetails(string.Empty);
                }
            }
            else
            {
                // With no coupon, the discount rows collapse and the payable amount is the rounded
                // annual subtotal.
                decimal AnnualSubscriptionAmount = AnnualSubscriptionDetails();
                this.row7.Height = new GridLength(0);
                this.row8.Height = new GridLength(0);
                this.row9.Height = new GridLength(0);
                this.pAmount = Math.Round(AnnualSubscriptionAmount, 2);
                this.lblAnnualSubscriptionPaymentValue.Content = "  $" + this.pAmount;
                this.lblSubscriptionTypeDescription.Content = "Annual Subscription Payment: $" + this.pAmount;
            }
        }

        /// <summary>
        /// Fills the annual breakdown labels and returns the annual subtotal. The subtotal is the
        /// annual rate minus the first-year discount, plus the support fee minus its first-year
        /// discount, plus the annual licence rate times the licence count. For example, 500 - 50 +
        /// (100 - 20) + 40 × 2 = 610. The local named MonthlyRate holds this annual figure.
        /// </summary>
        private decimal AnnualSubscriptionDetails()
        {
            int RemoteUsers = 0;
            if (!string.IsNullOrEmpty(this.rcbnumberOflicenses.Text))
            {
                RemoteUsers = Convert.ToInt32(this.rcbnumberOflicenses.Text);
            }
            SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] == null ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
            if (details == null)
            {
                details = new SubscribeDetails();
            }
            decimal MonthlyRate = 0;

            // First-year discounts apply only to a practice that is not an active subscriber and
            // has not already used the first-year annual discount. In both other cases the
            // discounts are zeroed on the details object and in the fields, and row 3 is
            // collapsed.
            if (details.IsAnnualDiscountFirstYearApply == true)
            {
                this.pAmountDiscountFirstYear = 0;
                this.pAnnualSupportFeeDiscountFirstYear = 0;
                details.AnnualRateDiscountFirstYear = 0;
                details.AnnualSupportRateDiscountFirstYear = 0;
                this.row3.Height = new GridLength(0);
            }
            else if (details.Active_Subscriber == false)
            {
                this.pAmountDiscountFirstYear = details.AnnualRateDiscountFirstYear;
                this.pAnnualSupportFeeDiscountFirstYear = details.AnnualSupportRateDiscountFirstYear;
                this.row3.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {

                this.pAmountDiscountFirstYear = 0;
                this.pAnnualSupportFeeDiscountFirstYear = 0;
                details.AnnualRateDiscountFirstYear = 0;
                details.AnnualSupportRateDiscountFirstYear = 0;
                this.row3.Height = new GridLength(0);
            }

            //Subscription Fee computation
            this.pAnnualSupportFee = details.AnnualSupportFee;

            this.lblAnualSubscriptionTypeValue.Content = "  $" + details.AnnualRate;
            this.lblAnnual1stYearSubscriptionDiscountValue.Content = "- $" + details.AnnualRateDiscountFirstYear;
            //Annual Application Support Fee computation
            this.lblAnnualSupportValue.Content = "  $" + details.AnnualSupportFee;
            this.lblAnnual1stYearSupportDiscountValue.Content = "- $" + details.AnnualSupportRateDiscountFirstYear;
            //Remote Desktop License(s) Fee
            this.lblAnnualRemoteDesktopLicenseValue.Content = "$" + (details.AnnualRateRemoteLicenses * RemoteUsers);
            if (details.AnnualSupportFee > 0)
            {
                this.lblAnnualSupport.Visibility = Visibility.Visible;
                this.lblAnnualSupportValue.Visibility = Visibility.Visible;
                this.lblStafftrainingForEVVETIA.Visibility = Visibility.Hidden;
                this.lblStafftrainingForEVVETIAValue.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lblAnnualSupport.Visibility = Visibility.Hidden;
                this.lblAnnualSupportValue.Visibility = Visibility.Hidden;
                this.lblStafftrainingForEVVETIA.Visibility = Visibility.Visible;
                this.lblStafftrainingForEVVETIAValue.Visibility = Visibility.Visible;
            }


            // The first-year support discount row and the alternative support rows are exclusive:
            // a positive discount shows the former, otherwise the latter is shown.
            if (details.AnnualSupportRateDiscountFirstYear > 0)
            {
                this.lblAnnual1stYearSupportDiscount.Visibility = Visibility.Visible;
                this.lblAnnual1stYearSupportDiscountValue.Visibility = Visibility.Visible;
                this.lblAnnualSupportForEVVETIA.Visibility = Visibility.Hidden;
                this.lblAnnualSupportForEVVETIAValue.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lblAnnual1stYearSupportDiscount.Visibility = Visibility.Hidden;
                this.lblAnnual1stYearSupportDiscountValue.Visibility = Visibility.Hidden;
                this.lblAnnualSupportForEVVETIA.Visibility = Visibility.Visible;
                this.lblAnnualSupportForEVVETIAValue.Visibility = Visibility.Visible;
            }

            MonthlyRate = Math.Round(details.AnnualRate - details.AnnualRateDiscountFirstYear + (details.AnnualSupportFee - details.AnnualSupportRateDiscountFirstYear) + details.AnnualRateRemoteLicenses * RemoteUsers , 2);
            this.lblAnnualSubtotalValue.Content = "  $" + MonthlyRate;

            // As in the monthly view, the licence row is hidden only when its text is exactly
            // "$0.00".
            if (this.lblAnnualRemoteDesktopLicenseValue.Content.ToString() == "$0.00")
            {
                this.lblAnnualRemoteDesktopLicenseValue.Visibility = Visibility.Hidden;
                this.lblAnnualRemoteDesktopLicense.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lblAnnualRemoteDesktopLicenseValue.Visibility = Visibility.Visible;
                this.lblAnnualRemoteDesktopLicense.Visibility = Visibility.Visible;
            }
            return MonthlyRate;
        }

        /// <summary>
        /// Closing the pricing popup ends the session when it was forced by expiry. Otherwise
        /// CheckUser runs again and the popup is reset to annual with no coupon for the next time
        /// it opens.
        /// </summary>
        private void btnpopupCancel_Click(object sender, RoutedEventArgs e)
        {
            this.popup.IsOpen = false;
            if (this.IsApplicationClosed == true)
            {
                Close();
            }
            else
            {
                this.CheckUser(this.txtUserName.Text, this.pbPassword.Password);
                this.chkAnnual.IsChecked = true;
                this.chkQuarterly.IsChecked = false;
                this.chkMonthly.IsChecked = false;
                this.txtCouponCode.Text = string.Empty;
            }
        }
        private void txtCouponCode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Activates the login window before the click reaches the coupon box inside the popup.
        /// </summary>
        private void txtCouponCode_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Activate();
        }
        private void txtRemoteDesktopLicenses_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Activates the login window before the click reaches the licence box inside the popup.
        /// </summary>
        private void txtRemoteDesktopLicenses_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Continue on the trial or renewal notice. Offline it only shows the no-connection notice.
        /// Otherwise it closes the notice, records that the trial was accepted, and finishes the
        /// login with the stored user record without authenticating again.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                CommonResource.NoInternetConnection();
                return;
            }
            frmSubscribeNow.IsOpen = false;
            this.IsContinueFreeTrial = true;
            SetValue(IsContinueFreeTrialResult.User);
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Focus moves to the cancel button before the coupon is applied, taking it away from
            // the coupon box first.
            btnCancel.Focus();
            this.CalculateAnnualSubscriptionDetails(txtCouponCode.Text.ToString().Trim());
        }

        /// <summary>
        /// Opens the pricing popup from the stored snapshot, or from an empty one if none is
        /// stored. Because IsApplicationClosed is cleared, cancelling afterwards runs CheckUser
        /// again instead of closing the window.
        /// </summary>
        private void btnSubscribeNow_Click(object sender, RoutedEventArgs e)
        {
            SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] == null ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
            if (details == null)
            {
                details = new SubscribeDetails();
            }
            OpenpopupWithsubscriptionDetails(details);
            this.IsApplicationClosed = false;
            frmSubscribeNow.IsOpen = false;
            popup.IsOpen = true;
        }

        /// <summary>
        /// Copies the practice rates into the fields and shows the annual layout with the stored
        /// licence count selected. It shows the payment note and then draws the annual totals
        /// without a coupon, so the popup always opens on the annual term.
        /// </summary>
        private void OpenpopupWithsubscriptionDetails(SubscribeDetails objSubscribeDetails)
        {
            this.pMonthlyRate = objSubscribeDetails.MonthlyRate;
            this.pQuarterlyRate = objSubscribeDetails.QuarterlyRate;
            this.pAnnualRate = objSubscribeDetails.AnnualRate;
            this.pPracticeID = objSubscribeDetails.PracticeID;
            this.pAnnualRateRemoteLicenses = objSubscribeDetails.AnnualRateRemoteLicenses;
            this.pMonthlyRateRemoteLicenses = objSubscribeDetails.MonthlyRateRemoteLicenses;


            this.popupAnualGrid.Visibility = Visibility.Visible;
                this.popupMonthlyGrid.Visibility = Visibility.Hidden;

            rcbnumberOflicenses.SelectedValue = objSubscribeDetails.NoOfActiveRemoteUsers.ToString();
            this.grbAnualPaymentCalculation.Visibility = Visibility.Visible;

            grbCouponCode.Visibility = Visibility.Visible;
                this.grbMonthlyPaymentCalculation.Visibility = Visibility.Hidden;

            lblSubscriptionTypeDescription.Visibility = Visibility.Visible;
            lblSubscriptionTermandConditionDesc.Visibility = Visibility.Visible;
            lblSubscriptionPaymentDesc.Visibility = Visibility.Visible;
            lblSubscriptionPaymentDesc.Content = "Please remit payment within 30 days.";


            CalculateAnnualSubscriptionDetails(string.Empty);
        }

        private void btnpopupclose_Click(object sender, RoutedEventArgs e)
        {
            frmSubscribeNow.IsOpen = false;
        }
        /// <summary>
        /// Drops typed text that does not match a single digit with optional decimals. Since each
        /// input event usually carries one character, in practice only digits get through: "7" is
        /// accepted and "a" or "." is blocked. Offline it clears the box and blocks all input.
        /// </summary>
        private void txt1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txtText = sender as TextBox;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                txtText.Text = string.Empty;
                e.Handled = true;
                return;
            }
            Regex regex = new Regex("^[0-9]([.,][0-9]{1,3})?$");

            e.Handled = !regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Return and other keys move focus to the Login button and back to the box, and Tab also
        /// selects the box's text. On Left Ctrl the box is cleared when its text starts with
        /// anything but a digit. It is also cleared when the text contains a period (character code
        /// 46).
        /// </summary>
        private void txt_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txtText = (TextBox)sender;
            if (e.Key == Key.Return)
            {
                this.btnLogin.Focus();
                txtText.Focus();
            }
            else if (e.Key == Key.LeftCtrl)
            {
                if (!string.IsNullOrEmpty(txtText.Text.ToString()))
                {
                    char char1 = txtText.Text.ToString()[0];

                    e.Handled = ((Char.IsNumber(char1)) || (!(txtText.Text.Contains(".")) && char1 == 46)) ? false : true;
                    if (e.Handled == true)
                    {
                        txtText.Text = string.Empty;

                        return;
                    }
                    else if (txtText.Text.Contains("."))
                    {
                        txtText.Text = string.Empty;

                        return;
                    }
                }
            }
            else if (txtText.Text != null)
            {
                this.btnLogin.Focus();
                txtText.Focus();
                if (e.Key == Key.Tab)
                {
                    txtText.SelectAll();
                }
            }

        }
        #region Load Practice Key Settings
        /// <summary>
        /// Loads the custom key application settings
        /// </summary>
        private bool LoadPracticeKeySettings()
        {

            //Save app key
            PracticeKeyTypeModel objAppKey = new PracticeKeyTypeModel();

            //Get installation id
            string installationID = System.Configuration.ConfigurationManager.AppSettings["InstallationID"];
            // The installation ID from app settings is the default key, stored under the name
            // hkIId.
            objAppKey = new PracticeKeyTypeModel
            {
                KeyType = PracticeKeyType.Installation,
                Value = installationID,
                Key = "hkIId"
            };

            bool isRemoteLogonEnabled = false;
            // Remote login is off unless IsRemoteLoginEnabled parses as true. When on, the Windows
            // logon name is used to look up a registered practice. A match replaces the
            // installation key with the practice ID under hkIPrId and records the remote logon.
            Boolean.TryParse(System.Configuration.ConfigurationManager.AppSettings["IsRemoteLoginEnabled"], out isRemoteLogonEnabled);
            
            if(isRemoteLogonEnabled)
            {
                // Get Practice id if registered
                SearchProxy searchProxy = new SearchProxy
                {
                    SearchTerm = GetLogonName()
                };

                var practiceDetails = APIHelper<EVVETIA.Objects.Proxies.Admin.PracticeViewProxy>.PostJsonAsync(
                    ServiceRouteData.Public.GET_LOGON_PRACTICE_ID, searchProxy
                    , SourceIdenfifier.Public
                    , null
                    , SourceIdenfifier.App
                    , null);
                if(practiceDetails != null)
                {
                    objAppKey = new PracticeKeyTypeModel
                    {
                        KeyType = PracticeKeyType.Practice,
                        Value = practiceDetails.Id.ToString(),
                        Key = "hkIPrId"
                    };
                    

                    //Log remote user logon time
                    LogRemoteUserLogon(searchProxy.SearchTerm, practiceDetails.Id);
                }
               
            }

            // The key is added without a prior Remove. It is read elsewhere under skAppPrKey. The
            // method always returns true.
            Application.Current.Properties.Add("skAppPrKey", objAppKey);

            return true;
        }

        /// <summary>
        /// Gets the current user's logon name from network environment
        /// </summary>
        /// <returns></returns>
        private string GetLogonName()
        {
            // Extracts the account part of a DOMAIN\name identity. For HOST\staff1 the LogonName
            // group is staff1. An identity that does not match the pattern, for example one with
            // no backslash, yields null, which is then sent as the search term.
            string LogonNameGroup = "LogonName";
            string sCurrentNetWorkIdentiy = WindowsIdentity.GetCurrent().Name;
            string sLogonName = null;

            var userNamePattern = "^([a-zA-z0-9\\-]+)(\\\\)(?<LogonName>[\\w]+)$";
            Regex UserNameRegularExpression = new Regex(userNamePattern, RegexOptions.Compiled);
            foreach (Match theLogonName in UserNameRegularExpression.Matches(sCurrentNetWorkIdentiy))
            {
                sLogonName = theLogonName.Groups[LogonNameGroup].Value;
                if (!string.IsNullOrWhiteSpace(sLogonName))
                {
                    break;
                }
            }

            return sLogonName;
        }
        /// <summary>
        /// Logs the remote user logon time.
        /// </summary>
        /// <param name="logonName">Name of the logon.</param>
        /// <param name="masterPracticeID">The master practice identifier.</param>
        private void LogRemoteUserLogon(string logonName, int masterPracticeID)
        {
            // Sends the entry assembly's version and this machine's GUID, MAC address, name and OS
            // version, together with the logon name and practice ID, to the remote-logon log
            // route. The reply is not used.
            OperatingSystem osInfo = Environment.OSVersion;
            var remoteLogonInfo = new RemoteUserLoginProxy
            {
                ApplicationVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString(),
                Device = new EVVETIA.Objects.Proxies.Common.Installation.DeviceProxy()
                {
                    ID = EVVETIA.Objects.Helpers.EVVETIAHelper.GetMachineGuid(),
                    MacAddress = EVVETIA.Objects.Helpers.EVVETIAHelper.GetMacAddress(),
                    Name = Environment.MachineName,
                    OS = osInfo.VersionString
                },
                LogonName = logonName,
                MasterPracticeID = masterPracticeID
            };

            APIHelper<EVVETIA.Objects.Proxies.Admin.PracticeViewProxy>.PostJsonAsync(
                    ServiceRouteData.Public.LOG_REMOTE_LOGON_TIME, remoteLogonInfo
                    , SourceIdenfifier.Public
                    , null
                    , SourceIdenfifier.App
                    , null);          
          
        }
        #endregion

        /// <summary>
        /// Recalculates the annual or monthly totals when a different licence count is picked,
        /// keeping pAmount in line with the selection.
        /// </summary>
        private void rcbnumberOflicenses_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (chkAnnual.IsChecked == true)
            {
                CalculateAnnualSubscriptionDetails(txtCouponCode.Text.ToString().Trim());
            }
            else if (chkMonthly.IsChecked == true)
            {
                CalculateMonthlySubscriptionDetails();
            }
        }
        #endregion
    }



}
