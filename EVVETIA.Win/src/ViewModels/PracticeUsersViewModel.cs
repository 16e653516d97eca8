/*
 * Backs a WPF form that creates or edits a practice user and sets that user's password through a
 * popup. The constructor loads the role list from the service, and the IDataErrorInfo members pass
 * FirstName and Email validation through to the wrapped LogonModel while tracking which fields
 * pass. SaveUser reads the fields from the _PracticeUsers view, builds a new LogonModel and posts
 * it. On success it may email the credentials on a background thread and then return to the user
 * list. The popup flow (OpenPopup, ChangePassword, then ClosePopup or Cancel) either changes an
 * existing user's password on the service at once or keeps the typed password in pPasswordText for
 * the next SaveUser. Each action except ViewLoaded runs inside DoGenericWork between
 * ShowChildFormLoader and HideChildFormLoader, and first checks for an internet connection.
 */
#region Using Directives

using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Dynamic;
using EVVETIA.Objects.Helpers;
using System.Threading;
using System.Text.RegularExpressions;

#endregion Using Directives

namespace EVVETIA.Win.ViewModels
{
    public class PracticeUsersViewModel : GenericFormViewModel, IDataErrorInfo
    {
        public ListCommonModel Hospitallist { get; private set; }

        public ListUserModel Rolelist { get; private set; }

        /// <summary>
        /// The model being validated: FirstName and Email read and write through to it, and both
        /// IDataErrorInfo members delegate to it. SaveUser builds a separate LogonModel from the
        /// view's controls instead of saving this one.
        /// </summary>
        private readonly LogonModel currentLogonModel;

        /// <summary>
        /// Pass or fail for each property name, seeded in the constructor and updated by the
        /// indexer; AllPropertiesValid is true only when every entry is true.
        /// </summary>
        private Dictionary<string, bool> _validProperties;
        private bool allPropertiesValid;
        /// <summary>
        /// Stays false until IsChecked runs. While it is false, the indexer records errors but
        /// returns an empty string, so the form shows none; nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool isChecking;

        private DelegateCommand _saveUserCommand;

        private DelegateCommand _loadedCommand;

        private DelegateCommand _CancelCommand;

        private DelegateCommand _OpenPopupCommand;

        private DelegateCommand _ClosePopupCommand;

        private DelegateCommand _ChangePasswordCommand;

        /// <summary>
        /// Plain-text password typed in the popup for a user not yet saved. SaveUser hashes it in
        /// place of a random password and emails it. OpenPopup, Cancel, a successful password
        /// change and a save that sends mail clear it.
        /// </summary>
        private string pPasswordText = string.Empty;

        /// <summary>
        /// Read once when the view model is created. SaveUser uses its user ID for CreatedBy and
        /// ModifiedBy, and its DefaultVetId to decide whether to offer the default-veterinarian
        /// prompt.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public PracticeUsersViewModel(LogonModel newLogonModel)
        {
            currentLogonModel = newLogonModel;
            // Seeding both names with false keeps AllPropertiesValid false until the indexer has
            // been queried for each and reported no error.
            _validProperties = new Dictionary<string, bool>();

            _validProperties.Add("FirstName", false);
            _validProperties.Add("Email", false);

            // The role request is sent during construction, so building this view model calls the
            // service.
            Rolelist = BindRoles();
        }

        #region IDataErrorInfo Members

        public string Error
        {
            // Unlike the indexer, this casts without an is-check, so reading Error needs
            // currentLogonModel to implement IDataErrorInfo.
            get { return ((IDataErrorInfo)currentLogonModel).Error; }
        }

        public string this[string propertyName]
        {
            get
            {
                // A model that does not implement IDataErrorInfo yields an empty string, which
                // counts as valid.
                var result = currentLogonModel is IDataErrorInfo
                             ? ((IDataErrorInfo)currentLogonModel)[propertyName]
                             : string.Empty;

                // The dictionary indexer adds a missing key. Any property name the view asks about
                // therefore joins the AllPropertiesValid check, not just the two seeded names.
                _validProperties[propertyName] = string.IsNullOrEmpty(result);
                ValidateProperties();
                // Asks WPF to re-run CanExecute on commands, since AllPropertiesValid may just
                // have changed.
                CommandManager.InvalidateRequerySuggested();

                // Errors are hidden until IsChecked switches display on; validity is tracked
                // either way.
                if (isChecking)
                    return result;
                return string.Empty;
            }
        }

        #endregion IDataErrorInfo Members

        #region ViewModel Properties

        /// <summary>
        /// Switches error display on and raises change notifications for both seeded properties.
        /// Bindings that validate through the indexer then read it again, which also refreshes
        /// AllPropertiesValid. Always returns true.
        /// </summary>
        public bool IsChecked()
        {
            isChecking = true;
            OnPropertyChanged("FirstName");
            OnPropertyChanged("Email");
            return true;
        }

        /// <summary>
        /// The setter writes through to the model and notifies only on a real change; a validating
        /// binding then re-queries the indexer for FirstName.
        /// </summary>
        public string FirstName
        {
            get { return currentLogonModel.FirstName; }
            set
            {
                if (currentLogonModel.FirstName != value)
                {
                    currentLogonModel.FirstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        public string Email
        {
            get { return currentLogonModel.Email; }
            set
            {
                if (currentLogonModel.Email != value)
                {
                    currentLogonModel.Email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Derived state written only by ValidateProperties; the setter raises a notification only
        /// when the value actually changes.
        /// </summary>
        public bool AllPropertiesValid
        {
            get { return allPropertiesValid; }
            set
            {
                if (allPropertiesValid != value)
                {
                    allPropertiesValid = value;
                    OnPropertyChanged("AllPropertiesValid");
                }
            }
        }

        /// <summary>
        /// Stops at the first false entry. Example: FirstName true and Email false gives false;
        /// both true gives true. An empty dictionary would give true, but the constructor always
        /// seeds two entries.
        /// </summary>
        private void ValidateProperties()
        {
            foreach (var pair in _validProperties)
            {
                if (!pair.Value)
                {
                    AllPropertiesValid = false;
                    return;
                }
            }
            AllPropertiesValid = true;
        }

        #endregion ViewModel Properties

        #region Load Operation

        /// <summary>
        /// Created on first access and cached, so bindings get the same instance each time; the
        /// other command properties follow the same pattern.
        /// </summary>
        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }

        #endregion Load Operation

        #region Save
        /// <summary>
        /// Save method command
        /// </summary>
        public ICommand SaveUserCommand
        {
            get
            {
                if (_saveUserCommand == null)
                {
                    _saveUserCommand = new DelegateCommand(SaveUser);
                }
                return _saveUserCommand;
            }
        }

        #endregion Save

        #region Cancel

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelUsers)); }
        }

        #endregion Cancel

        public DelegateCommand OpenPopupCommand
        {
            get { return _OpenPopupCommand ?? (_OpenPopupCommand = new DelegateCommand(OpenPopup)); }
        }

        public DelegateCommand ClosePopupCommand
        {
            // ClosePopupCommand runs Cancel, not ClosePopup, so closing from the view also
            // discards pPasswordText. ClosePopup itself is called only after a successful
            // ChangePassword.
            get { return _ClosePopupCommand ?? (_ClosePopupCommand = new DelegateCommand(Cancel)); }
        }

        public DelegateCommand ChangePasswordCommand
        {
            get { return _ChangePasswordCommand ?? (_ChangePasswordCommand = new DelegateCommand(ChangePassword)); }
        }

        #region Private Methods

        /// <summary>
        /// Requests the roles with roleBitValue 0 in the payload and wraps each returned
        /// CommonIdModel in a LogonModel holding the name, ID and bit value. Each item is cast to
        /// CommonIdModel, so the result must contain only such instances. The bit value comes from
        /// Text via Convert.ToInt32: a null Text gives 0, and non-numeric text throws
        /// FormatException.
        /// </summary>
        private ListUserModel BindRoles()
        {
            var roles = new ListUserModel();
            // An ExpandoObject lets the request parameters be built as an ad-hoc object carrying a
            // roleBitValue member.
            dynamic model = new ExpandoObject();
            model.roleBitValue = 0;
            var returnData = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_ROLES_FOR_PRACTICEUSERS,
                                                                                      SourceIdenfifier.Native,
                                                                                      model);
            foreach (var val in returnData)
            {
                var user = (CommonIdModel)val;
                roles.Add(new LogonModel
                {
                    RoleName = user.Name,
                    RoleID = user.ID,
                    RoleBitValue = Convert.ToInt32(user.Text)
                });
            }
            return roles;
        }

        private void ViewLoaded()
        {
            // Form data is passed on only once a view is attached.
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }

        /// <summary>
        /// Returns to the user list without saving. When offline it stays on this form and shows
        /// the no-connection notice.
        /// </summary>
        private void CancelUsers()
        {
            ShowChildFormLoader();
            // The first delegate is empty, so the work happens in the second; the third delegate
            // calls OnError.
            DoGenericWork(() =>
            {
            },
            () =>
            {
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }

                // A wait cursor is shown while the list view loads and removed afterwards.
                Mouse.OverrideCursor = Cursors.Wait;
                AppHelper.LoadView(new ListUsersViewModel());
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }

        /// <summary>
        /// Validates the form, builds a new LogonModel from the view's controls, posts it to
        /// SAVE_USER and reacts to the returned status. Each failed check shows a notice, focuses
        /// the field, re-enables btnSave and hides the loader before returning, so the user can
        /// correct the entry and save again. An empty txtPracticeID means a new user; non-empty
        /// text there holds the Guid of the user being edited.
        /// </summary>
        private void SaveUser()
        {
            // A direct cast: a View of another type throws InvalidCastException here, before the
            // loader is shown.
            _PracticeUsers _view = (_PracticeUsers)View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                () =>
                {
                    if (AppNetworkListUser.IsInternetAvailable() == false)
                    {
                        HideChildFormLoader();
                        CommonResource.NoInternetConnection();
                        return;
                    }

                    // Generated on every attempt. It is used when creating a user without a popup
                    // password, or when a reset is requested on edit, and SendEmail sends it in
                    // plain text.
                    string password = AppHelper.GenterateRandomPassword();

                    // Switches error display on and re-queries validation, so AllPropertiesValid
                    // below reflects the current field values. If it is false, nothing happens
                    // here except hiding the loader; the binding errors show the problem.
                    IsChecked();

                    if (AllPropertiesValid)
                    {
                        if (_view == null)
                            return;

                        if (_view != null)
                        {
                            // Disabled for the length of the save so it cannot be clicked twice;
                            // each validation failure below turns it back on.
                            _view.btnSave.IsEnabled = false;
                            Mouse.OverrideCursor = Cursors.Wait;
                            // These checks read the view's controls directly rather than the bound
                            // properties.
                            if (string.IsNullOrEmpty(_view.txtFirstName.Text))
                            {
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter First Name.", false);
                                confirmation.ShowDialog();
                                _view.txtFirstName.Focus();
                                CommonResource.RemoveCursor();
                                _view.btnSave.IsEnabled = true;
                                HideChildFormLoader();
                                return;
                            }
                            if (string.IsNullOrEmpty(_view.txtLastName.Text))
                            {
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter Last Name.", false);
                                confirmation.ShowDialog();
                                _view.txtLastName.Focus();
                                CommonResource.RemoveCursor();
                                _view.btnSave.IsEnabled = true;
                                HideChildFormLoader();
                                return;
                            }

                            if (!string.IsNullOrEmpty(_view.txtEmail.Text))
                            {
                                if (!Regex.IsMatch(_view.txtEmail.Text, @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$"))
                                {
                                    var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                                    confirmation.ShowDialog();
                                    _view.txtEmail.Focus();
                                    CommonResource.RemoveCursor();
                                    _view.btnSave.IsEnabled = true;
                                    HideChildFormLoader();
                                    return;
                                }
                            }
                            else
                            {
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                                confirmation.ShowDialog();
                                _view.txtEmail.Focus();
                                CommonResource.RemoveCursor();
                                _view.btnSave.IsEnabled = true;
                                HideChildFormLoader();
                                return;
                            }
                            // A typed title is required only when Other is the selected title
                            // button and its text box is visible.
                            if (_view.btnOther.IsDefault && _view.txtOtherTitle.Visibility == Visibility.Visible && string.IsNullOrEmpty(_view.txtOtherTitle.Text))
                            {
                                CommonResource.RemoveCursor();
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter Title.", false);
                                confirmation.ShowDialog();
                                _view.txtOtherTitle.Focus();
                                _view.btnSave.IsEnabled = true;
                                HideChildFormLoader();
                                return;
                            }

                            LogonModel newUser = new LogonModel();

                            string practiceID = _view.txtPracticeID.Text;

                            newUser.FirstName = _view.txtFirstName.Text.Trim();
                            newUser.LastName = _view.txtLastName.Text.Trim();
                            // SendMail.IsChecked is a nullable bool, and Convert.ToBoolean turns
                            // an unset state into false.
                            newUser.IsChecked = Convert.ToBoolean(_view.SendMail.IsChecked);

                            // Application.Current.Properties must hold a PracticeID whose text is
                            // a Guid: a missing entry throws NullReferenceException, and malformed
                            // text throws FormatException.
                            newUser.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());

                            // The title buttons act as a choice group through IsDefault. The first
                            // one set wins, and when none is set, Title is left unassigned.
                            if (_view.btnMr.IsDefault)
                            {
                                newUser.Title = "Mr.";
                            }
                            else if (_view.btnMrs.IsDefault)
                            {
                                newUser.Title = "Mrs.";
                            }
                            else if (_view.btnMs.IsDefault)
                            {
                                newUser.Title = "Ms.";
                            }
                            else if (_view.btnDr.IsDefault)
                            {
                                newUser.Title = "Dr.";
                            }
                            else if (_view.btnMiss.IsDefault)
                            {
                                newUser.Title = "Miss";
                            }
                            else if (_view.btnOther.IsDefault)
                            {
                                newUser.Title = _view.txtOtherTitle.Text;
                            }
                            newUser.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());

                            // Non-empty txtPracticeID marks an edit: its text becomes the user ID,
                            // and the password is replaced only when the reset box is checked.
                            if (practiceID != "")
                            {
                                newUser.ID = new Guid(_view.txtPracticeID.Text);

                                //Reset password if checkbox is checked
                                if (_view.chkResetPassword.IsChecked == true)
                                {
                                    newUser.Password = AppHelper.GetMD5HashData(password);
                                }
                            }
                            else
                            {
                                // For a new user, a password typed in the popup takes precedence
                                // over the random one; either is stored as the hash from
                                // AppHelper.GetMD5HashData.
                                if (string.IsNullOrEmpty(pPasswordText))
                                {
                                    newUser.Password = AppHelper.GetMD5HashData(password);
                                }
                                else
                                {
                                    newUser.Password = AppHelper.GetMD5HashData(pPasswordText);
                                }
                            }

                            // CreatedBy and ModifiedBy both take the current user's ID, for new
                            // and edited users alike.
                            newUser.CreatedBy = currentUser.CurrentUser.ID;
                            newUser.ModifiedBy = currentUser.CurrentUser.ID;
                            newUser.Email = _view.txtEmail.Text;
                            newUser.IsActive = true;

                            // The role bit values of the selected items are summed into one value.
                            // The items are read through dynamic, so each must expose a
                            // RoleBitValue member at run time. Example: roles with values 2 and 8
                            // give 10. An empty selection gives 0, which is refused with the
                            // select-a-role notice.
                            System.Collections.IEnumerable roles = _view.icSelectedItems.ItemsSource;
                            int bitTotalValue = 0;
                            foreach (dynamic role in roles)
                            {
                                bitTotalValue += role.RoleBitValue;
                            }

                            newUser.RoleBitValue = bitTotalValue;

                            if (bitTotalValue > 0)
                            {
                                ResponseProxy createResponse;

                                // The default-veterinarian prompt appears only when the total is
                                // exactly 4 and the practice has no DefaultVetId yet; every other
                                // case saves with IsDefaultPracticeVet false. Example: values 4
                                // and 1 total 5, so no prompt.
                                if (newUser.RoleBitValue == 4)
                                {
                                    if (currentUser.DefaultVetId == Guid.Empty)
                                    {
                                        var vetMessage = "A default veterinarian for the practice has not yet been set.\n Set this user as the default veterinarian for the Practice?";
                                        if (AlertConfirm(vetMessage, string.Empty, true))
                                        {
                                            newUser.IsDefaultPracticeVet = true;
                                        }
                                        else
                                        {
                                            newUser.IsDefaultPracticeVet = false;
                                        }
                                    }
                                    else
                                    {
                                        newUser.IsDefaultPracticeVet = false;
                                    }
                                }
                                else
                                {
                                    newUser.IsDefaultPracticeVet = false;
                                }

                                // The reply's Message text is parsed into ResponseProxyStatus to
                                // pick the outcome.
                                createResponse = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.SAVE_USER,
                                                                                     newUser,
                                                                                     SourceIdenfifier.Native,
                                                                                     null, SourceIdenfifier.Landing,
                                                                                     null);

                                ResponseProxyStatus status;
                                // The TryParse result is ignored. Text that does not parse leaves
                                // status at the enum's default value, and a status with no case
                                // below falls through without a message.
                                Enum.TryParse(createResponse.Message, out status);
                                switch (status)
                                {
                                    // The three failure statuses share one notice and re-enable
                                    // btnSave so the user can retry.
                                    case ResponseProxyStatus.SaveNotDone:
                                    case ResponseProxyStatus.Error:
                                    case ResponseProxyStatus.Fail:
                                        AlertConfirm("Save failed.", string.Empty, false);
                                        _view.btnSave.IsEnabled = true;
                                        break;
                                    case ResponseProxyStatus.EmailAlreadyExist:
                                        AlertConfirm("This e-mail address is in use.\n Please enter another address.", "", false);
                                        _view.btnSave.IsEnabled = true;
                                        break;
                                    case ResponseProxyStatus.SaveDone:
                                        if (newUser.IsDefaultPracticeVet)
                                        {
                                            // Data is parsed as a Guid and stored as DefaultVetId,
                                            // or Guid.Empty when Data is null. The UserSetting
                                            // entry is removed before Add, because Add on an
                                            // existing key throws ArgumentException.
                                            currentUser.DefaultVetId = createResponse.Data != null ? Guid.Parse(createResponse.Data.ToString()) : Guid.Empty;
                                            Application.Current.Properties.Remove("UserSetting");
                                            Application.Current.Properties.Add("UserSetting", currentUser);
                                        }
                                        // Emails the popup password if one was set, otherwise the
                                        // random one, then clears pPasswordText so it is not
                                        // reused.
                                        if (newUser.IsChecked == true)
                                        {
                                            if (string.IsNullOrEmpty(pPasswordText))
                                            {
                                                SendEmail(newUser, password);
                                            }
                                            else
                                            {
                                                SendEmail(newUser, pPasswordText);
                                            }
                                            pPasswordText = string.Empty;
                                        }

                                        // SaveDone is the only case that leaves the form, by
                                        // loading the user list.
                                        AppHelper.LoadView(new ListUsersViewModel());
                                        break;
                                }
                                CommonResource.RemoveCursor();
                            }
                            else
                            {
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select a Role.", false);
                                confirmation.ShowDialog();
                                CommonResource.RemoveCursor();
                                _view.btnSave.IsEnabled = true;
                            }
                        }
                    }
                    // Reached by every path that did not return early, including an invalid form.
                    HideChildFormLoader();
                },
                () =>
                {
                    OnError();
                });
        }

        private void ValidateEmail()
        {
            _PracticeUsers _view = (_PracticeUsers)View;
            if (!string.IsNullOrEmpty(_view.txtEmail.Text))
            {
                if (!Regex.IsMatch(_view.txtEmail.Text, @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$"))
                {
                    var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                    confirmation.ShowDialog();
                    return;
                }
            }
            else
            {
                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                confirmation.ShowDialog();
                return;
            }
        }

        /// <summary>
        /// Copies Email into Contact.Email when the contact has none, then posts the email request
        /// on a background thread. That thread sets the model's Password to the plain text it was
        /// given. It sends PracticeUserCreation, with the practice name as a placeholder, when ID
        /// is Guid.Empty, and PracticeUserEdit otherwise; SaveUser sets ID only for edits.
        /// Exceptions are written to the console and not rethrown, and the responses are not read.
        /// </summary>
        private void SendEmail(LogonModel _user, string password)
        {
            #region Send a email for Practice User
            if (!string.IsNullOrEmpty(_user.Email))
            {
                // Contact is created on demand so that Contact.Email can be filled.
                if (_user.Contact == null)
                    _user.Contact = new ContactModel();
                if (string.IsNullOrEmpty(_user.Contact.Email))
                    _user.Contact.Email = _user.Email;
            }
            Thread thread1 = new Thread(() =>
            {
                try
                {
                    // Reads the practice name from the UserSetting entry that SaveUser may just
                    // have replaced; a missing entry throws inside the try and is only logged.
                    string tempPracticeName = (Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser.PracticeName;

                    _user.Password = password;

                    if (_user.ID == Guid.Empty)
                    {
                        List<string> toList = new List<string>();
                        toList.Add(_user.Email);
                        Dictionary<ExplicitPlaceHolder, string> config = new Dictionary<ExplicitPlaceHolder, string>
                        {
                            { ExplicitPlaceHolder.PracticeName, tempPracticeName }
                        };
                        EmailerProxy EmailerProxy = new EmailerProxy(EmailType.PracticeUserCreation, _user)
                        {
                            To = toList,
                            ExplicitPlaceHolders = config,
                        };
                        var returnEmailData = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.SEND_EMAILER,
                                                                                          EmailerProxy,
                                                                                          SourceIdenfifier.Native,
                                                                                          null, SourceIdenfifier.Landing,
                                                                                          null);
                    }
                    else /* For Editing user */
                    {
                        List<string> toEmails = new List<string>();
                        toEmails.Add(_user.Email);
                        EmailerProxy EmailerProxy = new EmailerProxy(EmailType.PracticeUserEdit, _user)
                        {
                            To = toEmails
                        };
                        var returnEmailData = APIHelper<string>.PostJsonAsync(ServiceRouteData.App.Common.SEND_EMAILER,
                                                                                          EmailerProxy,
                                                                                          SourceIdenfifier.Native,
                                                                                          null, SourceIdenfifier.Landing,
                                                                                          null);
                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    Console.WriteLine("Exception caught in Send Mail(): {0}",
                                ex.ToString());
                }
                #endregion

            });
            // A background thread does not keep the process alive, so an email still in flight can
            // be cut off when the application exits.
            thread1.IsBackground = true;
            thread1.Start();
            #endregion
        }

        /// <summary>
        /// Opens the password popup. It clears both password boxes and any password kept from an
        /// earlier popup, and disables the form and the main window so only the popup takes input.
        /// When offline, it shows the notice and opens nothing.
        /// </summary>
        private void OpenPopup()
        {
            _PracticeUsers pPopupView = (_PracticeUsers)this.View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
            () =>
            {
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    pPopupView.popup.IsOpen = true;
                    pPopupView.IsEnabled = false;

                    pPopupView.txtNewPassword.Password = String.Empty;
                    pPopupView.txtConfirmPassword.Password = String.Empty;

                    pPasswordText = String.Empty;
                    // Needs the main window to be a Main: for any other type the as-cast yields
                    // null, and the next line throws.
                    var View = (Application.Current.MainWindow as Main);
                    View.IsEnabled = false;
                    View.ResizeMode = ResizeMode.CanResize;
                }

                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }

        /// <summary>
        /// Closes the popup and re-enables the form and the main window but keeps pPasswordText,
        /// which ChangePassword relies on after storing a password for a new user.
        /// </summary>
        private void ClosePopup()
        {
            _PracticeUsers pPopupView = (_PracticeUsers)this.View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
            () =>
            {
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    pPopupView.popup.IsOpen = false;
                    pPopupView.IsEnabled = true;
                    var View = (Application.Current.MainWindow as Main);
                    View.IsEnabled = true;
                    View.ResizeMode = ResizeMode.CanResize;
                }

                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }

        /// <summary>
        /// Returns true only if every character is an ASCII letter or digit. Example: abc123
        /// passes, and abc-1 fails at the hyphen. An empty string passes because there is nothing
        /// to reject; null throws at ToCharArray.
        /// </summary>
        public bool ValidatePassword(string pPassword)
        {
            Boolean success = true;
            char[] ch = pPassword.ToCharArray();
            String allowedCharacters = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            foreach (char c in ch)
            {
                if (allowedCharacters.IndexOf(c) == -1)
                {
                    success = false;
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// Checks that the new password has 6 to 20 characters and matches the confirmation. For an
        /// existing user, identified by non-empty txtPracticeID, it posts the new password to
        /// CHANGE_PASSWORD at once. For a user not yet saved, it keeps the plain text in
        /// pPasswordText for SaveUser and closes the popup.
        /// </summary>
        private void ChangePassword()
        {
            IGenericView view = this.View;
            var _view = (_PracticeUsers)this.View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
            () =>
            {
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }

                if (view != null)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The checks run in order, and the first failure shows its notice, clears the
                    // cursor, refocuses the box and hides the loader. Example: a 5-character
                    // password fails the length check before the confirmation is compared.
                    if (string.IsNullOrEmpty(_view.txtNewPassword.Password))
                    {
                        frmAllertConfirmFor_OK confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the New Password.", false);
                        confirmation.ShowDialog();
                        Mouse.OverrideCursor = null;
                        _view.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }
                    else if (_view.txtNewPassword.Password.Length < 6)
                    {
                        frmAllertConfirmFor_OK confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be less than 6 characters.", false);
                        confirmation.ShowDialog();
                        Mouse.OverrideCursor = null;
                        _view.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }
                    else if (_view.txtNewPassword.Password.Length > 20)
                    {
                        frmAllertConfirmFor_OK confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password should not be greater than 20 characters.", false);
                        confirmation.ShowDialog();
                        Mouse.OverrideCursor = null;
                        _view.txtNewPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }
                    else if (EVVETIAHelper.GetMD5HashData(_view.txtNewPassword.Password) != EVVETIAHelper.GetMD5HashData(_view.txtConfirmPassword.Password))
                    {
                        frmAllertConfirmFor_OK confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Password mismatch. Please try again.", false);
                        confirmation.ShowDialog();
                        Mouse.OverrideCursor = null;
                        _view.txtConfirmPassword.Focus();
                        HideChildFormLoader();
                        return;
                    }

                    // The email is checked with the same pattern as in SaveUser because it is sent
                    // along with the change.
                    if (!string.IsNullOrEmpty(_view.txtPracticeID.Text))
                    {
                        if (!string.IsNullOrEmpty(_view.txtEmail.Text))
                        {
                            if (!Regex.IsMatch(_view.txtEmail.Text, @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$"))
                            {
                                var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                                confirmation.ShowDialog();
                                CommonResource.RemoveCursor();
                                HideChildFormLoader();
                                return;
                            }
                        }
                        else
                        {
                            var confirmation = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter an e-mail address.", false);
                            confirmation.ShowDialog();
                            CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }


                        LogonProxy model = new LogonProxy();

                        model.UserID = new Guid(_view.txtPracticeID.Text);
                        model.Email = _view.txtEmail.Text;
                        // Both the MD5 hash and the plain text of the new password go into the
                        // payload.
                        model.Password = EVVETIAHelper.GetMD5HashData(_view.txtNewPassword.Password);
                        model.PlaneTextPassword = _view.txtNewPassword.Password;
                        var returnData = APIHelper<string>.PostJsonAsync(ServiceRouteData.App.User.CHANGE_PASSWORD,
                                                                              model,
                                                                              SourceIdenfifier.Native,
                                                                              null, SourceIdenfifier.Landing,
                                                                              null);
                        // The reply goes through Convert.ToBoolean, which accepts True or False in
                        // any letter case and throws FormatException for other text. An empty
                        // reply or False shows the error notice and leaves the popup open.
                        if (!string.IsNullOrEmpty(returnData))
                        {
                            bool userSaveResult = Convert.ToBoolean(returnData);
                            if (userSaveResult == true)
                            {
                                // ClosePopup starts its own DoGenericWork and loader.
                                // pPasswordText is cleared because this password is already stored
                                // on the service.
                                ClosePopup();
                                pPasswordText = string.Empty;
                            }
                            else
                            {
                                AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                CommonResource.RemoveCursor();
                                HideChildFormLoader();
                                return;
                            }
                            CommonResource.RemoveCursor();
                        }
                        else
                        {
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }
                    }
                    else
                    {
                        // Kept in plain text until SaveUser creates the user; ClosePopup, unlike
                        // Cancel, leaves it in place.
                        pPasswordText = _view.txtNewPassword.Password;
                        this.ClosePopup();
                    }
                }

                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }


        /// <summary>
        /// Bound to ClosePopupCommand. It does the same as ClosePopup but also discards any
        /// password kept for a new user.
        /// </summary>
        private void Cancel()
        {
            _PracticeUsers pPopupView = (_PracticeUsers)this.View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
            () =>
            {
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    pPasswordText = string.Empty;
                    Mouse.OverrideCursor = Cursors.Wait;
                    pPopupView.popup.IsOpen = false;
                    pPopupView.IsEnabled = true;
                    var View = (Application.Current.MainWindow as Main);
                    View.IsEnabled = true;
                    View.ResizeMode = ResizeMode.CanResize;
                }

                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }

        #endregion Private Methods
    }
}
