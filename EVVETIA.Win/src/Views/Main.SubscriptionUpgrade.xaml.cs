/*
 * Prices an annual subscription upgrade on the main window and runs its subscribe,
 * upgrade-download, release-notes and input handlers. btnSubscribeNow_Click stores a
 * SubscribeDetails object in Application.Current.Properties under "lstSubscribeDetails". It then
 * calls CalculateAnnualSubscriptionDetails, which calls AnnualSubscriptionDetails to read that
 * entry back, fill the price-breakdown labels and return the subtotal. The final payment is left
 * in the shared field pAmount, and changes to the license inputs rerun the same chain.
 * btnUpgrade_Click downloads an installer to a cache folder, and the completion handler closes the
 * window and starts that installer elevated.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Windows;
using System.Windows.Navigation;

namespace EVVETIA.Win.Views
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : BaseWindow, IGenericView
    {
        /// <summary>
        /// Turns the subtotal from AnnualSubscriptionDetails into the payment shown, with an
        /// optional coupon from the portal API. An empty code collapses coupon rows 7 to 9 and
        /// shows the subtotal as the payment. Otherwise the coupon must be found, active, already
        /// started and not yet ended. Each failed check shows a notice and returns, leaving pAmount
        /// and the labels as they were, except an unknown code, which also resets the display to
        /// the no-coupon price.
        /// </summary>
        private void CalculateAnnualSubscriptionDetails(string pCouponCode)
        {
            if (!string.IsNullOrEmpty(pCouponCode))
            {
                // The coupon code is sent as the single property couponcode of a dynamic object,
                // which GetJsonAsync receives as its request data.
                dynamic couponcode = new System.Dynamic.ExpandoObject();
                couponcode.couponcode = pCouponCode;

                SubscriptionCouponProxy result = APIHelper<SubscriptionCouponProxy>.GetJsonAsync(ServiceRouteData.Portal.Admin.SubscriptionCoupon.GET_SUBSCRIPTION_COUPON_DETAILS, SourceIdenfifier.Portal, couponcode);
                // A null response and a response with an empty Code are both handled as an invalid
                // code.
                if (result != null && !string.IsNullOrEmpty(result.Code))
                {
                    if (result.IsActive)
                    {
                        // Convert.ToDateTime(DateTime.Now).Date is today at midnight. A coupon
                        // whose StartDate is later than that reaches the else branch further down,
                        // which shows the same expired notice as a coupon past its EndDate.
                        if (result.StartDate <= Convert.ToDateTime(DateTime.Now).Date)
                        {
                            if (result.EndDate >= Convert.ToDateTime(DateTime.Now).Date)
                            {
                                // The label uses the Code returned by the service, while the
                                // notices below quote the text box as typed.
                                lbAnnuallCouponDiscount.Content = result.Code + " Coupon Discount:";

                                // This call also sets rows 3 and 5 and the breakdown labels, so it
                                // runs before the coupon rows and labels are filled.
                                Decimal AnualAmount = AnnualSubscriptionDetails();
                                // Type id 1 is a fixed dollar amount; any other id is treated as a
                                // percentage. Row 9 stays collapsed here because a fixed discount
                                // needs no separate computed-amount line.
                                if (result.SubscriptionCouponTypeId == 1)//Dollar
                                {
                                    row7.Height = new GridLength(1, GridUnitType.Star);
                                    row8.Height = new GridLength(1, GridUnitType.Star);
                                    row9.Height = new GridLength(0);

                                    lblAnnualCouponDiscountValue.Content = string.Empty;
                                    lblAnnualCouponDiscountValue.Content = "- $" + result.Amount;

                                    // Example: a subtotal of 500.00 with a 50.00 coupon gives
                                    // pAmount 450.00, shown in both payment labels.
                                    pAmount = Math.Round((AnualAmount - result.Amount), 2);
                                    lblAnnualSubscriptionPaymentValue.Content = "  $" + pAmount.ToString();
                                    lblSubscriptionTypeDescription.Content = "Annual Subscription Payment:  $" + pAmount.ToString();
                                }
                                else//Percentage
                                {
                                    row7.Height = new GridLength(1, GridUnitType.Star);
                                    row8.Height = new GridLength(1, GridUnitType.Star);
                                    row9.Height = new GridLength(1, GridUnitType.Star);
                                    // Removing ".00" shows a coupon of 10.00 as "10%", while 12.50
                                    // keeps its decimals as "12.50%".
                                    lblAnnualCouponDiscountValue.Content = result.Amount.ToString().Replace(".00", "") + "%";
                                    lblAnnualCouponDiscountValue.Content = "  " + lblAnnualCouponDiscountValue.Content;

                                    lblAnnualDiscountAmountValue.Content = string.Empty;
                                    lblAnnualDiscountAmountValue.Content = "- $" + Math.Round(((AnualAmount * (result.Amount)) / 100), 2);

                                    pAmount = Math.Round((AnualAmount - ((AnualAmount * (result.Amount)) / 100)), 2);
                                    lblAnnualSubscriptionPaymentValue.Content = "  $" + pAmount.ToString();
                                    lblSubscriptionTypeDescription.Content = "Annual Subscription Payment:  $" + pAmount.ToString();
                                }
                            }
                            else
                            {
                                // The message quotes txtCouponCode.Text, not the trimmed
                                // pCouponCode that was looked up.
                                frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "We are sorry, the " + txtCouponCode.Text + " coupon code has expired.", false);
                                frm.ShowDialog();
                                return;
                            }
                        }
                        else
                        {
                            frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "We are sorry, the " + txtCouponCode.Text + " coupon code has expired.", false);
                            frm.ShowDialog();
                            return;
                        }
                    }
                    else
                    {
                        frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "We are sorry, the " + txtCouponCode.Text + " coupon code is no longer active.", false);
                        frm.ShowDialog();
                        return;
                    }
                }
                else
                {
                    frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "The Coupon Code " + txtCouponCode.Text + " is invalid." + "\n" + " Please re-enter your Coupon Code.", false);
                    frm.ShowDialog();

                    // Calling again with an empty code takes the no-coupon branch, so the
                    // recursion stops after one level and the display falls back to the plain
                    // annual price.
                    CalculateAnnualSubscriptionDetails(string.Empty);

                    return;
                }
            }
            else
            {
                // Without a coupon, the three coupon rows get zero height and the payment equals
                // the rounded subtotal.
                Decimal AnualAmount = AnnualSubscriptionDetails();

                row7.Height = new GridLength(0);
                row8.Height = new GridLength(0);
                row9.Height = new GridLength(0);

                pAmount = Math.Round(AnualAmount, 2);
                lblAnnualSubscriptionPaymentValue.Content = "  $" + pAmount.ToString();
                lblSubscriptionTypeDescription.Content = "Annual Subscription Payment:  $" + pAmount.ToString();
            }
        }
        /// <summary>
        /// Builds the annual breakdown and returns the subtotal. The remote license count comes
        /// from the combo box text, and the rates come from the SubscribeDetails stored under
        /// "lstSubscribeDetails". It also sets the fields pAnnualSupportFee,
        /// pAmountDiscountFirstYear and pAnnualSupportFeeDiscountFirstYear, plus the visibility of
        /// the support, discount and license rows.
        /// </summary>
        private Decimal AnnualSubscriptionDetails()
        {
            int pRemoteDesktopLicenses = 0;
            if (!string.IsNullOrEmpty(this.rcbnumberOflicenses.Text))
            {
                // Convert.ToInt32 throws FormatException on text that is not an integer, so the
                // combo box is expected to hold whole numbers only; empty text counts as zero
                // licenses.
                pRemoteDesktopLicenses = Convert.ToInt32(this.rcbnumberOflicenses.Text);
            }

            // The as-cast yields null if the entry holds some other type, and that case falls
            // through to a fresh SubscribeDetails like a missing entry does.
            SubscribeDetails pCScribeDetails = Application.Current.Properties["lstSubscribeDetails"] == null
                                 ? null : Application.Current.Properties["lstSubscribeDetails"] as SubscribeDetails;
            if (pCScribeDetails == null)
            {
                pCScribeDetails = new SubscribeDetails();
            }

            Decimal pAmount = 0.00M;

            // The zeroing writes into the object held in Application.Current.Properties, since it
            // is a reference type. Later recalculations therefore also see zero discounts until
            // btnSubscribeNow_Click stores a new object. Rows 3 and 5, the first-year discount
            // rows, collapse.
            if (pCScribeDetails.IsAnnualDiscountFirstYearApply == true)
            {
                pAmountDiscountFirstYear = 0.00M;
                pAnnualSupportFeeDiscountFirstYear = 0.00M;
                pCScribeDetails.AnnualRateDiscountFirstYear = 0.00M;
                pCScribeDetails.AnnualSupportRateDiscountFirstYear = 0.00M;

                row3.Height = new GridLength(0);
                row5.Height = new GridLength(0);
            }
            else
            {
                pAmountDiscountFirstYear = pCScribeDetails.AnnualRateDiscountFirstYear;
                pAnnualSupportFeeDiscountFirstYear = pCScribeDetails.AnnualSupportRateDiscountFirstYear;

                row3.Height = new GridLength(1, GridUnitType.Star);
                row5.Height = new GridLength(1, GridUnitType.Star);
            }

            pAnnualSupportFee = pCScribeDetails.AnnualSupportFee;
            pAnnualSupportFeeDiscountFirstYear = pCScribeDetails.AnnualSupportRateDiscountFirstYear;
            pAmountDiscountFirstYear = pCScribeDetails.AnnualRateDiscountFirstYear;

            lblAnualSubscriptionTypeValue.Content = "  $" + pCScribeDetails.AnnualRate.ToString();
            lblAnnual1stYearSubscriptionDiscountValue.Content = "- $" + pCScribeDetails.AnnualRateDiscountFirstYear.ToString();
            lblAnnualSupportValue.Content = "  $" + pCScribeDetails.AnnualSupportFee.ToString();
            lblAnnual1stYearSupportDiscountValue.Content = "- $" + pCScribeDetails.AnnualSupportRateDiscountFirstYear.ToString();
            lblAnnualRemoteDesktopLicenseValue.Content = "$" + (pCScribeDetails.AnnualRateRemoteLicenses * pRemoteDesktopLicenses);


            // Shows either the support-fee line or the alternative support label pair, never both,
            // depending on whether any fee is charged.
            if (pCScribeDetails.AnnualSupportFee>0)
            {
                lblAnnualSupport.Visibility = Visibility.Visible;
                lblAnnualSupportValue.Visibility = Visibility.Visible;

                lblAnnualSupportForEVVETIA.Visibility = Visibility.Collapsed;
                lblAnnualSupportForEVVETIAValue.Visibility = Visibility.Collapsed;
            }
            else
            {
                lblAnnualSupport.Visibility = Visibility.Collapsed;
                lblAnnualSupportValue.Visibility = Visibility.Collapsed;
                lblAnnualSupportForEVVETIA.Visibility = Visibility.Visible;
                lblAnnualSupportForEVVETIAValue.Visibility = Visibility.Visible;
            }
            // The same either-or switch applies to the first-year support discount and the staff
            // training label pair.
            if (pCScribeDetails.AnnualSupportRateDiscountFirstYear>0)
            {
                lblAnnual1stYearSupportDiscount.Visibility = Visibility.Visible;
                lblAnnual1stYearSupportDiscountValue.Visibility = Visibility.Visible;

                lblStafftrainingForEVVETIA.Visibility = Visibility.Collapsed;
                lblStafftrainingForEVVETIAValue.Visibility = Visibility.Collapsed;
            }
            else
            {
                lblAnnual1stYearSupportDiscount.Visibility = Visibility.Collapsed;
                lblAnnual1stYearSupportDiscountValue.Visibility = Visibility.Collapsed;

                lblStafftrainingForEVVETIA.Visibility = Visibility.Visible;
                lblStafftrainingForEVVETIAValue.Visibility = Visibility.Visible;
            }

            // Example: rate 1200.00 minus discount 200.00, plus support 300.00 minus discount
            // 100.00, plus 50.00 times 2 licenses gives 1300.00.
            pAmount = Math.Round(((pCScribeDetails.AnnualRate - pCScribeDetails.AnnualRateDiscountFirstYear)
                      + (pCScribeDetails.AnnualSupportFee - pCScribeDetails.AnnualSupportRateDiscountFirstYear)
                      + (pCScribeDetails.AnnualRateRemoteLicenses * pRemoteDesktopLicenses)), 2);


            lblAnnualSubtotalValue.Content = "  $" + pAmount.ToString();

            if (lblAnnualRemoteDesktopLicenseValue.Content.ToString() == "$0.00")
            {
                lblAnnualRemoteDesktopLicenseValue.Visibility = Visibility.Collapsed;
                lblAnnualRemoteDesktopLicense.Visibility = Visibility.Collapsed;
            }
            else
            {
                lblAnnualRemoteDesktopLicenseValue.Visibility = Visibility.Visible;
                lblAnnualRemoteDesktopLicense.Visibility = Visibility.Visible;
            }
            return pAmount;
        }
        /// <summary>
        /// Recalculates whichever plan is checked. Annual wins if both boxes are checked, and
        /// nothing happens if neither is. The annual path keeps the trimmed coupon code that is
        /// currently entered.
        /// </summary>
        private void txtRemoteDesktopLicenses_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (chkAnnual.IsChecked == true)
            {
                CalculateAnnualSubscriptionDetails(this.txtCouponCode.Text.ToString().Trim());
            }
            else if (chkMonthly.IsChecked == true)
            {
                CalculateMonthlySubscriptionDetails();
            }
        }
        /// <summary>
        /// Identical to the text-changed handler, so picking a license count from the list reprices
        /// the same way as typing one.
        /// </summary>
        private void rcbnumberOflicenses_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (chkAnnual.IsChecked == true)
            {
                CalculateAnnualSubscriptionDetails(this.txtCouponCode.Text.ToString().Trim());
            }
            else if (chkMonthly.IsChecked == true)
            {
                CalculateMonthlySubscriptionDetails();
            }
        }
        private void txtRemoteDesktopLicenses_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// PreviewMouseDown tunnels before the text box's own mouse handling, so the window is
        /// activated ahead of the click reaching the box.
        /// </summary>
        private void txtRemoteDesktopLicenses_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Activate();
        }
        private void txtCouponCode_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void txtCouponCode_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Activate();
        }
        /// <summary>
        /// Copies the practice's rates and flags from IsContinueFreeTrialResult into a new
        /// SubscribeDetails, publishes it for AnnualSubscriptionDetails, and opens the annual
        /// pricing popup with no coupon applied.
        /// </summary>
        private void btnSubscribeNow_Click(object sender, RoutedEventArgs e)
        {
            SubscribeDetails lstSubscribeDetails = new SubscribeDetails();
            pPracticeID = IsContinueFreeTrialResult.Practice_PracticeID;
            lstSubscribeDetails.PracticeID = IsContinueFreeTrialResult.Practice_PracticeID;
            lstSubscribeDetails.PracticeTypeID = IsContinueFreeTrialResult.Practice_PracticeTypeID;
            lstSubscribeDetails.MonthlyRate = IsContinueFreeTrialResult.PracticeMonthlyRate;
            lstSubscribeDetails.QuarterlyRate = IsContinueFreeTrialResult.PracticeQuarterlyRate;
            lstSubscribeDetails.AnnualRate = IsContinueFreeTrialResult.PracticeAnnualRate;
            lstSubscribeDetails.AnnualRateDiscountFirstYear = IsContinueFreeTrialResult.PracticeAnnualRateDiscountFirstYear;
            lstSubscribeDetails.AnnualSupportFee = IsContinueFreeTrialResult.PracticeAnnualSupportRate;
            lstSubscribeDetails.AnnualSupportRateDiscountFirstYear = IsContinueFreeTrialResult.PracticeAnnualSupportRateDiscountFirstYear;
            lstSubscribeDetails.SubscriptionStartDate = IsContinueFreeTrialResult.PracticeSubscriptionStartDate;
            lstSubscribeDetails.SubscriptionStartDateForFirstYear = IsContinueFreeTrialResult.PracticeSubscriptionStartDateForFirstYear;
            lstSubscribeDetails.IsAnnualDiscountFirstYearApply = IsContinueFreeTrialResult.IsAnnualDiscountFirstYearApply;
            lstSubscribeDetails.AnnualRateRemoteLicenses = IsContinueFreeTrialResult.AnnualRateRemoteLicenses;
            lstSubscribeDetails.MonthlyRateRemoteLicenses = IsContinueFreeTrialResult.MonthlyRateRemoteLicenses;

            lstSubscribeDetails.NoOfActiveRemoteUsers = IsContinueFreeTrialResult.NoOfActiveRemoteUsers;
            this.rcbnumberOflicenses.SelectedValue = IsContinueFreeTrialResult.NoOfActiveRemoteUsers.ToString();

            // Hashtable.Add throws on an existing key, so any earlier entry is removed first;
            // Remove does nothing when the key is absent.
            Application.Current.Properties.Remove("lstSubscribeDetails");
            Application.Current.Properties.Add("lstSubscribeDetails", lstSubscribeDetails);

            popupAnualGrid.Visibility = Visibility.Visible;
            popupMonthlyGrid.Visibility = Visibility.Collapsed;

            rcbnumberOflicenses.SelectedValue = lstSubscribeDetails.NoOfActiveRemoteUsers.ToString();

            // Show Remote Lisence and Coupon code entry boxes
            this.grbAnualPaymentCalculation.Visibility = Visibility.Visible;
            this.grbCouponCode.Visibility = Visibility.Visible;
            this.grbMonthlyPaymentCalculation.Visibility = Visibility.Collapsed;

            lblSubscriptionTypeDescription.Visibility = Visibility.Visible;
            lblSubscriptionTermandConditionDesc.Visibility = Visibility.Visible;
            lblSubscriptionPaymentDesc.Visibility = Visibility.Visible;

            lblSubscriptionPaymentDesc.Content = "Please remit payment within 30 days.";

            // Starts with an empty code so the popup first shows the undiscounted annual payment.
            CalculateAnnualSubscriptionDetails(string.Empty);

            // Closes the subscribe-now popup, sets the window back to enabled, and then opens the
            // pricing popup.
            frmSubscribeNow.IsOpen = false;
            this.IsEnabled = true;
            popup.IsOpen = true;
        }
        /// <summary>
        /// Only dismisses the subscribe-now popup and sets the window back to enabled, without
        /// storing details or opening the pricing popup.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            frmSubscribeNow.IsOpen = false;
            this.IsEnabled = true;
        }
        private void btnpopupclose_Click(object sender, RoutedEventArgs e)
        {
            frmSubscribeNow.IsOpen = false;
            this.IsEnabled = true;
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to the shell's default handler, and Handled stops
            // further handling of the navigation request.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// Each read ensures a folder named EVVETIA exists under the Internet cache folder and
        /// returns a fixed installer path inside it. The download and the launch therefore use the
        /// same file, and each download overwrites the last.
        /// </summary>
        static string UpgradeInstallerFileName
        {
            get
            {
                string tempPath = string.Empty;
                tempPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), "EVVETIA");

                if (!System.IO.Directory.Exists(tempPath))
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }

                return System.IO.Path.Combine(tempPath, "Upgrade.exe");
            }
        }

        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // The installer address comes from the StagingUpgradeUrl app setting. A missing key
            // yields null, which UpgradeApp ignores.
            UpgradeApp(System.Configuration.ConfigurationManager.AppSettings["StagingUpgradeUrl"]);
        }
        private void UpgradeApp(string upgradeInstallerLink)
        {
            if (!string.IsNullOrWhiteSpace(upgradeInstallerLink))
            {
                // DownloadFileAsync returns before the file arrives; the outcome is reported later
                // through DownloadFileCompleted to Upgrade_DownloadCompleted.
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    // send request
                    client.DownloadFileAsync(new Uri(upgradeInstallerLink), UpgradeInstallerFileName);
                    // attach progress bar event listenr
                    client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(Upgrade_ProgressChanged);
                    // attach download complete event   
                    client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Upgrade_DownloadCompleted);
                }
            }
        }
        private void Upgrade_ProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// On success, closes this window and starts the downloaded installer with the runas verb,
        /// which asks Windows to run it with administrator rights. On any download error, only a
        /// notice is shown.
        /// </summary>
        private void Upgrade_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.Close();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(UpgradeInstallerFileName);
                startInfo.Verb = "runas"; // set the verb to 'runas' so you run it as administrator
                System.Diagnostics.Process.Start(startInfo);
            }
            else
            {
                MessageBox.Show("Download failed. Please check your connection", "EVVETIA Notice", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Runs only when DataContext is a MainViewModel. DoGenericWork receives an empty first
        /// action, the work that opens the release notes page, and StopSpinnerOnError as its third
        /// argument.
        /// </summary>
        private void btnReleaseNotes_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is MainViewModel)
            {
                this.DoGenericWork(
                            () =>
                            {
                            },
                            () =>
                            {
                                // The wait cursor is cleared by CommonResource.RemoveCursor on
                                // success, or reset to null in the catch.
                                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                                if (AppNetworkListUser.IsInternetAvailable() == false)
                                {
                                    CommonResource.NoInternetConnection();
                                    return;
                                }
                                try
                                {
                                    string ReleaseNotes = "https://www.product-site.example/release-notes/";
                                    if (!string.IsNullOrEmpty(ReleaseNotes))
                                    {
                                        System.Diagnostics.Process.Start(ReleaseNotes);
                                    }

                                    CommonResource.RemoveCursor();
                                }
                                catch (Exception ex)
                                {
                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                    CommonResource.LogException(ex);
                                }
                            },

                            StopSpinnerOnError
                      );
            }
        }
        /// <summary>
        /// Clears IsDefault on the main navigation buttons, so Enter no longer clicks any of them,
        /// and removes the wait cursor override.
        /// </summary>
        void StopSpinnerOnError()
        {
            btnClient.IsDefault = false;
            btnPatient.IsDefault = false;
            btnCalendar.IsDefault = false;
            btnMedicalHistory.IsDefault = false;
            btnReff.IsDefault = false;
            btnMedicalRecord.IsDefault = false;
            btnAbbreviation.IsDefault = false;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// e.Text holds only the newly entered text, not the whole box. A single keystroke passes
        /// only if it is one digit, so "5" is accepted while "a", "." and "," are blocked. Without
        /// an internet connection the box is cleared and all input is blocked.
        /// </summary>
        private void txt1_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Windows.Controls.TextBox txt = sender as System.Windows.Controls.TextBox;
            if (AppNetworkListUser.IsInternetAvailable() == false)
            {
                CommonResource.NoInternetConnection();
                txt.Text = string.Empty;
                e.Handled = true;
                return;
            }
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]([.,][0-9]{1,3})?$");
            e.Handled = !regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Enter and other keys move focus to btnReleaseNotes and straight back, which raises
        /// LostFocus on the box without leaving it. Tab then selects the whole text.
        /// </summary>
        private void txt_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            System.Windows.Controls.TextBox txtbox = (System.Windows.Controls.TextBox)sender;

            if (e.Key == System.Windows.Input.Key.Return)
            {
                btnReleaseNotes.Focus();
                txtbox.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.LeftCtrl)
            {
                if (!string.IsNullOrEmpty(txtbox.Text))
                {
                    var firstChar = txtbox.Text.ToString().ToCharArray()[0];
                    // A leading '.' always means the text contains '.', so only a non-digit first
                    // character sets Handled here. Example on releasing LeftCtrl: "12" is kept,
                    // "a1" is cleared here, and "1.5" is cleared by the next branch.
                    e.Handled = !(char.IsNumber(firstChar) || (!txtbox.Text.Contains(".") && firstChar == '.'));
                    if (e.Handled)
                    {
                        txtbox.Text = string.Empty;
                        return;
                    }
                    else if (txtbox.Text.Contains("."))
                    {
                        txtbox.Text = string.Empty;
                        return;
                    }
                }
            }
            else if (txtbox.Text != null)
            {
                btnReleaseNotes.Focus();
                txtbox.Focus();
                if (e.Key == System.Windows.Input.Key.Tab)
                {
                    txtbox.SelectAll();
                }
            }
        }
        /// <summary>
        /// Reads WebBrowser's private _axIWebBrowser2 field by reflection and sets the Silent
        /// property on the underlying ActiveX browser, which controls whether script error dialogs
        /// appear. If the field does not exist, nothing is done.
        /// </summary>
        public void HideScriptErrors(System.Windows.Controls.WebBrowser wb, bool hide)
        {
            var fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            var objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
            {
                // A null value means the ActiveX control has not been created yet, so the call is
                // retried once the browser raises Loaded. Every such early call adds one more
                // handler.
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide); //In case we are to early
                return;
            }
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
        }

        /// <summary>
        /// Suppression is reapplied after every navigation, so it also covers an early call that
        /// only queued a retry on Loaded.
        /// </summary>
        private void webBrowser1_Navigated(object sender, NavigationEventArgs e)
        {
            System.Windows.Controls.WebBrowser wb = sender as System.Windows.Controls.WebBrowser;
            HideScriptErrors(wb, true);
        }
    }
}
