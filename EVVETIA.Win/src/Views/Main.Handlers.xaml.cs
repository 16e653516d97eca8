using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace EVVETIA.Win.Views
{
    /// <summary>
    /// The handlers of Main's elements that Main.xaml wires and the other pieces call but
    /// none of them writes: the header, the help menu, the subscription popups, the quick view
    /// and the window's layout on resizing.
    /// </summary>
    public partial class Main
    {
        #region Main window

        /// <summary>
        /// Main becomes the application's main window as soon as it has a window handle: WPF
        /// made the splash screen, the first window created, the main window, and AppHelper
        /// (LoadView, SetPageHeader) and the left navigation reach Main through
        /// Application.Current.MainWindow.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Application.Current.MainWindow = this;
        }

        /// <summary>
        /// Closing Main ends the program: the sign-in window that opened it is only hidden, so
        /// it would otherwise keep the program running with no window shown.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Space the header and the footer take from the window's height.
        /// </summary>
        private const double HeaderAndFooterHeight = 140;

        /// <summary>
        /// Fits the home page and the content area to the window's new height; preHeight keeps the
        /// height for SetSecondScreenHeight.
        /// </summary>
        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            FitToWindow();
        }

        private void Window1_StateChanged(object sender, EventArgs e)
        {
            FitToWindow();
        }

        private void FitToWindow()
        {
            double height = ActualHeight - HeaderAndFooterHeight;
            if (double.IsNaN(height) || height <= 0)
            {
                return;
            }
            preHeight = height;
            MenuBorder.Height = height;
            // The screens other than the medical record view keep 30 units for the patient
            // details shown above them.
            mainContentPanel.Height = pnlPatientPane.Visibility == Visibility.Visible ? height - 30 : height;
            mainContentPanel.Width = Math.Max(0, ActualWidth - medicalrecord.ActualWidth - 20);
        }

        /// <summary>
        /// The medical record view: the content area takes the whole width beside the left
        /// navigation, without margin.
        /// </summary>
        internal void SetMargin()
        {
            mainContentPanel.Margin = new Thickness(0);
        }

        /// <summary>
        /// The other screens: the content area keeps its margin.
        /// </summary>
        internal void ReSetMargin()
        {
            mainContentPanel.Margin = new Thickness(5);
        }

        /// <summary>
        /// Centres the home page's buttons and menus in the window.
        /// </summary>
        private void SetButtonPlacment()
        {
            MainPanel.HorizontalAlignment = HorizontalAlignment.Center;
            MainPanel.VerticalAlignment = VerticalAlignment.Center;
        }

        #endregion

        #region Header and help menu

        /// <summary>
        /// The practice logo in the header goes back to the home page, as the footer's Home button.
        /// </summary>
        private void btnHeaderbuttion_Click(object sender, RoutedEventArgs e)
        {
            btnReturn_Click(sender, e);
        }

        /// <summary>
        /// Back from a screen to the medical records page.
        /// </summary>
        private void btnReturnMedicalRecord_Click(object sender, RoutedEventArgs e)
        {
            btnMedicalRecord_Click(sender, e);
        }

        /// <summary>
        /// Help, About EVVETIA: the running version.
        /// </summary>
        private void btnAnimalDentalCareVersion_Click(object sender, RoutedEventArgs e)
        {
            string version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
            new frmAllertConfirmFor_OK("EVVETIA Notice", "EVVETIA" + "\n Version " + version, false).ShowDialog();
        }

        /// <summary>
        /// Help, Check for Update: asks the web API as sign-in does; when it answers that a newer
        /// version is out, offers its installer (UpgradeApp), else says this one is the newest.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var logonProxy = new LogonProxy
            {
                Email = currentUser.CurrentUser.Email,
                Password = currentUser.CurrentUser.Password,
                IsApp = true
            };
            var logon = APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logonProxy
                      , SourceIdenfifier.AuthorizationServer, null
                      , SourceIdenfifier.App
                      , null);
            AuthStatus status = AuthStatus.DoesNotExist;
            if (logon != null && logon.Response != null)
            {
                Enum.TryParse(logon.Response.StatusID.ToString(), out status);
            }
            if (status == AuthStatus.InvalidAppVersion && logon.Response.Data != null)
            {
                var versionDetails = JsonConvert.DeserializeObject<AppVersionModel>(logon.Response.Data.ToString());
                var result = new frmAllertConfirm("EVVETIA Notice", "EVVETIA version " + versionDetails.Version + " has been released.\n Would you like to upgrade now?", true) { TopMost = false }.ShowDialog();
                if (result.ToString() == "OK")
                {
                    UpgradeApp(versionDetails.DownloadLink);
                }
                return;
            }
            new frmAllertConfirmFor_OK("EVVETIA Notice", "You are running the latest version of EVVETIA.", false).ShowDialog();
        }

        /// <summary>
        /// Help, Trial / Subscription Information: the practice's subscription as the web API
        /// keeps it, in popup2; a practice still in its trial is offered the subscription
        /// (frmSubscribeNow).
        /// </summary>
        private void btnTrial_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var subscription = APIHelper<PracticeSubscriptionProxy>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_PRACTICE_SUBSCRIPTION, SourceIdenfifier.App);
            if (subscription == null)
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "The subscription information is not available.\n Please contact support@vendor.example", false).ShowDialog();
                return;
            }
            IsContinueFreeTrialResult = subscription;
            pUnsubscribePracticeID = subscription.Practice_PracticeID;

            if (subscription.PracticeAnnualRate <= 0 && subscription.PracticeMonthlyRate <= 0 && subscription.PracticeQuarterlyRate <= 0)
            {
                int leftDays = subscription.EndDate.Date.Subtract(DateTime.Today).Days;
                lblDisplayText.Text = "You have " + leftDays + " days left on your free trial.\n Your free trial expires " + subscription.EndDate.ToString("MMMM dd, yyyy") + ".";
                btnContinue.Content = "Continue Free Trial";
                btnSubscribeNow.Visibility = IsSubscriber(currentUser.CurrentUser.RoleBitValue) ? Visibility.Visible : Visibility.Hidden;
                frmSubscribeNow.IsOpen = true;
                return;
            }

            gridrow.Height = GridLength.Auto;
            lblSubscriptionType.Content = "Subscription term:";
            lblSubscriptionTypeValue.Content = subscription.PracticeAnnualRate > 0 ? "  Annual" : subscription.PracticeQuarterlyRate > 0 ? "  Quarterly" : "  Monthly";
            lblSubscriptionFee.Content = "Subscription fee:";
            lblSubscriptionFeeValue.Content = "  $" + (subscription.PracticeAnnualRate > 0 ? subscription.PracticeAnnualRate : subscription.PracticeQuarterlyRate > 0 ? subscription.PracticeQuarterlyRate : subscription.PracticeMonthlyRate);
            lblApplicationSupportFee.Content = "Annual EVVETIA application support fee:";
            lblApplicationSupportFeeValue.Content = "  $" + subscription.PracticeAnnualSupportRate;
            lblUnsubscribeblock.Visibility = IsSubscriber(currentUser.CurrentUser.RoleBitValue) ? Visibility.Visible : Visibility.Collapsed;
            popup2.IsOpen = true;
        }

        /// <summary>
        /// The roles that may subscribe the practice: its director and its manager.
        /// </summary>
        private static bool IsSubscriber(int roleBitValue)
        {
            return roleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.AppAdmin)
                || roleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.PracticeManager)
                || roleBitValue == Convert.ToInt32(EVVETIA.Objects.Constants.User.Role.StoreManager);
        }

        /// <summary>
        /// Help, Request Support: the support request form.
        /// </summary>
        private void btnContact_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                RefreshSettingsForHomeButtonClick();
                ReturnHomeCommand();
                vm.ContactUsCommand.Execute(null);
                MenuBorder.Visibility = Visibility.Hidden;
                pnlPatientPane.Visibility = Visibility.Visible;
                mainContentPanel.Height = MenuBorder.Height - 30;
            }
        }

        /// <summary>
        /// Help, User Guide: opens the guide's address (appSetting UserGuideUrl, else the
        /// EVVETIA home page) in the browser.
        /// </summary>
        private void btnUserGuide_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            try
            {
                string guideUrl = ConfigurationManager.AppSettings["UserGuideUrl"];
                if (string.IsNullOrEmpty(guideUrl))
                {
                    guideUrl = "https://www.vendor.example/";
                }
                Process.Start(guideUrl);
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
            }
        }

        #endregion

        #region Subscription information popup

        private void btnPopupOk_Click(object sender, RoutedEventArgs e)
        {
            popup2.IsOpen = false;
        }

        /// <summary>
        /// The popup's unsubscribe link writes to support; the popup closes.
        /// </summary>
        private void hypUnsubscribe_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Hyperlink_RequestNavigate(sender, e);
            }
            catch
            {
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");
            }
            popup2.IsOpen = false;
        }

        #endregion

        #region Subscribe popup

        private void chkMonthly_Click(object sender, RoutedEventArgs e)
        {
            ShowTerm(chkMonthly, "monthly");
        }

        private void chkQuarterly_Click(object sender, RoutedEventArgs e)
        {
            ShowTerm(chkQuarterly, "quarterly");
        }

        private void chkAnnual_Click(object sender, RoutedEventArgs e)
        {
            ShowTerm(chkAnnual, "annual");
        }

        /// <summary>
        /// Checks the chosen term alone and shows its payment calculation: the annual one with the
        /// coupon code, the monthly one for the monthly and quarterly terms.
        /// </summary>
        private void ShowTerm(System.Windows.Controls.RadioButton chosen, string term)
        {
            bool annual = chosen == chkAnnual;
            chkMonthly.IsChecked = chosen == chkMonthly;
            chkQuarterly.IsChecked = chosen == chkQuarterly;
            chkAnnual.IsChecked = annual;
            grbAnualPaymentCalculation.Visibility = annual ? Visibility.Visible : Visibility.Collapsed;
            grbCouponCode.Visibility = annual ? Visibility.Visible : Visibility.Collapsed;
            grbMonthlyPaymentCalculation.Visibility = annual ? Visibility.Collapsed : Visibility.Visible;
            if (annual)
            {
                CalculateAnnualSubscriptionDetails(txtCouponCode.Text.Trim());
            }
            else
            {
                CalculateMonthlySubscriptionDetails();
            }
            txbterm.Text = "The EVVETIA " + term + " subscription includes EVVETIA application support and free upgrades.";
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            CalculateAnnualSubscriptionDetails(txtCouponCode.Text.Trim());
        }

        /// <summary>
        /// The monthly (or quarterly) payment: the term's rate, the annual support fee and the
        /// remote desktop licences chosen, as in sign-in's popup; pAmount is the payment.
        /// </summary>
        private void CalculateMonthlySubscriptionDetails()
        {
            int remoteUsers = 0;
            if (!string.IsNullOrEmpty(rcbnumberOflicenses.Text))
            {
                remoteUsers = Convert.ToInt32(rcbnumberOflicenses.Text);
            }
            SubscribeDetails details = Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails ?? new SubscribeDetails();

            pAnnualSupportFee = details.AnnualSupportFee;
            pAnnualSupportFeeDiscountFirstYear = 0;
            pAmountDiscountFirstYear = 0;

            bool quarterly = chkQuarterly.IsChecked == true;
            decimal rate = quarterly ? details.QuarterlyRate : details.MonthlyRate;
            decimal licences = details.MonthlyRateRemoteLicenses * remoteUsers;

            lblpopupSubscriptionType.Content = "Subscription Fee ($" + rate + (quarterly ? " per quarter):" : " per month):");
            lblpopupSubscriptionTypeValue.Content = "  $" + Math.Round(rate, 2);
            lblAnnualApplicationSupport.Content = "Annual EVVETIA Application Support Fee:";
            lblAnnualApplicationSupportValue.Content = "  $" + details.AnnualSupportFee;
            lblRemoteDesktopLicense.Content = "Remote Desktop License(s) Fee ($" + details.MonthlyRateRemoteLicenses + " per license per month):";
            lblRemoteDesktopLicenseValue.Content = "  $" + Math.Round(licences, 2);

            bool supportFee = details.AnnualSupportFee > 0;
            lblAnnualApplicationSupport.Visibility = supportFee ? Visibility.Visible : Visibility.Hidden;
            lblAnnualApplicationSupportValue.Visibility = supportFee ? Visibility.Visible : Visibility.Hidden;
            lblSupportForEVVETIA.Visibility = supportFee ? Visibility.Hidden : Visibility.Visible;
            lblSupportForEVVETIAValue.Visibility = supportFee ? Visibility.Hidden : Visibility.Visible;
            lblStafftraining.Visibility = supportFee ? Visibility.Hidden : Visibility.Visible;
            lblStafftrainingValye.Visibility = supportFee ? Visibility.Hidden : Visibility.Visible;

            bool noLicences = licences == 0;
            lblRemoteDesktopLicense.Visibility = noLicences ? Visibility.Hidden : Visibility.Visible;
            lblRemoteDesktopLicenseValue.Visibility = noLicences ? Visibility.Hidden : Visibility.Visible;

            decimal subtotal = Math.Round(rate + details.AnnualSupportFee + licences, 2);
            lblSubtotalValue.Content = "  $" + subtotal;
            pAmount = subtotal;
            lblSubscriptionPayment.Content = quarterly ? "Quarterly Subscription Payment:" : "Monthly Subscription Payment:";
            lblSubscriptionPaymentValue.Content = "  $" + subtotal;
            lblSubscriptionTypeDescription.Content = lblSubscriptionPayment.Content + " $" + subtotal;
            popupMonthlyGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Subscribes the practice to the chosen term through the web API (the director's or the
        /// manager's choice only); the web API decides, and the stand-in refuses.
        /// </summary>
        private void btnpopupsave_Click(object sender, RoutedEventArgs e)
        {
            if (!IsSubscriber(currentUser.CurrentUser.RoleBitValue))
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "You are not authorized to subscribe to this application.\n Please advise your Practice Director or Practice Manager.", false).ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(rcbnumberOflicenses.Text))
            {
                rcbnumberOflicenses.SelectedIndex = 0;
            }
            if (chkMonthly.IsChecked == true)
            {
                pTerm = 1;
                pIsAnnualDiscountApply = false;
            }
            else if (chkQuarterly.IsChecked == true)
            {
                pTerm = 2;
                pIsAnnualDiscountApply = false;
            }
            else
            {
                pTerm = 3;
                pIsAnnualDiscountApply = true;
            }
            var model = new LogonModel
            {
                SubscriptionPracticeID = pPracticeID,
                Term = pTerm,
                SubscriptionAmount = pAmount,
                Annual_Support_Fee = pAnnualSupportFee,
                Annual_Support_Fee_DiscountFirstYear = pAnnualSupportFeeDiscountFirstYear,
                SubscriptionAmountDiscountFirstYear = pAmountDiscountFirstYear,
                IsAnnualDiscountFirstYearApply = pIsAnnualDiscountApply,
                IsSubscription = true,
                ID = currentUser.CurrentUser.ID,
                NoOfActiveRemoteUsers = Convert.ToInt32(rcbnumberOflicenses.Text)
            };
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.Settings.UPDATE_SUBSCRIPTION, model
                      , SourceIdenfifier.AuthorizationServer, null
                      , SourceIdenfifier.App
                      , null);
            popup.IsOpen = false;
            IsEnabled = true;
            bool saved = result != null && result.Status;
            new frmAllertConfirmFor_OK("EVVETIA Notice", saved
                ? "Thank you for your subscription to the EVVETIA application."
                : "Your subscription could not be completed.\n Please contact support@vendor.example", false).ShowDialog();
        }

        private void btnpopupCancel_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
            IsEnabled = true;
            chkAnnual.IsChecked = true;
            chkQuarterly.IsChecked = false;
            chkMonthly.IsChecked = false;
            txtCouponCode.Text = string.Empty;
        }

        #endregion

        #region Quick view

        /// <summary>
        /// Footer, Quick View: the quick view of a patient's records, starting from the clients.
        /// </summary>
        private void btnQuickview_Click(object sender, RoutedEventArgs e)
        {
            rcbClient.ItemsSource = currentUser.ClientSearchList;
            rcbPatient.ItemsSource = currentUser.PatientSearchList;
            rgvMedicalHistory.ItemsSource = null;
            lblTotalCount.Content = string.Empty;
            QuickviewPopup.IsOpen = true;
        }

        private void btnPopupCancel_Click(object sender, RoutedEventArgs e)
        {
            QuickviewPopup.IsOpen = false;
        }

        /// <summary>
        /// Typing in the client box narrows the clients to the names holding the text; the
        /// patients follow the chosen client.
        /// </summary>
        private void rcbsearch_KeyUp(object sender, KeyEventArgs e)
        {
            string text = rcbClient.Text ?? string.Empty;
            List<CommonModel> clients = currentUser.ClientSearchList ?? new List<CommonModel>();
            rcbClient.ItemsSource = clients.Where(c => (c.Name ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            var client = rcbClient.SelectedItem as CommonModel;
            if (client != null)
            {
                rcbPatient.ItemsSource = (currentUser.PatientSearchList ?? new List<CommonModel>()).Where(p => p.ClientID == client.ID).ToList();
            }
        }

        /// <summary>
        /// Typing in the patient box narrows the patients to the names holding the text.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            string text = rcbPatient.Text ?? string.Empty;
            List<CommonModel> patients = currentUser.PatientSearchList ?? new List<CommonModel>();
            rcbPatient.ItemsSource = patients.Where(p => (p.Name ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        /// <summary>
        /// The chosen patient's records (the web API's notes search) in the quick view's grid.
        /// </summary>
        private void rcbPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var patient = rcbPatient.SelectedItem as CommonModel;
            if (patient == null)
            {
                return;
            }
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            dynamic search = new ExpandoObject();
            search.noteType = 0;
            search.clientId = patient.ClientID;
            search.patientId = patient.ID;
            search.pracVetId = Guid.Empty;
            search.refVatId = Guid.Empty;
            search.searchText = string.Empty;
            List<NotesModel> notes = APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.SEARCH_NOTES, SourceIdenfifier.App, search,
                Application.Current.Properties["LocalTimeZone"]?.ToString()) ?? new List<NotesModel>();
            rgvMedicalHistory.ItemsSource = notes;
            lblTotalCount.Content = notes.Count == 0 ? "No record was found." : "Total records: " + notes.Count;
        }

        #endregion
    }
}
