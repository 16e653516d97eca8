/*
 * Drives the system-settings form. TrialDuration, AnnualSubscriptionPrice and SMTPPort write
 * through to the SystemSettings passed to the constructor. Validation is forwarded to that
 * object's IDataErrorInfo: each indexer call records whether the property is error-free and
 * recomputes AllPropertiesValid, but error text is returned only after IsChecked sets isChecking.
 * Loading fetches the settings from the server, stores them as form data and displays them. Saving
 * runs IsChecked and, only when all tracked properties are valid, copies the AddSystemSettings
 * controls into a SystemSettingModel, posts it and returns to the home page; cancelling returns
 * there without posting.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using ResponseProxy = EVVETIA.Objects.Proxies.ResponseProxy;

namespace EVVETIA.Win.ViewModels
{
    public partial class AddSystemSettingViewModel : GenericFormViewModel, IGenericView, IDataErrorInfo
    {
        private DelegateCommand _CancelCommand;
        private DelegateCommand _loadedCommand;
        private DelegateCommand _saveCommand;
        private bool allPropertiesValid;
        private bool isChecking;
        /// <summary>
        /// The bound properties and both validation members dereference this object, so the
        /// constructor argument must not be null.
        /// </summary>
        private readonly SystemSettings currentSystemSettings;
        /// <summary>
        /// Maps a property name to whether its last validation had no error. AllPropertiesValid is
        /// true only when every entry is true.
        /// </summary>
        private Dictionary<string, bool> _validProperties;
        /// <summary>
        /// Read once at construction and later passed to UserSetting after a valid save.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public AddSystemSettingViewModel(SystemSettings newcurrentSystemSettings)
        {
            currentSystemSettings = newcurrentSystemSettings;

            // All three keys start false, so AllPropertiesValid stays false until the indexer has
            // reported each of them error-free at least once.
            _validProperties = new Dictionary<string, bool>();
            _validProperties.Add("AnnualSubscriptionPrice", false);
            _validProperties.Add("TrialDuration", false);
            _validProperties.Add("SMTPPort", false);
            // CurrencyList holds the currencies the server lists (master type Currency).
            CurrencyList = BindCurrency();
        }

        /// <summary>
        /// IGenericView members with empty bodies; calling them has no effect here.
        /// </summary>
        public void Display(object context)
        {
        }

        public void ShowMessage(string message)
        {
        }

        public ListCommonIdModel CurrencyList { get; private set; }
        public string TrialDuration
        {
            get { return currentSystemSettings.TrialDuration; }

            set
            {
                // Strings are compared by value and PropertyChanged is raised only on a real
                // change. AnnualSubscriptionPrice and SMTPPort follow the same pattern.
                if (currentSystemSettings.TrialDuration != value)
                {
                    currentSystemSettings.TrialDuration = value;
                    OnPropertyChanged("TrialDuration");
                }
            }
        }
        public string AnnualSubscriptionPrice
        {
            get { return currentSystemSettings.AnnualSubscriptionPrice; }

            set
            {
                if (currentSystemSettings.AnnualSubscriptionPrice != value)
                {
                    currentSystemSettings.AnnualSubscriptionPrice = value;
                    OnPropertyChanged("AnnualSubscriptionPrice");
                }
            }
        }
        public string SMTPPort
        {
            get { return currentSystemSettings.SMTPPort; }

            set
            {
                if (currentSystemSettings.SMTPPort != value)
                {
                    currentSystemSettings.SMTPPort = value;
                    OnPropertyChanged("SMTPPort");
                }
            }
        }

        private void ValidateProperties()
        {
            // Stops at the first false entry. An empty dictionary would leave AllPropertiesValid
            // true.
            foreach (bool value in _validProperties.Values)
            {
                if (!value)
                {
                    AllPropertiesValid = false;
                    return;
                }
            }

            AllPropertiesValid = true;
        }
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

        #region IDataErrorInfo Members

        public string Error
        {
            // The settings object must implement IDataErrorInfo, or this cast throws
            // InvalidCastException. The indexer below relies on the same cast.
            get { return ((IDataErrorInfo)currentSystemSettings).Error; }
        }

        public string this[string propertyName]
        {
            get
            {
                string result = ((IDataErrorInfo)currentSystemSettings)[propertyName];

                // Setting through the dictionary indexer adds the key if it is missing, so a
                // property name outside the three preset ones also counts toward
                // AllPropertiesValid. Example: the indexer is asked for SMTPPort and the model
                // returns an error. The entry becomes false, and ValidateProperties sets
                // AllPropertiesValid to false.
                _validProperties[propertyName] = string.IsNullOrEmpty(result) ? true : false;

                ValidateProperties();

                // Tells WPF's CommandManager to raise RequerySuggested, so command states are
                // re-evaluated after the validity change.
                CommandManager.InvalidateRequerySuggested();

                //only return error message if the IsChecked method has been called
                // else return string empty
                if (isChecking)
                {
                    return result;
                }
                else
                    return string.Empty;
            }
        }

        public bool IsChecked()
        {
            // Once set, the indexer returns the model's error text instead of an empty string.
            isChecking = true;

            // what ever is created here will cause all of the bidings on the formto be checked
            OnPropertyChanged("AnnualSubscriptionPrice");
            OnPropertyChanged("TrialDuration");
            OnPropertyChanged("SMTPPort");

            // Always returns true; callers read AllPropertiesValid for the outcome.
            return true;
        }


        #endregion

        #region Methods

        private void ViewLoaded()
        {
            // Without an attached view nothing is fetched or displayed.
            if (View != null)
            {
                // The form shows the system settings the server keeps.
                AppHelper.SetFormData(APIHelper<SystemSettings>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_SYSTEM_SETTINGS, SourceIdenfifier.WINFORM) ?? new SystemSettings());
                // Shows the form data just stored: the fetched settings, or a new SystemSettings
                // if the call returned null.
                View.Display(AppHelper.GetFormData());
            }
        }
        #endregion

        #region Commands

        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }

        private ListCommonIdModel BindCurrency()
        {
            ListCommonIdModel _Currency;
            _Currency = new ListCommonIdModel();
            // Returns whatever BindDropdown returns for the Currency master type; the fresh list
            // is passed by reference.
            return CommonResource.BindDropdown(MasterType.Currency, ref _Currency);
        }

        private ListCommonIdModel BindCountry()
        {
            ListCommonIdModel _Currency;
            _Currency = new ListCommonIdModel();
            // Returns a new, empty list without loading any entries.
            return _Currency;
        }
    #endregion

        #region SaveCommand
        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(SaveSystemSettingData);
                }
                return _saveCommand;
            }
        }

        private void SaveSystemSettingData()
        {
            var view = View;
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                          () =>
                          {
                              IsChecked();
                              // IsChecked runs first to raise change notifications for the three
                              // tracked properties. When AllPropertiesValid is false, nothing is
                              // built or posted and only the loader is hidden.
                              if (AllPropertiesValid)
                              {
                                  _ = FormData;
                                  SystemSettingModel _SystemSettings = new SystemSettingModel();
                                  // Empty ID text gives Guid.Empty; other text must parse as a
                                  // GUID or new Guid throws FormatException.
                                  _SystemSettings.ID = string.IsNullOrEmpty(((AddSystemSettings)view).txtID.Text) ? Guid.Empty : new Guid(((AddSystemSettings)view).txtID.Text);

                                  // The date format depends on which button has IsDefault set,
                                  // checked in order. btnFormat1 gives MMM/dd/yyyy; otherwise
                                  // btnFormat2 gives MM/dd/yyyy; with neither set the format is
                                  // yyyy/MM/dd. If both are set, btnFormat1 wins.
                                  if (((AddSystemSettings)view).btnFormat1.IsDefault)
                                  {
                                      _SystemSettings.DefaultDateFormat = "MMM/dd/yyyy";
                                  }
                                  else if (((AddSystemSettings)view).btnFormat2.IsDefault)
                                  {
                                      _SystemSettings.DefaultDateFormat = "MM/dd/yyyy";
                                  }
                                  else
                                  {
                                      _SystemSettings.DefaultDateFormat = "yyyy/MM/dd";
                                  }
                                  

                                  _SystemSettings.ContactUsLink = ((AddSystemSettings)view).txtContactUsLink.Text;
                                  _SystemSettings.SubscriptionLink = ((AddSystemSettings)view).txtWebsiteSubscriptionLink.Text;
                                  _SystemSettings.AboutLink = ((AddSystemSettings)view).txtAboutWebsiteLink.Text;
                                  _SystemSettings.AboutLink = ((AddSystemSettings)view).txtAboutWebsiteLink.Text;
                                  _SystemSettings.SystemDBConnString = ((AddSystemSettings)view).txtSDcString.Text;
                                  // An empty trial-period box saves 0. Any other text must be an
                                  // integer: "30" saves 30, while "30 days" throws
                                  // FormatException.
                                  if (((AddSystemSettings)view).txtTrialPeriodDuration.Text != String.Empty)
                                  {
                                      _SystemSettings.TrialDuration = Convert.ToInt32(((AddSystemSettings)view).txtTrialPeriodDuration.Text);
                                  }
                                  else
                                  {
                                      _SystemSettings.TrialDuration = 0;
                                  }
                                  // Unlike TrialDuration, an empty price box leaves
                                  // AnnualSubscriptionPrice unassigned. Non-empty text is parsed
                                  // by Convert.ToDecimal with the current culture.
                                  if (((AddSystemSettings)view).txtPrice.Text != String.Empty)
                                  {
                                      _SystemSettings.AnnualSubscriptionPrice = Convert.ToDecimal(((AddSystemSettings)view).txtPrice.Text);
                                  } 
                                  _SystemSettings.PaypalUsername = ((AddSystemSettings)view).txtUser.Text;
                                  _SystemSettings.PaypalPassword = ((AddSystemSettings)view).txtPassword.Password;
                                  // A null SelectedValue converts to 0 when no currency is chosen.
                                  _SystemSettings.AnnualSubscriptionCurrencyID = Convert.ToInt32(((AddSystemSettings)view).rcCurrencyType.SelectedValue);
                                  _SystemSettings.SMTPHostName = ((AddSystemSettings)view).txtSmtpHostname.Text;
                                  _SystemSettings.SMTPUserName = ((AddSystemSettings)view).txtSmtpUsername.Text;
                                  _SystemSettings.SMTPPassword = ((AddSystemSettings)view).txtSmtpPassword.Password;
                                  // An empty port box leaves SMTPPort unassigned; other text must
                                  // parse as an integer.
                                  if (((AddSystemSettings)view).txtSmtpPort.Text != String.Empty)
                                  {
                                      _SystemSettings.SMTPPort = Convert.ToInt32(((AddSystemSettings)view).txtSmtpPort.Text);
                                  }
                                  // SSL is on exactly when btnSMTPSSL is the default button.
                                  if (((AddSystemSettings)view).btnSMTPSSL.IsDefault)
                                  {
                                      _SystemSettings.IsSMTPSSL = true;
                                  }
                                  else
                                  {
                                      _SystemSettings.IsSMTPSSL = false;
                                  }
                                  APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Common.Settings.SAVE_SYSTEM_SETTINGS, _SystemSettings, SourceIdenfifier.WINFORM);
                                  // Update the Cache for current user
                                  UserSetting(currentUser);

                                  // Loads a new MainViewModel and sets the return-button flags
                                  // just as CancelSystemSetting does, so saving and cancelling end
                                  // in the same navigation state.
                                  AppHelper.LoadView(new MainViewModel());
                                  AppHelper.SetHomePageReturnButton(true);
                                  AppHelper.SetContentPageReturnButton(false);
                                  // Uses the View property as it is after LoadView, not the
                                  // reference captured at the start.
                                  View.Display(AppHelper.GetFormData());

                                  ((Main)(System.Windows.Application.Current.MainWindow)).ShowHomePage();
                              }

                              // Runs whether or not validation passed, so the loader is hidden in
                              // both branches, but not if a step above throws.
                              HideChildFormLoader();
                          }, OnError);
        }
        #endregion

        #region CancelCommand
        private void CancelSystemSetting()
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                () =>
                {

                    // Navigates back the same way as a successful save, without posting anything.
                    AppHelper.LoadView(new MainViewModel());
                    AppHelper.SetHomePageReturnButton(true);
                    AppHelper.SetContentPageReturnButton(false);
                    View.Display(AppHelper.GetFormData());
                    ((Main)(System.Windows.Application.Current.MainWindow)).ShowHomePage();
                    HideChildFormLoader();
                }, OnError);
        }
                        public DelegateCommand CancelCommand
        {

            // Created on first read and reused.
            get { return _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelSystemSetting)); }
        }

        #endregion
    }
}
