/*
 * Drives a role-permission editing screen that fetches one role's per-screen permission rows from
 * the PHP service, reshapes them into grid rows, and posts edited rows back. Assigning a positive
 * RoleID or RoleAccessValue triggers listRolepermission, which builds the rows and publishes them
 * through RolePermission. Update turns those rows into save models and posts them in one request.
 * It then reloads the rows, refreshes the signed-in user's cached permissions in
 * Application.Current.Properties, and returns to the home page. Cancel, Delete and Update do their
 * work in the second callback of DoGenericWork, between ShowChildFormLoader and
 * HideChildFormLoader.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using System.Windows.Input;
using EVVETIA.Win.Views;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Classes;
using EVVETIA.Objects.Proxies;

namespace EVVETIA.Win.ViewModels
{
    public class RolePermissionViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Captured once at construction from AppHelper.GetCurrentUserSetting(). listRolepermission
        /// reads its CurrentUser.Permissions to set the per-row IsAdd/IsEdit/IsDelete flags, and
        /// UpadteRolePermission reads its CurrentUser.RoleBitValue.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public ListCommonIdModel Rolelist { get; private set; }

        public List<CommonIdModel> RolePermissionlist { get; private set; }

        /// <summary>
        /// Grid rows for the loaded role, assigned by listRolepermission and read by Update. It
        /// stays null until a role has been loaded, and Update treats that null as "no role
        /// chosen".
        /// </summary>
        public List<ScreenRolePermissionModel> RolePermission { get; set; }

        private DelegateCommand _loadedCommand;
        private DelegateCommand _CancelCommand;
        /// <summary>
        /// Backing field for SaveCommand, which runs Update; like the other command fields, it is
        /// created on first access.
        /// </summary>
        private DelegateCommand<ScreenRolePermissionModel> _Edit;
        private DelegateCommand<ScreenRolePermissionModel> _DeletedCommand;


        private int _roleID;
        private int _RoleAccessValue;
        #region public Int prop


        /// <summary>
        /// Setting a value above zero loads that role's rows at once. With no internet, a notice is
        /// shown and nothing is loaded. Zero or a negative value only raises the change
        /// notification. Update stamps this value as RoleBitValue on every saved row.
        /// </summary>
        public int RoleID
        {
            get { return _roleID; }
            set
            {
                _roleID = value;
                OnPropertyChanged("RoleID");
                if (RoleID > 0)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    listRolepermission(RoleID);
                }
            }
        }
        /// <summary>
        /// Passes its own value to listRolepermission as the role id, so the grid shows rows for
        /// that value. RoleID is left unchanged, so Update still saves under RoleID.
        /// </summary>
        public int RoleAccessValue
        {
            get { return _RoleAccessValue; }
            set
            {
                _RoleAccessValue = value;
                OnPropertyChanged("RoleAccessValue");
                if (RoleAccessValue > 0)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    listRolepermission(RoleAccessValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds display rows from the service result, publishes them through RolePermission, and
        /// also returns them. The grid is hidden at the start; in this class, only a successful
        /// Delete sets it visible again.
        /// </summary>
        private List<ScreenRolePermissionModel> listRolepermission(int pRoleID)
        {
            _RolePermissions view = (_RolePermissions)View;
            view.rgvRolePermission.Visibility = Visibility.Hidden;
            List<ScreenRolePermissionModel> newPermissionList = new List<ScreenRolePermissionModel>();
            List<ScreenRolePermissionModel> PermissionList = new List<ScreenRolePermissionModel>();
            dynamic clientRequestList = new System.Dynamic.ExpandoObject();
            clientRequestList.RoleId = pRoleID;
            // The result is used directly as a list, so the call completes before the rows are
            // built.
            PermissionList = APIHelper<List<ScreenRolePermissionModel>>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_SCREENROLE_PERMISSION_BYROLEID, SourceIdenfifier.PHP, clientRequestList);
            if (PermissionList.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                foreach (var s in PermissionList)
                {
                    ScreenRolePermissionModel newscreenpermissionModel = new ScreenRolePermissionModel();
                    // These three flags come from the signed-in user's entry for the
                    // "_RolePermissions" screen, not from the fetched row. Every row therefore
                    // gets the same IsAdd, IsEdit and IsDelete values.
                    newscreenpermissionModel.IsAdd = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_RolePermissions").AddRecord);
                    newscreenpermissionModel.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_RolePermissions").EditRecord);
                    newscreenpermissionModel.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_RolePermissions").DeleteRecord);
                    newscreenpermissionModel.PermissionID = s.PermissionID;
                    newscreenpermissionModel.RoleBitValue = s.RoleBitValue;
                    newscreenpermissionModel.Scree_ID = s.Scree_ID;
                    newscreenpermissionModel.IsVisibility = Visibility.Visible;
                    // A row with screen id 9 stays visible only when the loaded role is 1 or 2;
                    // for any other role it is hidden.
                    if (newscreenpermissionModel.Scree_ID == 9)
                    {
                        if (pRoleID == 2 || pRoleID == 1)
                        {
                            newscreenpermissionModel.IsVisibility = Visibility.Visible;
                        }
                        else
                        {
                            newscreenpermissionModel.IsVisibility = Visibility.Hidden;
                        }
                    }
                    newscreenpermissionModel.ScreenName = s.ScreenName;
                    newscreenpermissionModel.DisplayName = s.DisplayName;
                    // Each fetched flag is reduced to 0 or 1, with any nonzero value becoming 1.
                    // For example, AddRecord 4 becomes 1. Update later maps each 1 back to the
                    // row's RoleAccessValue.
                    if (s.AddRecord == 0)
                    { newscreenpermissionModel.AddRecord = 0; }
                    else { newscreenpermissionModel.AddRecord = 1; }
                    if (s.EditRecord == 0)
                    { newscreenpermissionModel.EditRecord = 0; }
                    else { newscreenpermissionModel.EditRecord = 1; }
                    if (s.ViewRecord == 0)
                    { newscreenpermissionModel.ViewRecord = 0; }
                    else { newscreenpermissionModel.ViewRecord = 1; }
                    if (s.DeleteRecord == 0)
                    { newscreenpermissionModel.DeleteRecord = 0; }
                    else { newscreenpermissionModel.DeleteRecord = 1; }
                    // Report is always written as 0, here and in Update.
                    newscreenpermissionModel.Report = 0;

                    // IsEnabledOnly is true for roles 2 and 128. For every other role it is true
                    // except on the "_ListPracticeUsers" row. For example, role 3 gives false on
                    // that row and true on all others.
                    if (pRoleID == 2 || pRoleID == 128)
                    {
                        newscreenpermissionModel.IsEnabledOnly = true;
                    }
                    else if (newscreenpermissionModel.ScreenName != "_ListPracticeUsers")
                    {
                        newscreenpermissionModel.IsEnabledOnly = true;
                    }
                    else
                    {
                        newscreenpermissionModel.IsEnabledOnly = false;

                    }

                    newscreenpermissionModel.RoleAccessValue = s.RoleAccessValue;
                    // "_MyAcount" rows are never added. The "_RolePermissions" row is kept only
                    // for roles 1 and 2.
                    if (pRoleID == 1 || pRoleID == 2)
                    {
                        if (newscreenpermissionModel.ScreenName != "_MyAcount")
                        {
                            newPermissionList.Add(newscreenpermissionModel);
                        }
                    }
                    else
                    {
                        if ((newscreenpermissionModel.ScreenName != "_RolePermissions") && (newscreenpermissionModel.ScreenName != "_MyAcount"))
                        {
                            newPermissionList.Add(newscreenpermissionModel);
                        }
                    }

                }
            }
            else
            {
                // On an empty result, RolePermission becomes an empty list rather than null, so a
                // later Update stops at its Count check without showing a message.
                TotalCount = "No record was found.";
                ShowandHide = false;
            }
            RolePermission = newPermissionList;
            OnPropertyChanged("RolePermission");
            return newPermissionList;
        }
        /// <summary>
        /// Sends RoleBitValue 0 to the role endpoint and returns its result, which the constructor
        /// stores in Rolelist for the role dropdown.
        /// </summary>
        private ListCommonIdModel BindRoles()
        {
            int RoleId = 0;
            dynamic clientRequestList = new System.Dynamic.ExpandoObject();
            clientRequestList.RoleBitValue = RoleId;
            return APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_ROLE_PRACTICEUSERS, SourceIdenfifier.PHP, clientRequestList);
        }
        /// <summary>
        /// Makes no service call of its own; it returns the dropdown items from
        /// CommonResource.BindRolePermissionDropDown.
        /// </summary>
        private List<CommonIdModel> BindPermisionList()
        {
            ListCommonIdModel response = new ListCommonIdModel();
            dynamic clientRequestList = new System.Dynamic.ExpandoObject();
            return CommonResource.BindRolePermissionDropDown();
        }
        /// <summary>
        /// Fills both dropdown sources during construction, before the view binds to them. The
        /// passed model is not stored.
        /// </summary>
        public RolePermissionViewModel(ScreenRolePermissionModel newScreenRolePermissionModel)
        {
            Rolelist = BindRoles();
            RolePermissionlist = BindPermisionList();
        }
        /// <summary>
        /// Leaves Rolelist and RolePermissionlist null, because neither binding method runs.
        /// </summary>
        public RolePermissionViewModel() { }
        public DelegateCommand CancelCommand
        {
            get
            {
                return this._CancelCommand ?? (this._CancelCommand = new DelegateCommand(this.Cancel));
            }
        }

        /// <summary>
        /// Leaves the screen for the home page. It checks the connection, loads MainViewModel,
        /// shows the home return button and hides the content return button, then calls
        /// ShowHomePage on the Main window. A wait cursor is held from the start of navigation
        /// until RemoveCursor.
        /// </summary>
        private void Cancel()
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            }, () =>
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                Mouse.OverrideCursor = Cursors.Wait;
                AppHelper.LoadView(new MainViewModel());
                AppHelper.SetHomePageReturnButton(true);
                AppHelper.SetContentPageReturnButton(false);
                (System.Windows.Application.Current.MainWindow as Main).ShowHomePage();
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            }, OnError);
            return;
        }

        /// <summary>
        /// Clears the stored form data before loading a fresh view model, so ViewLoaded later hands
        /// null to View.Display.
        /// </summary>
        private void AddViewModel()
        {
            AppHelper.SetFormData(null);
            AppHelper.LoadView(new RolePermissionViewModel(null));
        }

        /// <summary>
        /// Stores the selected row as form data first, so ViewLoaded on the new view passes this
        /// row to View.Display.
        /// </summary>
        private void UserSelected(ScreenRolePermissionModel context)
        {
            AppHelper.SetFormData(context);
            AppHelper.LoadView(new RolePermissionViewModel(context));
        }
        public DelegateCommand<ScreenRolePermissionModel> GridItemDeleteCommand
        {
            get
            {
                // The can-execute predicate always returns true, so the command is never disabled
                // by this view model.
                return _DeletedCommand ?? (_DeletedCommand = new DelegateCommand<ScreenRolePermissionModel>(Delete, arg => true));
            }
        }


        /// <summary>
        /// Deletes one row by its PermissionID, recording the current user's ID as ModifiedBy,
        /// after a ConfirmReset prompt that shows the row's DisplayName. On SUCCESSFUL it reloads
        /// rows for RoleID and shows the grid. BUSINESS_ERROR, NO_RECORD and FAILED each show the
        /// same generic error. Any other status shows nothing.
        /// </summary>
        private void Delete(ScreenRolePermissionModel context)
        {
            _RolePermissions view = (_RolePermissions)View;
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            }, () =>
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                dynamic clientRequestList = new System.Dynamic.ExpandoObject();
                clientRequestList.RolePermissionId = context.PermissionID;
                clientRequestList.ModifiedBy = currentUser.CurrentUser.ID;
                if (context != null)
                {
                    // If the prompt is declined, nothing is sent, and only the wait cursor and the
                    // loader are cleared.
                    if (ConfirmReset(context.DisplayName, false))
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        var Response = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.DELETE_ROLE_PERMISSIONID, SourceIdenfifier.PHP, clientRequestList);
                        ResponseProxyStatus result = ResponseProxyStatus.BUSINESS_ERROR;
                        // When Message does not parse, TryParse sets result to the enum's zero
                        // value, replacing the BUSINESS_ERROR it was given above.
                        Enum.TryParse(Response.Message, out result);
                        switch (result)
                        {
                            case ResponseProxyStatus.BUSINESS_ERROR: AlertConfirm("An error occurred while processing your request. Please try again.", "", false); break;
                            case ResponseProxyStatus.SUCCESSFUL:
                                RolePermission = listRolepermission(RoleID);
                                OnPropertyChanged("RolePermission");
                                view.rgvRolePermission.Visibility = Visibility.Visible;
                                break;
                            case ResponseProxyStatus.NO_RECORD: AlertConfirm("An error occurred while processing your request. Please try again.", "", false); break;
                            case ResponseProxyStatus.FAILED: AlertConfirm("An error occurred while processing your request. Please try again.", "", false); break;
                            default: break;
                        }
                    }
                    CommonResource.RemoveCursor();
                }

                HideChildFormLoader();
                return;
            }, OnError);
            return;
        }
        /// <summary>
        /// Validates and saves every row of the loaded role in one post. On success it reloads the
        /// rows, refreshes the signed-in user's permissions and navigates home. Each error path
        /// that shows a message also re-enables btnSave and clears the cursor and loader.
        /// </summary>
        public void Update(ScreenRolePermissionModel context)
        {

            _RolePermissions view = (_RolePermissions)View;

            ShowChildFormLoader();
            DoGenericWork(() =>
            {

            }, () =>
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                // A null RolePermission means no role has been loaded yet, so the user is asked
                // for a role name and focus moves to the role combo box.
                if (RolePermission == null)
                {
                    frmAllertConfirmFor_OK roleAlert = new frmAllertConfirmFor_OK("EVVETIA Notice", "A Role Name is required.", false);
                    roleAlert.ShowDialog();
                    view.rcbRoleName.Focus();
                    CommonResource.RemoveCursor();
                    view.btnSave.IsEnabled = true;
                    HideChildFormLoader();
                    return;
                }
                if (view == null) return;
                // Save stays disabled while the request runs, which prevents a second click from
                // starting another save.
                view.btnSave.IsEnabled = false;
                Mouse.OverrideCursor = Cursors.Wait;
                // An empty row list, for example from a role with no records, ends the save here
                // with no message.
                if (RolePermission.Count == 0)
                {
                    HideChildFormLoader();
                    return;
                }
                // A RoleID of zero takes the else branch below, which shows the same role-name
                // notice as the null check above.
                if (RoleID != 0)
                {
                    List<ScreenRolePermissionModel> PermissionList = new List<ScreenRolePermissionModel>();
                    ScreenRolePermissionModel newscreenpermissionModel = null;
                    foreach (var s in RolePermission)
                    {
                        newscreenpermissionModel = new ScreenRolePermissionModel();
                        // Every saved row takes RoleID as its RoleBitValue, whatever role the row
                        // was fetched for.
                        newscreenpermissionModel.RoleBitValue = RoleID;
                        newscreenpermissionModel.PermissionID = s.PermissionID;
                        newscreenpermissionModel.Scree_ID = s.Scree_ID;
                        newscreenpermissionModel.RoleAccessValue = s.RoleAccessValue;
                        newscreenpermissionModel.Report = 0;
                        newscreenpermissionModel.IsDelete = Visibility.Visible;
                        // Each checked flag is stored as the row's RoleAccessValue, and each
                        // unchecked flag as 0. For example, RoleAccessValue 8 with Add checked and
                        // Edit unchecked gives AddRecord 8 and EditRecord 0.
                        if ((int)s.AddRecord == 0) { newscreenpermissionModel.AddRecord = 0; }
                        else { newscreenpermissionModel.AddRecord = s.RoleAccessValue; }
                        if ((int)s.EditRecord == 0) { newscreenpermissionModel.EditRecord = 0; }
                        else { newscreenpermissionModel.EditRecord = s.RoleAccessValue; }
                        if ((int)s.DeleteRecord == 0) { newscreenpermissionModel.DeleteRecord = 0; }
                        else { newscreenpermissionModel.DeleteRecord = s.RoleAccessValue; }
                        if ((int)s.ViewRecord == 0) { newscreenpermissionModel.ViewRecord = 0; }
                        else { newscreenpermissionModel.ViewRecord = s.RoleAccessValue; }
                        // A row with a nonzero RoleAccessValue but no checked flag aborts the
                        // whole save with a notice naming that row. Nothing is posted, because the
                        // post happens only after the loop. A row whose RoleAccessValue is 0 ends
                        // up with all flags 0 and is saved with RoleAccessValue 0.
                        if (s.RoleAccessValue != 0 && newscreenpermissionModel.AddRecord == 0 && newscreenpermissionModel.EditRecord == 0 && newscreenpermissionModel.DeleteRecord == 0 && newscreenpermissionModel.ViewRecord == 0)
                        {
                            new frmAllertConfirmFor_OK("EVVETIA Notice", s.DisplayName + " : " + "select at least one checkbox.").ShowDialog();
                            view.btnSave.IsEnabled = true;
                            CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }
                        else
                        {
                            if (newscreenpermissionModel.AddRecord == 0 && newscreenpermissionModel.EditRecord == 0 && newscreenpermissionModel.DeleteRecord == 0 && newscreenpermissionModel.ViewRecord == 0) { newscreenpermissionModel.RoleAccessValue = 0; }
                            PermissionList.Add(newscreenpermissionModel);
                        }
                    }
                    // The whole list goes out in one request, so the service receives either every
                    // row or none from this call.
                    ResponseProxy Response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.ScreenRolePermission.SAVE_SCREENROLE_PERMISSION_LIST, PermissionList);
                    ResponseProxyStatus result = ResponseProxyStatus.BUSINESS_ERROR;
                    Enum.TryParse(Response.Message, out result);
                    // SUCCESSFUL falls through to default: it shows no message, and the code below
                    // runs only when the result is not one of the error statuses.
                    switch (result)
                    {
                        case ResponseProxyStatus.BUSINESS_ERROR:
                        case ResponseProxyStatus.NO_RECORD: AlertConfirm("An error occurred while processing your request. Please try again.", "", false); ; view.btnSave.IsEnabled = true; CommonResource.RemoveCursor(); HideChildFormLoader(); return;
                        case ResponseProxyStatus.FAILED: AlertConfirm("An error occurred while processing your request. Please try again.", "", false); view.btnSave.IsEnabled = true; CommonResource.RemoveCursor(); HideChildFormLoader(); return;
                        default: break;
                    }
                    // Rows are reloaded for the saved role before the view model is replaced by
                    // MainViewModel.
                    RolePermission = listRolepermission(RoleID);
                    OnPropertyChanged("RolePermission");

                    AppHelper.LoadView(new MainViewModel());
                    AppHelper.SetHomePageReturnButton(true);
                    AppHelper.SetContentPageReturnButton(false);
                    Main MainView = (System.Windows.Application.Current.MainWindow as Main);
                    // The signed-in user's permission cache is refreshed before ShowHomePage, so
                    // the home page reads permissions fetched after this save.
                    UpadteRolePermission();
                    MainView.ShowHomePage();
                    CommonResource.RemoveCursor();
                }
                else
                {
                    frmAllertConfirmFor_OK lst = new frmAllertConfirmFor_OK("EVVETIA Notice", "A Role Name is required.", false);
                    lst.ShowDialog();
                    view.rcbRoleName.Focus();
                    CommonResource.RemoveCursor();
                    view.btnSave.IsEnabled = true;
                }
                HideChildFormLoader();

                return;
            }, OnError);
            return;
        }
        /// <summary>
        /// Rebuilds the stored user setting. It replaces currentUser.CurrentUser with a new
        /// LogonModel whose Theme defaults to "Windows8Touch", then requests practice settings
        /// using that model's PracticeID. When settings come back, their values are copied onto
        /// currentUser and permissions are fetched for the model's RoleBitValue.
        /// </summary>
        private void UserSetting()
        {
            LogonModel currentUserModel = new LogonModel();
            Guid UserID = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).CurrentUser.ID;
            currentUserModel.Theme = String.IsNullOrEmpty(currentUserModel.Theme) ? "Windows8Touch" : currentUserModel.Theme;
            currentUser.CurrentUser = currentUserModel;

            dynamic UserSettingRequestList = new System.Dynamic.ExpandoObject();
            UserSettingRequestList.clientUserId = currentUser.CurrentUser.PracticeID;
            PracticeSettingModel practiceModel = new PracticeSettingModel();
            practiceModel = APIHelper<PracticeSettingModel>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_PRACTICE_SETTINGS, SourceIdenfifier.PHP, UserSettingRequestList);
            if (practiceModel != null)
            {
                currentUser.WeightUOMID = practiceModel.WeightUOMID;
                currentUser.IsCanineSelected = practiceModel.IsCanineSelected;
                currentUser.DateFormat = practiceModel.DateFormat;
                currentUser.PracticeLogoFilePath = practiceModel.PracticeLogoFilePath;
                currentUser.IsReferringVetAccept = practiceModel.IsReferringVetAccept;
                currentUser.WeightUOMID = practiceModel.WeightUOMID;
                currentUser.TemperatureUOMID = practiceModel.TemperatureUOMID;
                currentUser.IsPlaqueandCalculusIndex = practiceModel.IsPlaqueandCalculusIndex;
                currentUser.IsFESelected = practiceModel.IsFESelected;
                currentUser.IsMobilitySelected = practiceModel.IsMobilitySelected;
                currentUser.IsGISelected = practiceModel.IsGISelected;
                currentUser.IsPDSelected = practiceModel.IsPDSelected;
                currentUser.IsAnestheticLocalDateTime = practiceModel.IsAnestheticLocalDateTime;
                currentUser.IsAbbreviationSearch = practiceModel.IsAbbreviationSearch;
                currentUser.IsMedicalDescriptionSearch = practiceModel.IsMedicalDescriptionSearch;
                currentUser.IsCHSelected = practiceModel.IsCHSelected;
                currentUser.IsPALBRSelected = practiceModel.IsPALBRSelected;
                currentUser.IsGBIBRSelected = practiceModel.IsGBIBRSelected;
                currentUser.IsWorstPDScore = practiceModel.IsWorstPDScore;
                currentUser.IsRADtaken = practiceModel.IsRADtaken;
                currentUser.IsFESelectedTeeth = practiceModel.IsFESelectedTeeth;
                currentUser.IsMobilitySelectedTeeth = practiceModel.IsMobilitySelectedTeeth;
                currentUser.IsCastorID = practiceModel.IsCastorID;
                currentUser.IsDentalChartSettings = practiceModel.IsDentalChartSettings;
                currentUser.WeightUOM = practiceModel.WeightUOM;
                currentUser.TemperatureUOM = practiceModel.TemperatureUOM;
                dynamic PermissionRequestList = new System.Dynamic.ExpandoObject();
                PermissionRequestList.RoleId = currentUser.CurrentUser.RoleBitValue;
                // currentUserModel is the same object assigned to currentUser.CurrentUser above,
                // so these permissions are part of the setting stored below.
                currentUserModel.Permissions = APIHelper<List<ScreenRolePermissionModel>>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_SCREENROLE_PERMISSION_BYROLEID, SourceIdenfifier.PHP, PermissionRequestList);
            }
            // Each key is removed before it is added, because Add on the application's property
            // dictionary throws when the key already exists, while Remove of a missing key does
            // not.
            System.Windows.Application.Current.Properties.Remove("UserSetting");
            System.Windows.Application.Current.Properties.Add("UserSetting", currentUser);
            System.Windows.Application.Current.Properties.Remove("DateTimeFormate");
            System.Windows.Application.Current.Properties.Add("DateTimeFormate", practiceModel.DateFormat);
        }

        /// <summary>
        /// Fetches permissions for the RoleBitValue held in currentUser and writes them onto the
        /// UserSetting object in Application.Current.Properties, which other screens read. The
        /// empty list assigned first is replaced on the next line.
        /// </summary>
        private void UpadteRolePermission()
        {
            dynamic PermissionRequestList = new System.Dynamic.ExpandoObject();
            PermissionRequestList.RoleId = currentUser.CurrentUser.RoleBitValue;
            var permission = APIHelper<List<ScreenRolePermissionModel>>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_SCREENROLE_PERMISSION_BYROLEID, SourceIdenfifier.PHP, PermissionRequestList);
            ((UserSetting)System.Windows.Application.Current.Properties["UserSetting"]).CurrentUser.Permissions = new List<ScreenRolePermissionModel>();
            ((UserSetting)System.Windows.Application.Current.Properties["UserSetting"]).CurrentUser.Permissions = permission;
        }
        /// <summary>
        /// Runs Update through the lazily created command; its can-execute predicate always returns
        /// true.
        /// </summary>
        public DelegateCommand<ScreenRolePermissionModel> SaveCommand
        {
            get
            {
                return this._Edit ?? (this._Edit = new DelegateCommand<ScreenRolePermissionModel>(this.Update, arg => true));
            }
        }

        public DelegateCommand LoadedCommand
        {
            get
            {
                return this._loadedCommand ?? (this._loadedCommand = new DelegateCommand(this.ViewLoaded));
            }
        }

        /// <summary>
        /// Passes the form data stored by AddViewModel or UserSelected to View.Display, and does
        /// nothing while no view is attached.
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
            {
                View.Display(AppHelper.GetFormData());
            }
        }
    }
}
