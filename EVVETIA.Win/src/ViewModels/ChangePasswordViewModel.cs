/*
 * Drives the change-password screen. ChangePassword reads the old, new and confirm boxes straight
 * from the _ChangePassword view, checks them in a fixed order, and posts the hashed and plain new
 * password to the server. Each action does its work in the second delegate given to DoGenericWork:
 * it checks internet availability first and hides the child loader on its exit paths. The old
 * password is checked against the hash held by currentUser, captured when the view model is built.
 * On a true reply the shared UserSetting password is replaced and the app returns to the home
 * page; Cancel goes there without posting.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System;
using System.Windows;
using System.Windows.Input;
using Convert = System.Convert;

namespace EVVETIA.Win.ViewModels
{
    public partial class ChangePasswordViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// Backing fields for the commands; each getter builds its command on first read and
        /// returns that same instance afterwards.
        /// </summary>
        private DelegateCommand _loadedCommand;
        private DelegateCommand _updateCommand;
        private DelegateCommand _CancelCommand;
        /// <summary>
        /// Read once at construction; its Password is the stored hash the old password is compared
        /// with, and its ID and Email go into the change request.
        /// </summary>
        private EVVETIA.Objects.Models.User.LogonModel currentUser = AppHelper.GetCurrentUser();

        public ChangePasswordViewModel() { }
        public ChangePasswordViewModel(IGenericView view) : base(view) { }

        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }

        public ICommand ChangePasswordCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new DelegateCommand(ChangePassword);
                }
                return _updateCommand;
            }
        }

        private void Cancel()
        {
            ShowChildFormLoader();
            // The first delegate is empty; the internet check and navigation happen in the second,
            // with OnError passed third.
            DoGenericWork(delegate
            {
                //Do Nothing
            }, delegate
            {
                // Offline, the loader is hidden, a notice is shown and the user stays on this
                // screen.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                // The wait cursor covers the switch to the main view and is cleared by
                // RemoveCursor once the home page is shown.
                Mouse.OverrideCursor = Cursors.Wait;
                AppHelper.LoadView(new MainViewModel());
                ((Main) Application.Current.MainWindow).ShowHomePage();
                CommonResource.RemoveCursor();
                HideChildFormLoader();

            }, OnError);

        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new DelegateCommand(Cancel)); }
        }

        private void ViewLoaded()
        {
            if (View != null)
            {
                // Fills the view from AppHelper.GetFormData(); with no bound view nothing happens.
                View.Display(AppHelper.GetFormData());
            }
        }

        /// <summary>
        /// validate Password
        /// </summary>
        public bool ValidatePassword(string pPassword)
        {
            // Returns true only if every character appears in the ASCII digit-and-letter set
            // below. "abc123" gives true, while "abc-12" stops at '-' and gives false. An empty
            // string has nothing to test and gives true; a null argument throws at ToCharArray.
            bool bValidPassword = true;
            char[] rgPassword = pPassword.ToCharArray();

            string strMatch = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            foreach (char chPassword in rgPassword)
            {
                if (strMatch.IndexOf(chPassword) == -1)
                {
                    bValidPassword = false;
                    break;
                }
            }
            return bValidPassword;
        }

        private void ChangePassword()
        {
            // view is copied before the work runs and is what gets cast below, while the null
            // check reads View again.
            var view = View;
            ShowChildFormLoader();
            DoGenericWork(delegate
            {
                //Do Nothing
            }, delegate
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                if (View != null)
                {

                    Mouse.OverrideCursor = Cursors.Wait;
                    _ChangePassword frmChangePassword = (_ChangePassword)view;

                    // Checks run in a fixed order, and the first failure shows its notice, clears
                    // the cursor, hides the loader and returns, so each attempt shows at most one
                    // message.
                    if (string.IsNullOrEmpty(frmChangePassword.txtOldPassword.Password))
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the Old Password.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    if (string.IsNullOrEmpty(frmChangePassword.txtNewPassword.Password))
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the New Password.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    if (string.IsNullOrEmpty(frmChangePassword.txtConfirmPassword.Password))
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the Confirm Password.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    // The typed old password goes through the same hash helper and is compared
                    // with currentUser.Password as plain strings, so the stored value must be in
                    // the exact form that helper returns.
                    if (EVVETIAHelper.GetMD5HashData(frmChangePassword.txtOldPassword.Password) != currentUser.Password)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Old password doesn't match.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    // New and confirm are compared through their hashes. Past this check they are
                    // treated as the same text, so the length checks below read only the confirm
                    // box.
                    if (EVVETIAHelper.GetMD5HashData(frmChangePassword.txtNewPassword.Password) !=
                        EVVETIAHelper.GetMD5HashData(frmChangePassword.txtConfirmPassword.Password))
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "New password does not match the confirm password.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    // Length counts UTF-16 chars and must fall within 6 to 20: "abc12" (5) is
                    // rejected here, while "abcdef" (6) and a 20-character entry pass both checks.
                    if (frmChangePassword.txtConfirmPassword.Password.Length < 6)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be less than 6 characters.", false);
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }

                    if (frmChangePassword.txtConfirmPassword.Password.Length > 20)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be greater than 20 characters.", false){TopMost = false};
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        HideChildFormLoader();
                        return;
                    }
                    

                    // Carries the user's ID and email together with both the hashed and the
                    // plain-text new password.
                    LogonProxy proxy = new LogonProxy
                    {
                        UserID = currentUser.ID,
                        Email = currentUser.Email,
                        Password = EVVETIAHelper.GetMD5HashData(frmChangePassword.txtConfirmPassword.Password),
                        PlaneTextPassword = frmChangePassword.txtConfirmPassword.Password
                    };

                    // The reply is used as a string at once: null or empty is treated as failure,
                    // and anything else must read as a boolean.
                    string result = APIHelper<string>.PostJsonAsync(ServiceRouteData.App.User.CHANGE_PASSWORD, proxy, SourceIdenfifier.AnimalDentalChart);

                    if (!string.IsNullOrEmpty(result))
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any letter case, ignoring
                        // surrounding whitespace, and throws FormatException for any other text.
                        if (Convert.ToBoolean(result))
                        {
                            ((Objects.Models.Admin.UserSetting)Application.Current.Properties["UserSetting"]).CurrentUser.Password = proxy.Password;
                            // After the shared UserSetting password is set to the new hash, the
                            // main view is reloaded, the return buttons are set for the home page,
                            // and the main window reloads and shows home.
                            AppHelper.LoadView(new MainViewModel());
                            AppHelper.SetHomePageReturnButton(true);
                            AppHelper.SetContentPageReturnButton(false);
                            View.Display(AppHelper.GetFormData());
                            Main mainPage = (Main)Application.Current.MainWindow;
                            mainPage.PageLoad();
                            mainPage.ShowHomePage();
                        }
                        else
                        {
                            // A false reply leaves the stored password unchanged and keeps the
                            // user on this screen.
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }
                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    }
                    else
                    {
                        AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                        return;
                    }
                }
                // Reached after a success or when no view is bound; the loader is hidden in both
                // cases.
                HideChildFormLoader();

            }, OnError);
        }
    }
}
