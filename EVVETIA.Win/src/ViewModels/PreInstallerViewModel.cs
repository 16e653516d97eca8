/*
 * Backs the practice pre-install settings form. It exposes five validated fields that read and
 * write an injected PreInstaller model, loads lookup lists and lock settings from the API when it
 * is constructed, and turns the form's controls into a PracticeSettingModel that is posted on
 * save. Validation runs through the IDataErrorInfo indexer, which records each field's result in
 * _validProperties and recomputes AllPropertiesValid; errors stay hidden until IsChecked switches
 * isChecking on. Save, Cancel, the lock-setting Reset and the Excel reset each check the
 * connection and then do their work inside DoGenericWork. The Excel popup works in two steps:
 * OpenPopupAccordingAction stores an action key in the view's lblbuttomNameText, and PopupContinue
 * reads that key back to download, upload or reset the file.
 */
#region NameSpaces
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using static EVVETIA.Win.Views.Partial._PreInstaller;
using Microsoft.Win32;
using System.IO;
using EVVETIA.Objects.Proxies.Common;
using System.ComponentModel;
using EVVETIA.Objects.Proxies;
using DelegateCommand = EVVETIA.Win.Commands.DelegateCommand;
#endregion

namespace EVVETIA.Win.ViewModels
{
    public partial class PreInstallerViewModel : GenericFormViewModel, IGenericView, IDataErrorInfo
    {
        /// <summary>
        /// The model passed to the constructor. The five form properties and both IDataErrorInfo
        /// members read from and write to it, so it must be non-null before any binding touches
        /// them.
        /// </summary>
        private readonly PreInstaller currentPreInstaller;
        internal PreInstaller newPreInstaller { get; set; }
        /// <summary>
        /// Command backing fields stay null until their property getter first runs, then hold the
        /// single instance handed out on every later read.
        /// </summary>
        private DelegateCommand _loadedCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _movedExcelFileCommand;
        private DelegateCommand _ClosePopupCommand;
        private DelegateCommand _PopupContinueCommand;
        private DelegateCommand<object> _OpenPopupCommand;

        /// <summary>
        /// Lock settings shown in the grid, sorted by ScreenName. This auto-property raises no
        /// notification itself, so Reset raises the LockSetting change explicitly after reloading
        /// it.
        /// </summary>
        public List<LockSettingModel> LockSetting { get; set; }
        /// <summary>
        /// Read once when the view model is created. Its CurrentUser.ID is stamped as CreatedBy and
        /// ModifiedBy on saved records and as ModifiedBy on lock-setting resets, and the whole
        /// object is passed to UserSetting before returning home.
        /// </summary>
        private EVVETIA.Objects.Models.Admin.UserSetting currentUser = EVVETIA.Win.Helpers.AppHelper.GetCurrentUserSetting();
        public ListUserModel Rolelist { get; private set; }

        /// <summary>
        /// Maps a validated property name to whether its last check returned no error;
        /// AllPropertiesValid is true only when every value here is true.
        /// </summary>
        private Dictionary<string, bool> _validProperties;
        private bool allPropertiesValid;
        private DelegateCommand _CancelCommand;
        private DelegateCommand<LockSettingModel> _ResetCommand;

        /// <summary>
        /// Every lookup list and the lock settings are fetched here, and each API call returns its
        /// result before the next starts, so constructing the view model does all of this loading
        /// before the view can use it.
        /// </summary>
        public PreInstallerViewModel(PreInstaller newPreInstaller)
        {
            currentPreInstaller = newPreInstaller;

            // Each validated field starts out invalid, so AllPropertiesValid stays false until the
            // indexer has seen every one of these names with no error.
            _validProperties = new Dictionary<string, bool>();
            // add all the properties for which you need validation here, and set them to false:
            _validProperties.Add("PracticeName", false);
            _validProperties.Add("NumberOFCount", false);
            _validProperties.Add("Email", false);
            _validProperties.Add("Practice_ContactEmail", false);
            _validProperties.Add("PrimaryPhoneNumber", false);

            // The country, role, vet, template and record-type lists feed the view's dropdowns;
            // Hospitallist and Statelist are not assigned in this constructor.
            Countrylist = CommonResource.BindAllCountry();
            Rolelist = BindRoles();
            ListVet = CommonResource.BindVetDropdown(false, false);
            lstDefaultTemplates = DefaultTemplates();
            lstBindRecordType = BindRecordType();
            // Called for its side effect of assigning LockSetting; the list it returns is
            // discarded here.
            listLockSetting();
        }

        /// <summary>
        /// Fills a fresh list through CommonResource's ref-parameter helper and hands it back;
        /// BindRecordType below follows the same pattern for record types.
        /// </summary>
        private ListCommonIdModel DefaultTemplates()
        {
            ListCommonIdModel lstCommon = new ListCommonIdModel();
            CommonResource.BindDefaultTemplates(ref lstCommon);
            return lstCommon;
        }
        private ListCommonIdModel BindRecordType()
        {
            ListCommonIdModel lstCommon = new ListCommonIdModel();
            CommonResource.BindRecordType(ref lstCommon);
            return lstCommon;
        }


        /// <summary>
        /// Display and ShowMessage satisfy IGenericView with empty bodies; ViewLoaded calls Display
        /// on the view object, not on this class.
        /// </summary>
        public void Display(object context)
        {
        }
        public void ShowMessage(string message)
        {
        }

        #region Properties
        public ListCommonIdModel Countrylist { get; private set; }
        public ListCommonModel Hospitallist { get; private set; }
        public ListCommonModel Statelist { get; private set; }

        public ListCommonModel ListVet
        {
            get;
            set;
        }
        public ListCommonIdModel lstDefaultTemplates
        {
            get;
            set;
        }
        public ListCommonIdModel lstBindRecordType
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// Load data when view is loaded
        /// </summary>
        public DelegateCommand LoadedCommand
        {
            get
            {
                // Created on first read and cached, so the view always binds to the same command
                // instance.
                return _loadedCommand ?? (_loadedCommand =
                    new DelegateCommand(ViewLoaded));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(SavePreinstallerData);
                }
                return _saveCommand;
            }
        }

        public ICommand MovedExcelFileCommand
        {
            get
            {
                if (_movedExcelFileCommand == null)
                {
                    _movedExcelFileCommand = new DelegateCommand(MovedExcelFile);
                }
                return _movedExcelFileCommand;
            }
        }

        /// <summary>
        /// Leaves the form without saving. After the connection check it swaps the content to
        /// MainViewModel, sets the home and content return buttons, reapplies the user setting and
        /// shows the home page, the same navigation a successful save performs.
        /// </summary>
        private void CancelPreInstaller()
        {
            ShowChildFormLoader();
            // The first delegate is empty; the work runs in the second and OnError is called from
            // the third, matching every other DoGenericWork call in this class.
            DoGenericWork(
            () =>
            {
            },
            () =>
            {
                // The early return skips the HideChildFormLoader at the end, so the loader is
                // hidden here before the no-connection message is shown.
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }

                // The cast yields null when View is null, so both touches of btnCancel are
                // guarded; the button is disabled while navigation runs so a second click cannot
                // start it again.
                _PreInstaller view = (_PreInstaller)View;
                if (view != null)
                {
                    view.btnCancel.IsEnabled = false;
                }

                // The wait cursor covers the view switch; RemoveCursor is called once the home
                // page has been shown.
                Mouse.OverrideCursor = Cursors.Wait;

                AppHelper.LoadView(new MainViewModel());
                AppHelper.SetHomePageReturnButton(true);
                AppHelper.SetContentPageReturnButton(false);

                // Applies the user setting captured when this view model was created, before the
                // home page is displayed.
                UserSetting(currentUser);
                ((Main)System.Windows.Application.Current.MainWindow).ShowHomePage();

                CommonResource.RemoveCursor();
                if (view != null)
                {
                    view.btnCancel.IsEnabled = true;
                }

                HideChildFormLoader();

            }
            , () =>
            {
                OnError();
            });
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                return _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelPreInstaller));
            }
        }


        /// <summary>
        /// Runs when the view fires LoadedCommand; without a view nothing is done.
        /// </summary>
        private void ViewLoaded()
        {

            if (View != null)
            {

                // Hands the shared form data to the view so it can fill its own controls.
                object context = AppHelper.GetFormData();
                View.Display(context);
                // Properties.Add throws when the key already exists, so the entry is removed
                // first; together the two calls leave IsRTFEditorEventChanged reset to false on
                // every load.
                Application.Current.Properties.Remove("IsRTFEditorEventChanged");
                Application.Current.Properties.Add("IsRTFEditorEventChanged", false);
                // Any open window titled "Animal Dental Chart" is cast to Main and its
                // btnMedicalRecord loses IsDefault; a failed cast or member access is caught and
                // ignored, so the loop moves on to the next window.
                foreach (Window cpWindow in System.Windows.Application.Current.Windows)
                {
                    if (cpWindow.Title == "Animal Dental Chart")
                    {
                        try
                        {
                            if (((Main)cpWindow).btnMedicalRecord.IsDefault)
                            {
                                ((Main)cpWindow).btnMedicalRecord.IsDefault = false;
                            }
                        }
                        catch (Exception ex)
                        { }
                    }

                }
            }
        }


        #region Methods



        /// <summary>
        /// Asks the API for practice-user roles, sending roleBitValue 0, and turns each returned
        /// CommonIdModel into a LogonModel: Name becomes RoleName, ID becomes RoleID and Text is
        /// parsed to the integer RoleBitValue that the save later sums.
        /// </summary>
        private ListUserModel BindRoles()
        {
            ListUserModel lstCommonId = new ListUserModel();
            dynamic rqstData = new ExpandoObject();
            rqstData.roleBitValue = 0;
            dynamic roles = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_ROLES_FOR_PRACTICEUSERS, SourceIdenfifier.Angular, rqstData);
            foreach (dynamic list in roles)
            {
                CommonIdModel common = (CommonIdModel)list;
                // Convert.ToInt32 throws FormatException when Text is not a whole number, and
                // gives 0 when Text is null.
                lstCommonId.Add(new LogonModel { RoleName = common.Name, RoleID = common.ID, RoleBitValue = Convert.ToInt32(common.Text) });
            }
            return lstCommonId;
        }

        private ListCommonModel BindVet()
        {
            ListCommonModel createCommon = new ListCommonModel();

            return createCommon;
        }

        /// <summary>
        /// Fetches every lock setting with an empty request object, sorts the rows by ScreenName,
        /// then both stores them in LockSetting and returns them, so callers can use either.
        /// </summary>
        private List<LockSettingModel> listLockSetting()
        {
            List<LockSettingModel> lstCommonId = new List<LockSettingModel>();
            dynamic rqstData = new ExpandoObject();
            lstCommonId = APIHelper<List<LockSettingModel>>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_ALL_LOCK_SETTING, SourceIdenfifier.Angular, rqstData);

            // Sorting gives the grid a stable order by screen name; for example Body Weight comes
            // before Case Summary, which comes before Dental Chart.
            lstCommonId = lstCommonId.OrderBy(p => p.ScreenName).ToList();
            LockSetting = lstCommonId;
            return lstCommonId;
        }

        /// <summary>
        /// The canExecute lambda returns true, so the reset button is enabled on every row; the
        /// clicked row's LockSettingModel arrives as the parameter.
        /// </summary>
        public DelegateCommand<LockSettingModel> GridItemResetCommand
        {
            get
            {
                return _ResetCommand ?? (_ResetCommand = new DelegateCommand<LockSettingModel>(Reset, arg => true));
            }
        }

        /// <summary>
        /// Sends one grid row back to the API with its ID, NoteType, TableName, AutoLockDays and PA
        /// plus the current user as ModifiedBy, but only after the user confirms. A successful
        /// reply reloads every lock setting from the server.
        /// </summary>
        private void Reset(LockSettingModel context)
        {
            var view = (_PreInstaller)View;
            ShowChildFormLoader();
            DoGenericWork(
            () =>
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

                dynamic rqstData = new ExpandoObject();
                rqstData.Id = context.ID;
                rqstData.NoteType = context.NoteType;
                rqstData.TableName = context.TableName;
                rqstData.AutoLockDays = context.AutoLockDays;
                rqstData.PA = context.PA;
                rqstData.ModifiedBy = currentUser.CurrentUser.ID;

                if (context != null)
                {
                    // The prompt is the row's ScreenName behind a "{#}" prefix, passed to
                    // ConfirmReset as given. Declining skips the API call but still clears the
                    // cursor and hides the loader.
                    if (ConfirmReset("{#}" + context.ScreenName + " record locks", true))
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // The reply's Message is parsed as a ResponseProxyStatus name: the three
                        // error-like statuses show the generic alert, while OK reloads the list.
                        dynamic response = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Common.Settings.UPDATE_LOCK_SETTING, SourceIdenfifier.Angular, rqstData);
                        ResponseProxyStatus respStatus = ResponseProxyStatus.Error;
                        Enum.TryParse(response.Message, out respStatus);
                        switch (respStatus)
                        {
                            case ResponseProxyStatus.Error:
                            case ResponseProxyStatus.NoContent:
                            case ResponseProxyStatus.Expcetion:
                                AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                break;
                            case ResponseProxyStatus.OK:
                                // LockSetting is replaced by a new list object, so the change
                                // notification is what makes the grid re-read it.
                                LockSetting = listLockSetting();
                                OnPropertyChanged("LockSetting");
                                break;
                        }
                    }
                    CommonResource.RemoveCursor();
                }
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            });
        }

        /// <summary>
        ///     Gets the not a valid check.
        /// </summary>
        /// <value>
        ///     The not a valid check.
        /// </value>
        public string Error
        {
            // Delegates to the model's own IDataErrorInfo implementation; this view model adds no
            // object-level check of its own.
            get { return ((IDataErrorInfo)currentPreInstaller).Error; }
        }

        /// <summary>
        /// WPF bindings that validate on data errors call this for each bound property name. The
        /// model's message decides validity, the result is recorded, AllPropertiesValid is
        /// recomputed and commands are told to re-query, and only then is the message returned or
        /// withheld.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string error = ((IDataErrorInfo)currentPreInstaller)[propertyName];

                // The dictionary indexer adds the key when it is absent, so a property outside the
                // five seeded names that gets queried also joins the all-valid check.
                _validProperties[propertyName] = string.IsNullOrEmpty(error) ? true : false;

                ValidateProperties();

                // Asks WPF to re-evaluate CanExecute on its commands now that validity may have
                // changed.
                CommandManager.InvalidateRequerySuggested();

                // Before IsChecked runs, validity is still recorded but an empty string is
                // returned, so fields show no error on first display; afterwards the model's
                // message is shown.
                if (isChecking)
                {
                    return error;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Set to true by IsChecked; no code in this class clears it, so errors stay visible once a
        /// save has been attempted.
        /// </summary>
        bool isChecking;

        /// <summary>
        /// Switches error display on and raises PropertyChanged for each of the five validated
        /// properties so their bindings run the indexer again; its true return value carries no
        /// information.
        /// </summary>
        public bool IsChecked()
        {
            isChecking = true;
            OnPropertyChanged("PracticeName");
            OnPropertyChanged("Email");
            OnPropertyChanged("Practice_ContactEmail");
            OnPropertyChanged("PrimaryPhoneNumber");
            OnPropertyChanged("NumberOFCount");
            return true;
        }

        #region IInstaller Properties
        /// <summary>
        /// Each form property forwards to currentPreInstaller and raises PropertyChanged only when
        /// the value actually differs, which lets bindings re-validate that name through the
        /// indexer.
        /// </summary>
        public string PracticeName
        {
            get
            {
                return currentPreInstaller.PracticeName;
            }

            set
            {
                if (currentPreInstaller.PracticeName != value)
                {
                    currentPreInstaller.PracticeName = value;
                    base.OnPropertyChanged("PracticeName");
                }
            }
        }

        public string NumberOFCount
        {
            get
            {
                return currentPreInstaller.NumberOFCount;
            }

            set
            {
                if (currentPreInstaller.NumberOFCount != value)
                {
                    currentPreInstaller.NumberOFCount = value;
                    base.OnPropertyChanged("NumberOFCount");
                }
            }
        }

        public string Email
        {
            get
            {
                return currentPreInstaller.Email;
            }

            set
            {
                if (currentPreInstaller.Email != value)
                {
                    currentPreInstaller.Email = value;
                    base.OnPropertyChanged("Email");
                }
            }
        }

        public string Practice_ContactEmail
        {
            get
            {
                return currentPreInstaller.Practice_ContactEmail;
            }

            set
            {
                if (currentPreInstaller.Practice_ContactEmail != value)
                {
                    currentPreInstaller.Practice_ContactEmail = value;
                    base.OnPropertyChanged("Practice_ContactEmail");
                }
            }
        }

        public string PrimaryPhoneNumber
        {
            get
            {
                return currentPreInstaller.PrimaryPhoneNumber;
            }

            set
            {
                if (currentPreInstaller.PrimaryPhoneNumber != value)
                {
                    currentPreInstaller.PrimaryPhoneNumber = value;
                    base.OnPropertyChanged("PrimaryPhoneNumber");
                }
            }
        }
        #endregion

        #region allPropertyValid
        /// <summary>
        /// Track whether all properties are valid
        /// </summary>
        public bool AllPropertiesValid
        {
            // The change is raised only on an actual flip, so staying false across several failing
            // checks raises nothing.
            get { return allPropertiesValid; }
            set
            {
                if (allPropertiesValid != value)
                {
                    allPropertiesValid = value;
                    base.OnPropertyChanged("AllPropertiesValid");
                }
            }
        }

        /// <summary>
        /// Check validation for all property
        /// </summary>
        private void ValidateProperties()
        {

            // Stops at the first false entry. With entries true, true, false, true, true the third
            // one ends the loop and sets AllPropertiesValid to false; only when every entry is
            // true does it become true.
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
        #endregion
        /// <summary>
        /// Closepopup re-enables the form without running any pending action; PopupContinue also
        /// calls it first before acting on the stored key.
        /// </summary>
        public DelegateCommand ClosePopupCommand
        {
            get
            {
                return _ClosePopupCommand ?? (_ClosePopupCommand = new DelegateCommand(Closepopup));
            }
        }
        /// <summary>
        /// Typed as object so the binding receives the generic DelegateCommand&lt;object&gt;; its
        /// parameter is expected to be the clicked RadButton.
        /// </summary>
        public object OpenPopupCommand
        {
            get
            {
                return _OpenPopupCommand ?? (_OpenPopupCommand = new DelegateCommand<object>(OpenPopup, arg => true));
            }
        }
        /// <summary>
        /// Does nothing when offline or when the parameter is not a RadButton; otherwise the
        /// button's Name selects the popup action.
        /// </summary>
        private void OpenPopup(object searchText)
        {
            var view = (_PreInstaller)View;
            if (AppNetworkListUser.IsInternetAvailable() == false)
            {
                CommonResource.NoInternetConnection();
                return;
            }
            RadButton btnSearch = searchText as RadButton;

            if (btnSearch != null)
            {
                OpenPopupAccordingAction(btnSearch.Name);
            }
        }
        public DelegateCommand PopupContinueCommand
        {
            get
            {
                return _PopupContinueCommand ?? (_PopupContinueCommand = new DelegateCommand(PopupContinue));
            }
        }
        /// <summary>
        /// Second step of the popup flow. The popup is closed first, then the action key left in
        /// lblbuttomNameText by OpenPopupAccordingAction picks the work; an empty or unknown key
        /// shows the generic error.
        /// </summary>
        private void PopupContinue()
        {
            Closepopup();
            var view = (_PreInstaller)View;
            if (view.lblbuttomNameText.Text == "DownloadOrEditFile")
            {
                string folderName = currentUser.BasePath + "\\System\\Anesthetic Drug Quick Calculator.xls";
                Mouse.OverrideCursor = Cursors.Wait;
                string userName = string.Empty;
                // The download is keyed on the settings record ID held in txtID. Empty text maps
                // to Guid.Empty; other text must be a valid GUID, otherwise new Guid throws.
                CommonResource.DownloadAnestheticDrugQuickCalculator("", Guid.Empty, string.IsNullOrEmpty(view.txtID.Text) ? Guid.Empty : new Guid(view.txtID.Text), userName);
                // The key is cleared, so a later Continue without a fresh Open lands in the error
                // branch.
                view.lblbuttomNameText.Text = "";
                CommonResource.RemoveCursor();
            }
            else if (view.lblbuttomNameText.Text == "UploadEditedFile")
            {
                // Only the upload branch checks the connection itself; when offline it returns
                // before the key is cleared.
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    CommonResource.NoInternetConnection();
                    return;
                }
                Mouse.OverrideCursor = Cursors.Wait;
                view.lblbuttomNameText.Text = "";
                // The dialog allows several files, filters on .xls and .xlsx, and opens in the
                // user's documents folder.
                OpenFileDialog op = new OpenFileDialog();
                op.Multiselect = true;
                op.Filter = "xls Files (*.xls;*.xlsx)|*.xls;*.xlsx";
                op.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // Only "xls" is listed, but the check below uses StartsWith, so ".xls" and ".xlsx"
                // both pass, while ".XLS" fails because that comparison is case-sensitive.
                string[] assemblyExtensions = new string[] { "xls" };

                bool valid = false;
                if (op.ShowDialog() == true)
                {
                    // Chosen files are handled in turn: a failed extension check alerts and clears
                    // lbFiles, and a passing one is posted on its own.
                    foreach (string filename in op.FileNames)
                    {
                        var ext = Path.GetExtension(filename);
                        for (var i = 0; i < assemblyExtensions.Length; i++)
                        {
                            if (ext.StartsWith("." + assemblyExtensions[i]))
                            {
                                valid = true;
                            }
                        }

                        if (valid == false)
                        {
                            AlertConfirm("Invalid File. Please upload a File with extension " + string.Join(",", assemblyExtensions), "", false);
                            view.lbFiles.Items.Clear();
                        }
                        else if (valid == true)
                        {
                            // The upload list holds just this one file, split into its directory
                            // and its file name.
                            List<FileProxy> defaultDocumentsList = new List<FileProxy>();
                            defaultDocumentsList.Add(
                                new FileProxy
                                {
                                    Path = Path.GetDirectoryName(filename),
                                    FileName = Path.GetFileName(filename),
                                });


                            List<Objects.Proxies.Common.Files.FileResultProxy>
                            uploadedFiles = APIHelper<List<Objects.Proxies.Common.Files.FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_EXCEL_FILE, defaultDocumentsList, SourceIdenfifier.Angular);
                            // Any non-null reply counts as success; lbFiles is cleared either way.
                            if (uploadedFiles != null)
                            {
                                AlertConfirm("File upload successfully.", "", false);
                            }
                            view.lbFiles.Items.Clear();
                        }
                    }
                }
                CommonResource.RemoveCursor();
            }
            else if (view.lblbuttomNameText.Text == "ResetDefaultFile")
            {
                // Reset goes through MovedExcelFile, which does its own connection check and
                // clears the action key.
                MovedExcelFile();
            }
            else
            {
                AlertConfirm("An error occurred while processing your request. Please try again.", "", false);

                Closepopup();
            }
        }
        /// <summary>
        /// Undoes OpenPopupAccordingAction: it closes the popup, re-enables the view and the main
        /// window, clears the message text and btnPopupCancel's IsDefault, and drops any cursor
        /// override. The action key in lblbuttomNameText is left untouched so PopupContinue can
        /// still read it after calling this.
        /// </summary>
        void Closepopup()
        {
            var Cal = (_PreInstaller)this.View;
            Cal.frmAlertPopup.IsOpen = false;
            Cal.IsEnabled = true;
            Main main = (Main)Application.Current.MainWindow;
            main.IsEnabled = true;
            main.ResizeMode = ResizeMode.CanResize;
            Cal.btnPopupCancel.IsDefault = false;
            Cal.lblDisplayText.Text = "";
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// First step of the popup flow. It opens the popup, disables the view and the main window
        /// so only the popup takes input, and maps the button name to an action key plus its
        /// message; for example btnUploadEditedFile stores "UploadEditedFile", which PopupContinue
        /// later matches.
        /// </summary>
        void OpenPopupAccordingAction(string pAction)
        {
            var view = ((_PreInstaller)View);
            view.frmAlertPopup.IsOpen = true;
            view.IsEnabled = false;
            Main main = (Main)Application.Current.MainWindow;
            main.IsEnabled = false;
            main.ResizeMode = ResizeMode.CanResize;
            view.lblDisplayText.Text = "";
            if (pAction == "btnDownloadOrEditFile")
            {
                view.lblbuttomNameText.Text = "DownloadOrEditFile";
                view.lblDisplayText.Text = "View the Excel file currently in use. To make any changes, edit the spreadsheet and select Save for the edited file to be stored on your local drive.";
            }
            else if (pAction == "btnUploadEditedFile")
            {
                view.lblbuttomNameText.Text = "UploadEditedFile";
                view.lblDisplayText.Text = "Upload the edited Excel file from your local drive.";
            }
            else if (pAction == "btnResetDefaultFile")
            {
                view.lblbuttomNameText.Text = "ResetDefaultFile";
                view.lblDisplayText.Text = "Reset the edited Excel file to the Default Excel file for EVVETIA.";
            }
            else
            {
                // An unrecognised button name shows the generic error and closes the popup,
                // restoring the windows just disabled.
                AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                Closepopup();
            }
        }
        #endregion
        /// <summary>
        /// Asks the API to restore the default calculator spreadsheet by posting a FileModel
        /// carrying its file name, then reports the outcome in an alert.
        /// </summary>
        private void MovedExcelFile()
        {
            _PreInstaller view = (_PreInstaller)View;
            ShowChildFormLoader();
            DoGenericWork(
            () =>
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
                // With no view it returns before touching any control.
                if (view == null)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                // Clears the popup action key, so a later Continue needs a fresh Open.
                view.lblbuttomNameText.Text = "";
                dynamic rqstdata = new ExpandoObject();
                rqstdata.Filename = "Anesthetic Drug Quick Calculator";

                FileModel datasetModel = new FileModel();

                datasetModel.FileName = "Anesthetic Drug Quick Calculator";



                // Only datasetModel is posted; on an error-like status the alert is shown and
                // btnSave is re-enabled.
                ResponseProxy resp = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.Settings.MOVED_EXCEL_FILE, datasetModel, SourceIdenfifier.Angular);
                ResponseProxyStatus respStatus = ResponseProxyStatus.Error;
                // If Message is not a status name, TryParse sets respStatus to the enum's default
                // value rather than keeping Error; statuses missing from the switch show no alert.
                Enum.TryParse(resp.Message, out respStatus);
                switch (respStatus)
                {
                    case ResponseProxyStatus.Error:
                    case ResponseProxyStatus.NoContent:
                    case ResponseProxyStatus.Expcetion:
                        AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                        view.btnSave.IsEnabled = true;
                        break;
                    case ResponseProxyStatus.OK:
                        AlertConfirm("File reset successfully.", "", false);
                        break;
                }

                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            }
           );



        }
        #region savepreinstaller
        /// <summary>
        /// Validates the form, builds a PracticeSettingModel from the view's controls and posts it;
        /// on success it navigates home the same way Cancel does. Every failed check after the wait
        /// cursor is set restores the cursor and btnSave and hides the loader before returning.
        /// </summary>
        private void SavePreinstallerData()
        {

            var view = (_PreInstaller)View;
            ShowChildFormLoader();
            DoGenericWork(
            () =>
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

                // IsChecked re-runs every validated field through the indexer and turns error
                // display on; if any field is invalid the save ends here, with only the loader
                // hidden and the errors left on screen.
                this.IsChecked();
                if (this.AllPropertiesValid == true)
                {

                    if (view == null)
                    {
                        return;
                    }
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Save is disabled while the post is built and sent, so a second click cannot
                    // post again; each return after this point enables it again.
                    view.btnSave.IsEnabled = false;

                    dynamic formData = this.FormData;
                    PracticeSettingModel objPracticeSetting = new PracticeSettingModel();
                    // Paired choice buttons mark the chosen option with IsDefault, so each flag
                    // below is true only when its first button is the default one, and false
                    // otherwise.
                    if (view.btnDogs.IsDefault)
                    {
                        objPracticeSetting.IsCanineSelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsCanineSelected = false;
                    }

                    if (view.btnUploadYes.IsDefault)
                    {
                        objPracticeSetting.IsReferringVetAccept = true;
                    }
                    else
                    {
                        objPracticeSetting.IsReferringVetAccept = false;
                    }
                    if (view.btnKgs.IsDefault)
                    {
                        // The weight and temperature unit IDs are fixed numbers chosen by which
                        // unit button is default, and they are stored exactly as given.
                        objPracticeSetting.WeightUOMID = 345;
                    }
                    else
                    {
                        objPracticeSetting.WeightUOMID = 346;
                    }
                    // A default vet is stored only when the combo shows text, and its
                    // SelectedValue must then convert to a GUID string.
                    if (!string.IsNullOrEmpty(view.rcDefaultVet.Text))
                    {
                        objPracticeSetting.DefaultVetId = new Guid(view.rcDefaultVet.SelectedValue.ToString());
                    }
                    if (view.btnC.IsDefault)
                    {
                        objPracticeSetting.TemperatureUOMID = 423;
                    }
                    else
                    {
                        objPracticeSetting.TemperatureUOMID = 424;
                    }
                    if (view.btnPiYes.IsDefault)
                    {
                        objPracticeSetting.IsPlaqueandCalculusIndex = true;
                    }
                    else
                    {
                        objPracticeSetting.IsPlaqueandCalculusIndex = false;
                    }
                    // Three date formats: format 1 gives month first, format 2 gives day first,
                    // and any other state falls back to year first.
                    if (view.btnFormat1.IsDefault)
                    {
                        objPracticeSetting.DateFormat = "MM/dd/yyyy";
                    }
                    else if (view.btnFormat2.IsDefault)
                    {
                        objPracticeSetting.DateFormat = "dd/MM/yyyy";
                    }
                    else
                    {
                        objPracticeSetting.DateFormat = "yyyy/MM/dd";
                    }
                    if (view.btnFurcation.IsDefault)
                    {
                        objPracticeSetting.IsFESelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsFESelected = false;
                    }
                    if (view.btnMobilit.IsDefault)
                    {
                        objPracticeSetting.IsMobilitySelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsMobilitySelected = false;
                    }

                    if (view.btnGingivitis.IsDefault)
                    {
                        objPracticeSetting.IsGISelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsGISelected = false;
                    }
                    if (view.btn104or204CrownHeight.IsDefault)
                    {
                        objPracticeSetting.IsCHSelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsCHSelected = false;
                    }

                    if (view.btnPalBuccalroots.IsDefault)
                    {
                        objPracticeSetting.IsPALBRSelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsPALBRSelected = false;
                    }
                    if (view.btnGBIBuccalroots.IsDefault)
                    {
                        objPracticeSetting.IsGBIBRSelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsGBIBRSelected = false;
                    }
                    if (view.btnWorstPDScore.IsDefault)
                    {
                        objPracticeSetting.IsWorstPDScore = true;
                    }
                    else
                    {
                        objPracticeSetting.IsWorstPDScore = false;
                    }

                    if (view.btnRADtaken.IsDefault)
                    {
                        objPracticeSetting.IsRADtaken = true;
                    }
                    else
                    {
                        objPracticeSetting.IsRADtaken = false;
                    }
                    if (view.btnSelectTeethFurcation.IsDefault)
                    {
                        objPracticeSetting.IsFESelectedTeeth = true;
                    }
                    else
                    {
                        objPracticeSetting.IsFESelectedTeeth = false;
                    }
                    if (view.btnSelectTeethMobility.IsDefault)
                    {
                        objPracticeSetting.IsMobilitySelectedTeeth = true;
                    }
                    else
                    {
                        objPracticeSetting.IsMobilitySelectedTeeth = false;
                    }
                    if (view.btnCastorID.IsDefault)
                    {
                        objPracticeSetting.IsCastorID = true;
                    }
                    else
                    {
                        objPracticeSetting.IsCastorID = false;
                    }
                    // This one reads a checkbox, so an unchecked or indeterminate box gives false.
                    if (view.chkIntervalNotes.IsChecked == true)
                    {
                        objPracticeSetting.IsAnestheticLocalDateTime = true;
                    }
                    else
                    {
                        objPracticeSetting.IsAnestheticLocalDateTime = false;
                    }
                    if (view.btnAbbreviationFirstCharacterMatch.IsDefault)
                    {
                        objPracticeSetting.IsAbbreviationSearch = true;
                    }
                    else
                    {
                        objPracticeSetting.IsAbbreviationSearch = false;
                    }
                    if (view.btnMedicalFirstCharacterMatch.IsDefault)
                    {
                        objPracticeSetting.IsMedicalDescriptionSearch = true;
                    }
                    else
                    {
                        objPracticeSetting.IsMedicalDescriptionSearch = false;
                    }

                    // Convert.ToInt32 throws FormatException on empty or non-numeric text, so the
                    // count box must hold a whole number by this point.
                    objPracticeSetting.NumberOFCount = Convert.ToInt32(view.txtNumberOFCount.Text);

                    objPracticeSetting.ClientWelcomeEmailText = view.txtClientWelcomeEmailText.Text;
                    objPracticeSetting.ReferringVetWelcomeEmailTex = view.txtReferringVetWelcomeEmailText.Text;

                    // The practice contact email is checked before anything else is read from the
                    // form; ValidateEmail also rejects empty text, so this field is required.
                    objPracticeSetting.Practice_ContactEmail = view.txtPracticeContactEmail.Text;
                    string validationchk = ValidateEmail(objPracticeSetting.Practice_ContactEmail, "Practice Contact Email");
                    if (!string.IsNullOrEmpty(validationchk))
                    {
                        AlertConfirm(validationchk, string.Empty, false);
                        CommonResource.RemoveCursor();
                        view.btnSave.IsEnabled = true;
                        HideChildFormLoader();
                        return;
                    }

                    if (view.btnPeriodontal.IsDefault)
                    {
                        objPracticeSetting.IsPDSelected = true;
                    }
                    else
                    {
                        objPracticeSetting.IsPDSelected = false;
                    }

                    if (view.btnPPDGR.IsDefault)
                    {
                        objPracticeSetting.IsDentalChartSettings = true;
                    }
                    else
                    {
                        objPracticeSetting.IsDentalChartSettings = false;
                    }
                    // The role bit values of the selected roles are summed; roles carrying 1, 2
                    // and 8 give 11. With distinct powers of two the sum equals combining them as
                    // flags, but a repeated value would be added twice.
                    IEnumerable items;
                    int SumOfRoleBitValue = 0;
                    items = view.icSelectedItems.ItemsSource;
                    foreach (dynamic item in items)
                    {
                        SumOfRoleBitValue += (int)(item.RoleBitValue);
                    }
                    objPracticeSetting.SumOfRoleBitValue = SumOfRoleBitValue;
                    // The template combo's value chooses which template field takes the editor's
                    // RTF: 1 case summary, 2 consultation, 3 master problem list, 4 progress
                    // notes, 5 recheck. A value of 0, or a null value, which Convert.ToInt32 turns
                    // into 0, leaves the editor unused.
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 0)
                    {
                        if (Convert.ToInt32(view.rcbTemplates.SelectedValue) == 1)
                        {
                            objPracticeSetting.CaseSummaryTemplate = view.txtDefaulTemplatestNotes.GetRTF().ToString();
                        }
                        else if (Convert.ToInt32(view.rcbTemplates.SelectedValue) == 2)
                        {
                            objPracticeSetting.ConsultationTemplate = view.txtDefaulTemplatestNotes.GetRTF().ToString();
                        }
                        else if (Convert.ToInt32(view.rcbTemplates.SelectedValue) == 3)
                        {
                            objPracticeSetting.MasterProblemListTemplate = view.txtDefaulTemplatestNotes.GetRTF().ToString();
                        }
                        else if (Convert.ToInt32(view.rcbTemplates.SelectedValue) == 4)
                        {
                            objPracticeSetting.ProgressNotesTemplate = view.txtDefaulTemplatestNotes.GetRTF().ToString();
                        }
                        else if (Convert.ToInt32(view.rcbTemplates.SelectedValue) == 5)
                        {
                            objPracticeSetting.RecheckTemplate = view.txtDefaulTemplatestNotes.GetRTF().ToString();
                        }
                    }
                    // Template texts held in the application properties fill the templates not
                    // being edited; if the entry is missing or of another type, each one falls
                    // back to an empty string.
                    var addTemplatesDetails = Application.Current.Properties["addTemplatesDetails"] == null ? null : Application.Current.Properties["addTemplatesDetails"] as DefaultTemplatesDetails;

                    string CaseSummaryTemplateValue = addTemplatesDetails != null ? addTemplatesDetails.CaseSummaryTemplateValue : string.Empty;
                    string ConsultationTemplateValue = addTemplatesDetails != null ? addTemplatesDetails.ConsultationTemplateValue : string.Empty;
                    string MasterProblemListTemplateValue = addTemplatesDetails != null ? addTemplatesDetails.MasterProblemListTemplateValue : string.Empty;
                    string ProgressNotesTemplateValue = addTemplatesDetails != null ? addTemplatesDetails.ProgressNotesTemplateValue : string.Empty;
                    string RecheckTemplateValue = addTemplatesDetails != null ? addTemplatesDetails.RecheckTemplateValue : string.Empty;


                    // Trace for value 2: the editor's RTF already set ConsultationTemplate, so
                    // only that field is skipped here and the other four take their stored values.
                    // For value 0 all five take stored values.
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 1)
                    {
                        objPracticeSetting.CaseSummaryTemplate = CaseSummaryTemplateValue;
                    }
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 2)
                    {
                        objPracticeSetting.ConsultationTemplate = ConsultationTemplateValue;
                    }
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 3)
                    {
                        objPracticeSetting.MasterProblemListTemplate = MasterProblemListTemplateValue;
                    }
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 4)
                    {
                        objPracticeSetting.ProgressNotesTemplate = ProgressNotesTemplateValue;
                    }
                    if (Convert.ToInt32(view.rcbTemplates.SelectedValue) != 5)
                    {
                        objPracticeSetting.RecheckTemplate = RecheckTemplateValue;
                    }

                    // Both file IDs are sent as Guid.Empty; the files themselves travel in the
                    // detail models filled below.
                    objPracticeSetting.AdmissionConsentFileID = Guid.Empty;
                    objPracticeSetting.AnestheticMonitoringChartFileID = Guid.Empty;

                    objPracticeSetting.PracticeDetails = new PracticeModel();
                    objPracticeSetting.PracticeDetails.Name = view.txtPracticeName.Text;
                    objPracticeSetting.ContactUsLink = view.txtContactUsLink.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails = new ContactModel();
                    objPracticeSetting.PracticeDetails.ContactDetails.City = view.txtCity.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.Address1 = view.txtAddress.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.Address2 = view.txtAddress2.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.CountryID = Convert.ToInt32(view.rcCountry.SelectedValue);
                    objPracticeSetting.PracticeDetails.ContactDetails.StateID = Convert.ToInt32(view.rcState.SelectedValue);
                    objPracticeSetting.PracticeDetails.ContactDetails.OtherCountry = view.txtOtherCountry.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.OtherState = view.txtState.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.Zip = view.txtZip.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.PrimaryPhone = view.txtPhone.Text;
                    objPracticeSetting.PracticeDetails.ContactDetails.AlternatePhone = string.Empty;
                    objPracticeSetting.PracticeDetails.ContactDetails.Email = view.txtEmail.Text;
                    // The main email is validated only after the address fields are copied, using
                    // the same required-and-format rule as the contact email.
                    string email = ValidateEmail(objPracticeSetting.PracticeDetails.ContactDetails.Email, "Email");
                    if (!string.IsNullOrEmpty(email))
                    {
                        AlertConfirm(email, string.Empty, false);
                        CommonResource.RemoveCursor();
                        view.btnSave.IsEnabled = true;
                        HideChildFormLoader();
                        return;
                    }
                    // Each of these three IDs falls back to Guid.Empty when its text box is blank;
                    // any other text has to parse as a GUID.
                    objPracticeSetting.ID = string.IsNullOrEmpty(view.txtID.Text)
                      ? Guid.Empty
                      : new Guid(view.txtID.Text);
                    objPracticeSetting.PracticeID = string.IsNullOrEmpty(view.txtPracticeID.Text)
                   ? Guid.Empty
                   : new Guid(view.txtPracticeID.Text);
                    objPracticeSetting.PracticeDetails.ContactID = string.IsNullOrEmpty(view.txtContactID.Text)
                      ? Guid.Empty
                      : new Guid(view.txtContactID.Text);

                    // Despite its name, this holds the PracticeID of the UserSetting stored in the
                    // application properties and is what SaveFile receives below; the cast needs
                    // that entry to be present.
                    Guid currentUserID = (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).CurrentUser.PracticeID;
                    // A logo is attached only when PracticeFileName is set and non-empty.
                    // PracticeFilePath has to be present alongside it, since ToString is called on
                    // it directly.
                    if (Application.Current.Properties["PracticeFileName"] != null)
                    {
                        string fileName = Application.Current.Properties["PracticeFileName"].ToString();
                        string filePath = Application.Current.Properties["PracticeFilePath"].ToString();

                        if (fileName != "")
                        {
                            objPracticeSetting.PracticeDetails.LogoFileDetail = new FileModel();
                            objPracticeSetting.PracticeDetails.LogoFileDetail.FilePath = filePath;
                            objPracticeSetting.PracticeDetails.LogoFileDetail.FileName = fileName;
                            objPracticeSetting.PracticeDetails.LogoFileDetail.FileType = System.IO.Path.GetExtension(fileName);
                        }
                    }


                    // Only the first admission item is used, and it is read dynamically for its
                    // FilePath. The detail model is created even when the file no longer exists,
                    // leaving its fields unset; otherwise the result of SaveFile becomes the
                    // stored path.
                    if (view.lbAdmissionFiles.Items.Count > 0)
                    {
                        dynamic filePath = view.lbAdmissionFiles.Items[0];
                        objPracticeSetting.AdmissionConsentFileDetail = new FileModel();
                        if (File.Exists(filePath.FilePath))
                        {
                            objPracticeSetting.AdmissionConsentFileDetail.FilePath = SaveFile(currentUserID, filePath.FilePath);
                            objPracticeSetting.AdmissionConsentFileDetail.FileName = Path.GetFileName(filePath.FilePath);
                            objPracticeSetting.AdmissionConsentFileDetail.FileType = Path.GetExtension(filePath.FilePath);
                        }


                    }

                    // The monitoring chart file follows the same first-item, file-must-exist rule
                    // as the admission file.
                    if (view.lbAmcFiles.Items.Count > 0)
                    {
                        dynamic filePath = view.lbAmcFiles.Items[0];
                        objPracticeSetting.AnestheticMonitoringChartFileDetail = new FileModel();
                        if (File.Exists(filePath.FilePath))
                        {
                            objPracticeSetting.AnestheticMonitoringChartFileDetail.FilePath = SaveFile(currentUserID, filePath.FilePath);
                            objPracticeSetting.AnestheticMonitoringChartFileDetail.FileName = Path.GetFileName(filePath.FilePath);
                            objPracticeSetting.AnestheticMonitoringChartFileDetail.FileType = Path.GetExtension(filePath.FilePath);
                        }
                    }



                    // Every grid row is copied into a new LockSettingModel, with PM and PA coerced
                    // by Convert.ToBoolean and IsDeleted false; the screen name then picks the
                    // stored table name and note type.
                    objPracticeSetting.LockSetting = new List<LockSettingModel>();
                    foreach (LockSettingModel objLockSetting in view.rgvLockSetting.Items)
                    {
                        LockSettingModel objSavedLockSetting = new LockSettingModel();
                        objSavedLockSetting.AutoLockDays = objLockSetting.AutoLockDays;
                        objSavedLockSetting.ID = objLockSetting.ID;
                        objSavedLockSetting.PM = Convert.ToBoolean(objLockSetting.PM);
                        objSavedLockSetting.PA = Convert.ToBoolean(objLockSetting.PA);
                        objSavedLockSetting.ScreenId = objLockSetting.ScreenId;
                        objSavedLockSetting.IsDeleted = false;
                        // Several screens share the Notes table and differ only by NoteType;
                        // Recheck, for example, becomes Notes with the Recheck note type. An
                        // unmatched screen name leaves Name and NoteType unset, but the row is
                        // still sent.
                        switch (objLockSetting.ScreenName.ToString())
                        {
                            case "Dental Chart":
                                objSavedLockSetting.Name = "Dental_Chart";
                                objSavedLockSetting.NoteType = ((int)NoteType.DentalChart).ToString();
                                break;
                            case "Case Summary":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.CaseSummary).ToString();
                                break;
                            case "Body Weight":
                                objSavedLockSetting.Name = "Body_Weight";
                                objSavedLockSetting.NoteType = ((int)NoteType.BodyWeight).ToString();
                                break;
                            case "Consultation":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.Consultation).ToString();
                                break;
                            case "Occlusal Dental Chart":
                                objSavedLockSetting.Name = "Dental_Chart";
                                objSavedLockSetting.NoteType = ((int)NoteType.OcclusalDentalChart).ToString();
                                break;
                            case "Bone And Soft Tissue Chart":
                                objSavedLockSetting.Name = "Bone_Soft_Tissue_Chart";
                                objSavedLockSetting.NoteType = ((int)NoteType.BoneSoftTissueChart).ToString();
                                break;
                            case "Discharge Summary":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.DischargeSummary).ToString();
                                break;
                            case "Recheck":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.Recheck).ToString();
                                break;
                            case "Master Problem List":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.MasterProblemList).ToString();
                                break;
                            case "Hospital Flowsheet and Notes":
                                objSavedLockSetting.Name = "Notes";
                                objSavedLockSetting.NoteType = ((int)NoteType.HospitalFlowsheetandNotes).ToString();
                                break;
                            default:
                                break;
                        }
                        objPracticeSetting.LockSetting.Add(objSavedLockSetting);
                    }

                    // The current user is recorded as both creator and modifier on the practice
                    // details and on the setting itself.
                    objPracticeSetting.PracticeDetails.CreatedBy = this.currentUser.CurrentUser.ID;
                    objPracticeSetting.PracticeDetails.ModifiedBy = this.currentUser.CurrentUser.ID;
                    objPracticeSetting.CreatedBy = this.currentUser.CurrentUser.ID;
                    objPracticeSetting.ModifiedBy = this.currentUser.CurrentUser.ID;

                    var  response = APIHelper<Objects.Proxies.ResponseProxy>
                  .PostJsonAsync(ServiceRouteData
                      .App
                      .Common
                      .Settings
                      .SAVE_PRACTICE_CONFIGURATION, objPracticeSetting,
                      SourceIdenfifier.Angular);

                    // Same status parsing as Reset: error-like statuses alert and re-enable Save,
                    // while OK reapplies the user setting and navigates home in the same steps as
                    // CancelPreInstaller.
                    ResponseProxyStatus respStatus = ResponseProxyStatus.Error;
                    Enum.TryParse(response.Message, out respStatus);
                    switch (respStatus)
                    {
                        case ResponseProxyStatus.Error:
                        case ResponseProxyStatus.NoContent:
                        case ResponseProxyStatus.Expcetion:
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            view.btnSave.IsEnabled = true;
                            break;
                        case ResponseProxyStatus.OK:
                            this.UserSetting(currentUser);
                            AppHelper.LoadView(new MainViewModel());
                            AppHelper.SetHomePageReturnButton(true);
                            AppHelper.SetContentPageReturnButton(false);
                            ((Main)System.Windows.Application.Current.MainWindow).ShowHomePage();
                            break;
                    }

                    CommonResource.RemoveCursor();
                    view.btnSave.IsEnabled = true;

                }
                // Reached after a failed validation as well as after a post, so the loader shown
                // at the start is hidden on both paths.
                HideChildFormLoader();
            },
            () =>
            {
                OnError();
            }
           );
        }


        #region Email Validation
        /// <summary>
        /// Returns an empty string when the address passes and a message ready to show otherwise;
        /// pEmailType is inserted into that message, so "Practice Contact Email" yields "Invalid
        /// Practice Contact Email address." for a badly formed value.
        /// </summary>
        private string ValidateEmail(string pEmailAddress, string pEmailType)
        {
            if (!string.IsNullOrEmpty(pEmailAddress))
            {
                // The pattern needs a local part of letters, digits, underscore, dot or hyphen,
                // then an @, at least one label ending in a dot, then a closing run of letters or
                // digits; text with no dot after the @ fails.
                string rex = @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$";
                if (!Regex.IsMatch(pEmailAddress, rex))
                {
                    return "Invalid " + pEmailType + " address.";
                }
            }
            else
            {
                return "Please enter an " + pEmailType + " address.";
            }
            return string.Empty;
        }
        #endregion Email Validation
        #endregion savepreinstaller
    }
}
