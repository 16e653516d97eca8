/*
 * Drives the My Account screen. Save posts the edited name, title and theme for the current user,
 * and a popup lets the user choose a new password that is sent only after a successful Save. In
 * the popup, OpenPopup clears the boxes and pPasswordText and disables the form and main window;
 * ChangePassword validates the entry, stores it in pPasswordText, then calls ClosePopup; Cancel
 * clears pPasswordText and closes. pPasswordText is the state shared between the popup and
 * SaveUserData, which reads it after a successful update to decide on ResetPassword. Each action
 * runs in the second delegate of DoGenericWork, checks internet first, and reaches its controls by
 * casting View to _MyAcount.
 */
using System;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ResponseProxy = EVVETIA.Objects.Proxies.ResponseProxy;
using DelegateCommand = EVVETIA.Win.Commands.DelegateCommand;

namespace EVVETIA.Win.ViewModels
{
    public partial class MyAccountViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// Backing fields for the commands; each getter builds its command on first read and
        /// returns that same instance afterwards.
        /// </summary>
        private DelegateCommand _loadedCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _OpenPopupCommand;
        private DelegateCommand _ClosePopupCommand;
        private DelegateCommand _ChangePasswordCommand;
        /// <summary>
        /// New password chosen in the popup, kept as plain text until Save; empty means no new
        /// password is pending. OpenPopup and Cancel reset it, ChangePassword sets it.
        /// </summary>
        private string pPasswordText = string.Empty;
        /// <summary>
        /// Captured at construction; its ID keys the update and its Email addresses the reset
        /// request.
        /// </summary>
        private LogonModel currentUser = AppHelper.GetCurrentUser();

        public MyAccountViewModel() { }
        public MyAccountViewModel(IGenericView view) : base(view) { }

        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(SaveUserData);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// CancelPreInstaller
        /// </summary>
        private void CancelPreInstaller()
        {
            // Returns to the home page after an internet check; offline the user stays on the
            // form.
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
                // Save is disabled while the main view loads and re-enabled after the home page is
                // shown, so it can't be pressed during navigation.
                _MyAcount frmMyAccount = (_MyAcount)View;
                if (frmMyAccount != null) frmMyAccount.btnSave.IsEnabled = false;
                Mouse.OverrideCursor = Cursors.Wait;
                AppHelper.LoadView(new MainViewModel());
                ((Main)Application.Current.MainWindow).ShowHomePage();
                CommonResource.RemoveCursor();
                if (frmMyAccount != null) frmMyAccount.btnSave.IsEnabled = true;
                HideChildFormLoader();

            }, OnError);

        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelPreInstaller)); }
        }

        public DelegateCommand OpenPopupCommand
        {
            get { return _OpenPopupCommand ?? (_OpenPopupCommand = new DelegateCommand(OpenPopup)); }
        }

        public DelegateCommand ClosePopupCommand
        {
            // The popup's close command runs Cancel, which also discards pPasswordText. ClosePopup
            // keeps the stored text and is called from ChangePassword after a valid entry.
            get { return _ClosePopupCommand ?? (_ClosePopupCommand = new DelegateCommand(Cancel)); }
        }

        public DelegateCommand ChangePasswordCommand
        {
            get { return _ChangePasswordCommand ?? (_ChangePasswordCommand = new DelegateCommand(ChangePassword)); }
        }

        
        /// <summary>
        /// Fills the form from AppHelper.GetFormData(), then adjusts the main window.
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
            {
                View.Display(AppHelper.GetFormData());
                // Looks through open windows for one titled "Animal Dental Chart" and clears
                // IsDefault on its medical-record button. A window with that title that is not a
                // Main fails the cast, and the catch skips it.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.Title == "Animal Dental Chart")
                    {
                        try
                        {
                            if (((Main)window).btnMedicalRecord.IsDefault)
                            {
                                ((Main)window).btnMedicalRecord.IsDefault = false;
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
               
            }
        }

        private void SaveUserData()
        {
            // view is read once before the work runs, and every control below is taken from it.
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
                if (view != null)
                {
                    _MyAcount frmMyAccount = (_MyAcount)view;
                    if (frmMyAccount == null) return;
                    frmMyAccount.btnSave.IsEnabled = false;
                    Mouse.OverrideCursor = Cursors.Wait;
                    LogonModel logonModel = new LogonModel();

                    // Validation stops at the first failure: the cursor is cleared, a notice is
                    // shown, Save is re-enabled and the loader is hidden before returning.
                    if (string.IsNullOrEmpty(frmMyAccount.txtFirstName.Text))
                    {
                        CommonResource.RemoveCursor();
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter First Name.",
                            false);
                        alerMessage.ShowDialog();
                        frmMyAccount.btnSave.IsEnabled = true;
                        HideChildFormLoader();
                        return;
                    }
                    if (string.IsNullOrEmpty(frmMyAccount.txtLastName.Text))
                    {
                        CommonResource.RemoveCursor();
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter Last Name.", false);
                        alerMessage.ShowDialog();
                        frmMyAccount.btnSave.IsEnabled = true;
                        HideChildFormLoader();
                        return;
                    }
                    // A typed title is required only when Other is the selected title button and
                    // its box is visible but empty; for the title buttons, IsDefault is read as
                    // the selected marker.
                    if (frmMyAccount.btnOther.IsDefault && (frmMyAccount.txtOtherTitle.Visibility == Visibility.Visible && string.IsNullOrEmpty(frmMyAccount.txtOtherTitle.Text)))
                    {
                        CommonResource.RemoveCursor();
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter Title.", false);
                        alerMessage.ShowDialog();
                        frmMyAccount.txtOtherTitle.Focus();
                        frmMyAccount.btnSave.IsEnabled = true;
                        HideChildFormLoader();
                        return;
                    }
                    Guid userId = currentUser.ID;
                    string password = currentUser.Password.ToUpper();
                    logonModel.ID = userId;
                    logonModel.FirstName = frmMyAccount.txtFirstName.Text;
                    logonModel.LastName = frmMyAccount.txtLastName.Text;
                    logonModel.Theme = frmMyAccount.rcbTheme.Text.ToString();
                    // The first title button with IsDefault set wins, in the order Mr, Mrs, Ms,
                    // Dr, Miss, Other; with none set, Title is not assigned here.
                    if (frmMyAccount.btnMr.IsDefault) logonModel.Title = "Mr.";
                    else if (frmMyAccount.btnMrs.IsDefault) logonModel.Title = "Mrs.";
                    else if (frmMyAccount.btnMs.IsDefault) logonModel.Title = "Ms.";
                    else if (frmMyAccount.btnDr.IsDefault) logonModel.Title = "Dr.";
                    else if (frmMyAccount.btnMiss.IsDefault) logonModel.Title = "Miss";
                    else if (frmMyAccount.btnOther.IsDefault) logonModel.Title = frmMyAccount.txtOtherTitle.Text;

                    // Both audit fields are set to the current user's ID.
                    logonModel.CreatedBy = currentUser.ID;
                    logonModel.ModifiedBy = currentUser.ID;

                    // UPDATE_USERNAME receives the whole LogonModel, and the outcome comes back as
                    // a status name in the reply's Message.
                    ResponseProxy result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.UPDATE_USERNAME, logonModel, SourceIdenfifier.AnimalDentalChart);
                    ResponseProxyStatus resultType = ResponseProxyStatus.Failed;
                    // TryParse writes resultType in every case: a Message naming a member, such as
                    // "Success", selects it, and one that doesn't parse leaves the enum's zero
                    // value in place of the Failed set above. A value outside the listed cases
                    // runs no branch and goes straight to the cleanup below.
                    Enum.TryParse(result.Message, out resultType);
                    switch (resultType)
                    {
                        // Failure statuses keep the user on the form with Save re-enabled and
                        // nothing changed locally.
                        case ResponseProxyStatus.Failed:
                        case ResponseProxyStatus.Error:
                        case ResponseProxyStatus.ValidationFailed:
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            frmMyAccount.btnSave.IsEnabled = true;
                            break;
                        case ResponseProxyStatus.Success:
                            ((UserSetting)Application.Current.Properties["UserSetting"]).CurrentUser.FirstName = logonModel.FirstName;
                            ((UserSetting)Application.Current.Properties["UserSetting"]).CurrentUser.LastName = logonModel.LastName;
                            ((UserSetting)Application.Current.Properties["UserSetting"]).CurrentUser.Title = logonModel.Title;
                            // The theme applied comes from
                            // Application.Current.Properties["Theme"], not from logonModel.Theme,
                            // and "Windows8Touch" is used when that entry is null.
                            ApplyTheme((Application.Current.Properties["Theme"] == null) ? "Windows8Touch" : Application.Current.Properties["Theme"].ToString());
                            // The two reset conditions are checked separately: a ticked reset box
                            // and a password stored from the popup each post one
                            // RESET_PASSWORD_EMAIL request.
                            if (frmMyAccount.chkResetPassword.IsChecked.GetValueOrDefault())
                            {
                                ResetPassword(userId, logonModel.Title, logonModel.LastName, currentUser.Email);
                            }
                            if (!string.IsNullOrEmpty(pPasswordText))
                            {
                                ResetPassword(userId, logonModel.Title, logonModel.LastName, currentUser.Email);
                            }
                            // Returns to the home page: the main view is reloaded, the return
                            // buttons are set, and the main window reloads and shows home.
                            AppHelper.LoadView(new MainViewModel());
                            AppHelper.SetHomePageReturnButton(true);
                            AppHelper.SetContentPageReturnButton(false);
                            View.Display(AppHelper.GetFormData());
                            Main mainPage = (Main)Application.Current.MainWindow;
                            mainPage.PageLoad();
                            mainPage.ShowHomePage();
                            frmMyAccount.btnSave.IsEnabled = true;
                            break;
                    }
                    // Runs after every status, success included, so the cursor is cleared and Save
                    // is re-enabled.
                    CommonResource.RemoveCursor();
                    frmMyAccount.btnSave.IsEnabled = true;
                }
                HideChildFormLoader();

            }, OnError);
        }

        /// <summary>
        /// Maps a display name to a Telerik theme by exact, case-sensitive match; an empty, null or
        /// unmatched name leaves StyleManager.ApplicationTheme unchanged. "Windows 8" and "Windows
        /// 8 Touch" both set Windows8Theme.
        /// </summary>
        private void ApplyTheme(string theme)
        {
            if (!string.IsNullOrEmpty(theme))
            {
                if (theme == "Office Black")
                {
                    StyleManager.ApplicationTheme = new Office_BlackTheme();
                }
                if (theme == "Office Blue")
                {
                    StyleManager.ApplicationTheme = new Office_BlueTheme();
                }
                if (theme == "Office Silver")
                {
                    StyleManager.ApplicationTheme = new Office_SilverTheme();
                }
                if (theme == "Expression Dark")
                {
                    StyleManager.ApplicationTheme = new Expression_DarkTheme();
                }

                if (theme == "Summer")
                {
                    StyleManager.ApplicationTheme = new SummerTheme();
                }
                if (theme == "Vista")
                {
                    StyleManager.ApplicationTheme = new VistaTheme();
                }
                if (theme == "Windows 7")
                {
                    StyleManager.ApplicationTheme = new Windows7Theme();
                }
                if (theme == "Transparent")
                {
                    StyleManager.ApplicationTheme = new TransparentTheme();
                }
                if (theme == "Windows 8")
                {
                    StyleManager.ApplicationTheme = new Windows8Theme();
                }
                if (theme == "Windows 8 Touch")
                {
                    StyleManager.ApplicationTheme = new Windows8Theme();
                }

            }
        }

        /// <summary>
        /// Posts only the trimmed email and the plain-text pPasswordText; the reply is discarded.
        /// </summary>
        private void ResetPassword(Guid userId, string title, string lastname, string emailId)
        {
            LogonProxy proxy = new LogonProxy
            {
                Email = emailId.Trim(),
                PlaneTextPassword = pPasswordText
            };

            APIHelper<string>.PostJsonAsync(ServiceRouteData.App.User.RESET_PASSWORD_EMAIL, proxy, SourceIdenfifier.AnimalDentalChart);
        }

        /// <summary>
        /// Opens the popup with empty boxes and an empty pPasswordText, and disables this form and
        /// the main window until ClosePopup or Cancel re-enables them.
        /// </summary>
        private void OpenPopup()
        {
            var view = View;
            ShowChildFormLoader();
            DoGenericWork(delegate
            {
                //Do Nothing
            }, delegate
            {
                // Offline, the popup stays closed and the form is left as it was.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _MyAcount frmMyAccount = (_MyAcount)view;
                    frmMyAccount.popup.IsOpen = true;
                    frmMyAccount.IsEnabled = false;
                    frmMyAccount.txtNewPassword.Password = string.Empty;
                    frmMyAccount.txtConfirmPassword.Password = string.Empty;
                    pPasswordText = string.Empty;
                    Main mainPage = (Main)Application.Current.MainWindow;
                    mainPage.IsEnabled = false;
                    mainPage.ResizeMode = ResizeMode.CanResize;
                }
                CommonResource.RemoveCursor();
                HideChildFormLoader();

            }, OnError);
        }

        /// <summary>
        /// Closes the popup and re-enables the form and main window but keeps pPasswordText, so the
        /// chosen password waits for Save.
        /// </summary>
        private void ClosePopup()
        {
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
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _MyAcount frmMyAccount = (_MyAcount)view;
                    frmMyAccount.popup.IsOpen = false;
                    frmMyAccount.IsEnabled = true;
                    Main mainPage = (Main)Application.Current.MainWindow;
                    mainPage.IsEnabled = true;
                    mainPage.ResizeMode = ResizeMode.CanResize;
                }
                CommonResource.RemoveCursor();
                HideChildFormLoader();

            }, OnError);
        }

        /// <summary>
        /// validate Password
        /// </summary>
        public bool ValidatePassword(string pPassword)
        {
            // Same letter-and-digit test as on the change-password screen: "Pass99" gives true,
            // "Pass 99" gives false at the space, and an empty string gives true.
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

        /// <summary>
        /// Validates the popup entries and, if they pass, keeps the new password in pPasswordText
        /// and closes the popup; nothing is sent to the server until Save succeeds.
        /// </summary>
        private void ChangePassword()
        {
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
                if (view != null)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _MyAcount frmMyAccount = (_MyAcount)view;
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The new password must be present, then 6 to 20 characters long, then equal
                    // to the confirm box by plain string comparison, and each failure focuses the
                    // box to correct. "abc12" fails at length 5; "abcdef" with confirm "abcdeg"
                    // fails the match and focuses the confirm box.
                    if (string.IsNullOrEmpty(frmMyAccount.txtNewPassword.Password))
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the New Password.", false);
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        frmMyAccount.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }

                    if (frmMyAccount.txtNewPassword.Password.Length < 6)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be less than 6 characters.", false);
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        frmMyAccount.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }

                    if (frmMyAccount.txtNewPassword.Password.Length > 20)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be greater than 20 characters.", false);
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        frmMyAccount.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }
                  
                    if (frmMyAccount.txtNewPassword.Password != frmMyAccount.txtConfirmPassword.Password)
                    {
                        frmAllertConfirmFor_OK alerMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password mismatch. Please try again.", false);
                        alerMessage.ShowDialog();
                        Mouse.OverrideCursor = null;
                        frmMyAccount.txtConfirmPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }
                    // ClosePopup is called from inside this work delegate and runs its own
                    // ShowChildFormLoader and DoGenericWork sequence, including another internet
                    // check.
                    pPasswordText = frmMyAccount.txtNewPassword.Password;
                    ClosePopup();
                }
                HideChildFormLoader();
            }, OnError);
        }

        /// <summary>
        /// Backs out of the popup and clears pPasswordText before closing, so a password chosen
        /// earlier is dropped and Save's pPasswordText branch is skipped.
        /// </summary>
        private void Cancel()
        {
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
                }
                else
                {
                    // Cleared first, so even a popup closed this way leaves no pending password.
                    pPasswordText = string.Empty;
                    Mouse.OverrideCursor = Cursors.Wait;
                    _MyAcount frmMyAccount = (_MyAcount)view;
                    frmMyAccount.popup.IsOpen = false;
                    frmMyAccount.IsEnabled = true;
                    Main mainPage = (Main)Application.Current.MainWindow;
                    mainPage.IsEnabled = true;
                    mainPage.ResizeMode = ResizeMode.CanResize;
                }
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            }, OnError);
        }
    }
}
