/*
 * Holds the code-behind of the main application window. The constructor builds the view model,
 * applies the theme and role, hooks the size, state and closing handlers, and runs PageLoad, which
 * fills the header and calls SetLogo; SetLogo loads the newest home page image and then the
 * practice logo. Closing is vetoed while the IsSaveChanged2 flag is set or certain child windows
 * are open; otherwise the user's lock records are released. State is shared through
 * Application.Current.Properties and the currentUser setting that every method reads.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.Admin.Subscription;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using server = EVVETIA.Objects.Constants.ServiceRouteData;
using System.Configuration;

namespace EVVETIA.Win.Views
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : BaseWindow, IGenericView
    {
        #region SubscribeNowPopupCode---------------------------

        /// <summary>
        /// Public sizing and pricing values for the subscribe-now popup, readable and writable from
        /// outside the class; numeric ones start at zero.
        /// </summary>
        public string currentHeight;
        public double pwidth;
        public double pHeight;
        public string heig;
        public double preHeight;

        public bool pIsAnnualDiscountApply;
        public int pPracticeID = 0;
        public int pUnsubscribePracticeID = 0;
        public int pTerm;
        public decimal pAmount = 0;
        public decimal pMonthlyRate = 0;
        public decimal pQuarterlyRate = 0;
        public decimal pAnnualRate = 0;
        public decimal pAnnualSupportFee = 0;
        public decimal pAnnualSupportFeeDiscountFirstYear = 0;
        public decimal pAmountDiscountFirstYear = 0;
        public decimal pAnnualRateRemoteLicenses = 0;
        public decimal pMonthlyRateRemoteLicenses = 0;
        public int pNoOfBilledRemoteUsers = 0;
        #endregion

        private PracticeSubscriptionProxy IsContinueFreeTrialResult = new PracticeSubscriptionProxy();
        /// <summary>
        /// Fetched once during field initialization, before the constructor body runs; every method
        /// here reads this field rather than asking AppHelper again.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public Main()
        {
            InitializeComponent();
            // InitializeComponent raises Initialized, so OnInitialized has already assigned a
            // MainViewModel; this line replaces it with a second instance, and this one is bound
            // once construction ends.
            DataContext = new MainViewModel();
            // Clearing IsDefault keeps the Enter key from activating any of these navigation
            // buttons.
            btnClient.IsDefault = false;
            btnPatient.IsDefault = false;
            btnCalendar.IsDefault = false;
            btnMedicalHistory.IsDefault = false;
            btnReff.IsDefault = false;
            btnMedicalRecord.IsDefault = false;
            btnAbbreviation.IsDefault = false;

            // Falls back to "Windows8Touch" when no theme has been stored in the application
            // properties.
            this.ApplyTheme(Application.Current.Properties["Theme"] == null ? "Windows8Touch" : Application.Current.Properties["Theme"].ToString());


            // Remove comes first because Add on an existing key throws; this pair resets the flag
            // to false whether or not an earlier window set it.
            Application.Current.Properties.Remove("IsPopupClosed");
            Application.Current.Properties.Add("IsPopupClosed", false);

            pnlPatientPane.Visibility = Visibility.Collapsed;
            // The role bit value is read from the user setting captured in the currentUser field.
            int Userrole = currentUser.CurrentUser.RoleBitValue;
            RoleSetting(Userrole);

            SizeChanged += OnWindowSizeChanged;
            StateChanged += Window1_StateChanged;

            // PageLoad runs before the Closing handler is attached, and it needs the
            // "PracticeName" property to be set already.
            PageLoad();
            Closing += Window4_Closing;
            miRemoteuser.FlowDirection = FlowDirection.LeftToRight;
            miRemoteuser.Header = "Remote Desktop License(s)";
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            DataContext = new MainViewModel();
        }

        private void Window4_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Convert.ToBoolean(null) returns false, so a missing IsSaveChanged2 key lets the
            // close go ahead; a true value cancels it.
            if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged2"]))
            {
                e.Cancel = true;
                // Clears any override cursor so a wait cursor does not stay on after the cancelled
                // close.
                Mouse.OverrideCursor = null;
                return;
            }
            else
            {
                Window popup = null;
                // Titles are compared exactly, which is why the calendar title appears both with
                // and without a trailing space; any single match is enough to cancel the close.
                foreach (Window subWindow in Application.Current.Windows)
                {
                    if (subWindow.Title == "Anesthetic Monitoring Chart" || subWindow.Title == "Anesthetic Monitoring Chart Detail" || subWindow.Title == "Add Bone And Soft Tissue Chart" || subWindow.Title == "Bone And Soft Tissue Chart Window" || subWindow.Title == "Patient Quick View"
                        || subWindow.Title == "EVVETIA Calendar" || subWindow.Title == "EVVETIA Calendar ")
                    {
                        popup = subWindow;
                    }
                }
                if (popup != null)
                {
                    e.Cancel = true;
                    return;
                }
            }
            Guid userid = Guid.Empty;
            userid = currentUser.CurrentUser.ID;
            // Lock records are only released when a user ID is present; any exception is swallowed
            // so a failed release never blocks the window from closing.
            if (userid != Guid.Empty)
            {
                try { CommonResource.DeletedLockRecords(userid); }
                catch (Exception) { }
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
        private void AuthenticateApp()
        {
            // Enum.TryParse overwrites this value: on a failed parse it becomes
            // default(AuthStatus), not Authenticated.
            var authenticate = AuthStatus.Authenticated;
            LogonProxy logonProxy = new LogonProxy
            {
                Email = currentUser.CurrentUser.Email,
                Password = currentUser.CurrentUser.Password
            };
            // StatusID is turned into a string, so it parses whether it holds a numeric value or
            // an enum name.
            Enum.TryParse(APIHelper<LogonResponseProxy>.PostJsonAsync(server.Portal.User.AUTHENTICATE_USER, logonProxy).Response.StatusID.ToString(), out authenticate);
            // Only the Suspended and Expired cases show a notice; every other status passes
            // silently.
            switch (authenticate)
            {
                case AuthStatus.Suspended:
                    frmAllertConfirmFor_OK frmAllert = new frmAllertConfirmFor_OK("EVVETIA Notice",
                            "Your practice is suspended." + "\n " + @"Please contact support@vendor.example.", false);
                    frmAllert.ShowDialog();
                    break;
                case AuthStatus.Expired:
                    frmAllertConfirmFor_OK frmAllert1 = new frmAllertConfirmFor_OK("EVVETIA Notice",
                            "Your subscription is expired." + "\n " + @"Please contact support@vendor.example.", false);
                    frmAllert1.ShowDialog();
                    break;
            }

        }

        /// <summary>
        /// Page Load
        /// </summary>
        public void PageLoad()
        {
            // ToString throws if "PracticeName" was never stored, so login must set it before this
            // window is created.
            txbPracticeName.Text = Application.Current.Properties["PracticeName"].ToString();
            RefreshUserDetails();
            // The main panel starts at a fixed width of 700.
            MainPanel.Width = 700;
            this.SetLogo();
            LicenceWebHelper licenceWebHelper = new LicenceWebHelper();
            bool isnotproduction = false;
            bool.TryParse(ConfigurationManager.AppSettings["IsProduction"], out isnotproduction);
        }

        private void LoadHomePagefileForRtfEditor()
        {
            try
            {
                var Path = currentUser.BasePath + "\\System\\HomePageDisplayFile";
                string FileName = string.Empty;
                DirectoryInfo dirctory = new DirectoryInfo(Path);
                if (dirctory.Exists)
                {

                    // Sorting newest first and breaking after one item picks the most recently
                    // written file; with no files, FileName stays empty.
                    foreach (var item in dirctory.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        FileName = item.Name;
                        break;
                    }
                    // With an empty FileName the path ends in a separator and names the folder
                    // itself.
                    var fullPath = currentUser.BasePath + "\\System\\HomePageDisplayFile\\" + FileName;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Load the newest home page content image
        /// </summary>
        private void LoadHomePageContentImage()
        {
            // Any IO or image error below is swallowed, leaving the image control unchanged.
            var viewModel = this.DataContext;
            try
            {
                var Path = currentUser.BasePath + "\\System\\HomePagecontentImage";
                string FileName = string.Empty;
                DirectoryInfo dirctory = new DirectoryInfo(Path);
                if (dirctory.Exists)
                {
                    // Same newest-file pick as the RTF loader: files are ordered by last write
                    // time in UTC and only the first is taken.
                    foreach (var item in dirctory.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        FileName = item.Name;
                        break;
                    }
                    var fullPath = currentUser.BasePath + "\\System\\HomePagecontentImage\\" + FileName;
                    // When the folder is empty, fullPath names the directory, and File.Exists
                    // returns false for a directory, so no image is set.
                    if (File.Exists(fullPath))
                    {
                        imgHomePagecontentImage.Source = new BitmapImage(new Uri(fullPath));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Create a BitmapImage from an absolute uri
        /// </summary>
        /// <param name="Uri"></param>
        /// <returns></returns>
        private BitmapImage CreateImage(string  Uri)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // OnLoad reads the whole image during EndInit, so the file is not held open once this
            // method returns.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.UriSource = new Uri(Uri, UriKind.Absolute);
            bi.EndInit();
            return bi;
        }

        private void btnHomePagecontentImage_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is cleared on both the success and the exception paths below.
            Mouse.OverrideCursor = Cursors.Wait;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            try
            {
                string homePageUrl = string.Empty;
                // A null settings result, or an empty EVVETIAHomePageUrl, falls through to the
                // built-in home page address.
                SystemSettingModel systemSettings = APIHelper<SystemSettingModel>.GetJsonAsync(server.Common.Settings.GET_SYSTEM_SETTINGS);
                if (systemSettings != null)
                {
                    homePageUrl = systemSettings.EVVETIAHomePageUrl;
                }
                if (string.IsNullOrEmpty(homePageUrl))
                {
                    homePageUrl = "https://www.vendor.example/";
                }
                if (!string.IsNullOrEmpty(homePageUrl))
                {
                    // Opens the resolved address through the operating system shell.
                    Process.Start(homePageUrl);
                }
                CommonResource.RemoveCursor();
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                CommonResource.LogException(ex);
            }
        }

        /// <summary>
        ///     Method to load logo image
        ///     1. get the practice logo path of the current user
        ///     2. if the image path exist, then load image from that path
        ///     3. else load pawlogo from the System folder
        /// </summary>
        public void SetLogo()
        {
            // The home page content image is loaded first, so it still updates even when no logo
            // file exists.
            this.LoadHomePageContentImage();

            var filePath = currentUser.PracticeLogoFilePath;
            // The default logo lives under the System folder of the user's base path.
            string deaultImagewithpath = Path.Combine(currentUser.BasePath, "System\\pawlogo.jpg");

            // Case order: an existing practice logo wins, then the default logo; if neither file
            // exists, imgLogo keeps whatever source it already had.
            if (!string.IsNullOrEmpty(filePath))
            {
                var img = new Image();
                Uri source = new Uri(filePath, UriKind.RelativeOrAbsolute);
                if (System.IO.File.Exists(filePath))
                {
                    img.Source = new BitmapImage(source);
                    imgLogo.Source = img.Source;
                    return;
                }
                else
                {
                    // Reached when a logo path is configured but that file is missing on disk.
                    if (System.IO.File.Exists(deaultImagewithpath))
                    {
                        img.Source = new BitmapImage(new Uri(deaultImagewithpath, UriKind.RelativeOrAbsolute));

                        imgLogo.Source = img.Source;
                        return;
                    }
                }
            }
            else if (System.IO.File.Exists(deaultImagewithpath))
            {
                var imgdefault = new Image();
                imgdefault.Source = new BitmapImage(new Uri(deaultImagewithpath, UriKind.RelativeOrAbsolute));

                imgLogo.Source = imgdefault.Source;
            }
        }

        private bool IsShow(ScreenRolePermissionModel type)
        {
            // Returns false only when all five permission values are zero; for example Add, Edit,
            // Delete and Report at 0 with ViewRecord at 1 returns true.
            if (type.AddRecord == 0 && type.EditRecord == 0 && type.DeleteRecord == 0 && type.Report == 0
                    && type.ViewRecord == 0)
            {
                return false;
            }
            return true;
        }
    }
}
