/*
 * Lists practice users in a grid and runs the add, edit, view-only, delete, activate/deactivate,
 * search and refresh actions on them. listUsers or SearchUsers fetch rows from the user service
 * and rebuild them as local LogonModel copies. Each copy gets per-row button visibilities from the
 * current user's permissions and is published through Users, followed by a "Users" change
 * notification. Every command handler wraps its work in DoGenericWork, shows the child-form loader
 * first and checks internet availability before any request. The manager and director counts and
 * the pIsInActive flag are shared state: loads and searches set them, and delete and
 * activate/deactivate read them when deciding and reloading.
 */
using EVVETIA.Win.Classes;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.User;
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Win.Commands;
using System.Windows.Input;
using System.Windows;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using EVVETIA.Win.Views;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Win.DataInterfaces;

using EVVETIA.Objects.Proxies;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels
{
    class ListUsersViewModel : GenericFormViewModel

    {
        #region Properties

        /// <summary>
        /// Backing fields for the commands below. Each is created on the first read of its property
        /// and then reused, so the view always binds to the same command instance.
        /// </summary>
        private DelegateCommand _addUserViewModelCommand;
        private DelegateCommand<LogonModel> _userSelectedCommand;
        private DelegateCommand<LogonModel> _userDeletedCommand;
        private DelegateCommand<LogonModel> _LogonDeActiveCommand;
        DelegateCommand<LogonModel> _ownerViewCommand;
        private DelegateCommand<object> _userSearchCommand;
        private DelegateCommand<object> _userRefershCommand;
        private DelegateCommand<object> _showInActiveCommand;

        /// <summary>
        /// Each load, search or refresh replaces the whole list rather than editing it in place.
        /// Bindings only see the new list after the explicit OnPropertyChanged("Users") that
        /// follows every assignment. The parameterless constructor leaves it null.
        /// </summary>
        public List<LogonModel> Users { get; private set; }

        private double myValue;
        public double MyValue
        {
            get { return myValue; }
            set
            {
                // Raises the change notification only for a real change. The constructor writes
                // the field directly, so the initial value of 3 is set without a notification.
                if (myValue != value)
                {
                    myValue = value;
                    OnPropertyChanged("MyValue");
                }
            }
        }

        /// <summary>
        /// Initialised when the instance is built, before either constructor body runs, so
        /// listUsers in the constructor can already use the current user's permissions, role, ID
        /// and page-size setting.
        /// </summary>
        private EVVETIA.Objects.Models.Admin.UserSetting currentUser = Helpers.AppHelper.GetCurrentUserSetting();

        #endregion

        #region Constructor

        /// <summary>
        /// The context argument is not used. The list is loaded synchronously here, on the calling
        /// thread, before the view is shown.
        /// </summary>
        public ListUsersViewModel(object context)
        {
            myValue = 3;
            Users = listUsers();
            OnPropertyChanged("Users");
            SetTileViewFocussed(100);
        }

        /// <summary>
        /// Leaves Users null and loads nothing; only the commands are usable until something
        /// assigns Users.
        /// </summary>
        public ListUsersViewModel()
        {
        }

        #endregion

        #region Commands

        /// <summary>
        /// Built with the parameterless DelegateCommand, unlike the row commands, because adding a
        /// user needs no grid item.
        /// </summary>
        public ICommand AddItemCommand
        {
            get
            {
                if (_addUserViewModelCommand == null)
                {
                    _addUserViewModelCommand = new DelegateCommand(AddUserViewModel);
                }
                return _addUserViewModelCommand;
            }
        }

        public DelegateCommand<LogonModel> GridItemEditCommand
        {
            get
            {
                // The can-execute delegate returns true, so the command never disables its button.
                // Row button visibility is controlled instead by the IsEdit and related flags set
                // in listUsers and SearchUsers.
                return _userSelectedCommand ?? (_userSelectedCommand = new DelegateCommand<LogonModel>(this.UserSelected, (arg) => { return true; }));
            }
        }

        public DelegateCommand<LogonModel> GridItemDeleteCommand
        {
            get
            {
                return _userDeletedCommand ?? (_userDeletedCommand = new DelegateCommand<LogonModel>(this.DeleteUser, (arg) => { return true; }));
            }
        }
        public DelegateCommand<LogonModel> GridItemDeActiveCommand
        {
            get
            {
                return _LogonDeActiveCommand ?? (_LogonDeActiveCommand = new DelegateCommand<LogonModel>(this.DeActivate, (arg) => { return true; }));
            }
        }

        /// <summary>
        /// Typed as object so the XAML can bind it with a CommandParameter of any type. SearchUser
        /// expects that parameter to be the WrapPanel holding the search box and the inactive
        /// checkbox.
        /// </summary>
        public object SearchUserCommand
        {
            get
            {
                return _userSearchCommand ?? (_userSearchCommand = new DelegateCommand<object>(SearchUser, (arg) => { return true; }));
            }
        }
        public object RefershUserCommand
        {
            get
            {
                return _userRefershCommand ?? (_userRefershCommand = new DelegateCommand<object>(RefershUser, (arg) => { return true; }));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Opens the user form empty: both the stored form data and the new PracticeUsersViewModel
        /// get null, whereas UserSelected passes the chosen row.
        /// </summary>
        private void AddUserViewModel()
        {
            ShowChildFormLoader();
            base.DoGenericWork
            (
                () => { },
                () =>
                {
                    // Checked first so that no view switch or request is attempted offline. The
                    // loader is hidden here because this branch skips the hide at the end of the
                    // other branch.
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        AppHelper.SetFormData(null);
                        AppHelper.LoadView(new PracticeUsersViewModel(null));
                        EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    }
                },
                base.OnError
            );
        }

        /// <summary>
        /// Maps a role value to a display name by testing flags in a fixed order and returning the
        /// first match, so order decides the result when several flags are set. For example, a
        /// value containing both the PracticeDirector and Receptionist flags yields "Practice
        /// Director". If no check matches, the empty string is returned and the row's role name is
        /// blank.
        /// </summary>
        string GetRoleName(int roleBitValue)
        {
            string rolename = string.Empty;

            // A check passes only when every bit of the flag is present in the value. The counts
            // in listUsers and SearchUsers differ: they need the value to equal the role exactly.
            if ((roleBitValue & (int)EVVETIARoles.PracticeDirector) == (int)EVVETIARoles.PracticeDirector)
            {
                rolename = "Practice Director";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.PracticeManager) == (int)EVVETIARoles.PracticeManager)
            {
                rolename = "Practice Manager";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.PracticeVeterianarian) == (int)EVVETIARoles.PracticeVeterianarian)
            {
                rolename = "Practice Veterinarian";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.Receptionist) == (int)EVVETIARoles.Receptionist)
            {
                rolename = "Receptionist";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.ReferringVeterianarian) == (int)EVVETIARoles.ReferringVeterianarian)
            {
                rolename = "Referring Veterinarian";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.SystemAdministrator) == (int)EVVETIARoles.SystemAdministrator)
            {
                rolename = "System Administrator";
                return rolename;
            }

            if ((roleBitValue & (int)EVVETIARoles.VeterianaryTechnician) == (int)EVVETIARoles.VeterianaryTechnician)
            {
                rolename = "Veterinary Technician";
                return rolename;
            }

            return rolename;
        }


        /// <summary>
        /// These counts are set in listUsers and SearchUsers, from the unfiltered server result, so
        /// DeleteUser's last-manager and last-director checks use the counts from the most recent
        /// load or search.
        /// </summary>
        int pPracticeManagercount, pPracticeDirectorcount;
        /// <summary>
        /// Fetches users of the requested active or inactive kind for the logged-in user, sorts
        /// them and returns fresh LogonModel rows with display flags and a role name. It also
        /// resets the manager and director counts, TotalCount, ShowandHide and the recent-records
        /// banner. Callers must assign Users from the result and raise the change notification
        /// themselves. Application.Current.Properties must hold "UserID" and "PracticeID" as Guid
        /// strings, or the Guid constructor throws.
        /// </summary>
        private List<LogonModel> listUsers(bool IsInActive = false)
        {
            List<LogonModel> users = new List<LogonModel>();

            dynamic apiparams = new System.Dynamic.ExpandoObject();
            apiparams.isInActive = IsInActive;
            apiparams.loginUser = Application.Current.Properties["UserID"].ToString();
            // The request carries the inactive flag and the logged-in user's ID string. The result
            // must not be null for the sort below.
            users = APIHelper<List<LogonModel>>.GetJsonAsync(ServiceRouteData.App.User.GETALL_USER, SourceIdenfifier.DesktopApp, apiparams);
            // Sorting by last name then first name happens before the rows are copied, so the
            // returned list keeps that order after the filtering below removes rows.
            users = users.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToList();
            // Exact equality counts only users whose value is that single role. A user whose value
            // combines PracticeManager with another flag is not counted, though GetRoleName still
            // labels them "Practice Manager".
            pPracticeManagercount = users.Count(c => c.RoleBitValue == (int)EVVETIARoles.PracticeManager);
            pPracticeDirectorcount = users.Count(c => c.RoleBitValue == (int)EVVETIARoles.PracticeDirector);

            List<LogonModel> objUsers = new List<LogonModel>();
            // The empty and non-empty cases are decided on the server count, before the filtering
            // below. A result holding only administrators or the logged-in user therefore yields
            // an empty list with ShowandHide still true.
            if (users.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                foreach (LogonModel obj in users)
                {
                    LogonModel objuser = new LogonModel();
                    // Each permission lookup searches the current user's list for the
                    // "_ListPracticeUsers" entry, so that entry must exist. These first two
                    // assignments are overwritten in both branches below.
                    objuser.IsEdit = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").EditRecord);
                    objuser.IsDelete = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").DeleteRecord);
                    // Inactive rows show only the Activate button. Active rows get edit, delete
                    // and report visibility from the permission entry. They show Deactivate only
                    // when the logged-in user's role equals PracticeDirector, PracticeManager or
                    // SystemAdministrator exactly.
                    if (!obj.IsActive)
                    {
                        objuser.IsEdit = Visibility.Collapsed;
                        objuser.IsDelete = Visibility.Collapsed;
                        objuser.IsReport = Visibility.Collapsed;
                        objuser.IsShowDeActive = Visibility.Collapsed;
                        objuser.IsShowActive = Visibility.Visible;
                    }
                    else
                    {
                        objuser.IsDelete = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").DeleteRecord);
                        objuser.IsEdit = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").EditRecord);
                        objuser.IsReport = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").ViewRecord);
                        objuser.IsShowDeActive = (currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeDirector ||
                                              currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeManager ||
                                              currentUser.CurrentUser.RoleBitValue == UserRoles.SystemAdministrator) ? Visibility.Visible : Visibility.Collapsed;
                        objuser.IsShowActive = Visibility.Collapsed;
                    }
                    // The row is a new object copied field by field, so any field not assigned
                    // here keeps whatever a new LogonModel holds. Edits to these rows do not touch
                    // the server list.
                    objuser.ID = obj.ID;
                    objuser.FirstName = obj.FirstName;
                    objuser.LastName = obj.LastName;
                    objuser.Password = obj.Password;
                    objuser.RoleBitValue = obj.RoleBitValue;
                    objuser.PracticeID = obj.PracticeID;
                    objuser.Email = obj.Email;
                    objuser.PracticeName = obj.PracticeName;
                    objuser.Title = obj.Title;
                    objuser.RoleName = GetRoleName(obj.RoleBitValue);
                    Guid loginUserId = new Guid(Application.Current.Properties["UserID"].ToString());
                    // Administrator accounts and the logged-in user's own account are left out of
                    // the grid, although both were already counted above.
                    if (objuser.RoleBitValue != (int)UserRoles.SystemAdministrator && objuser.ID != loginUserId)
                        objUsers.Add(objuser);
                }
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;
            }

            // Page size comes from the current user's setting unless the practice settings lookup
            // returns a record, which then wins. With 25 in the user setting and 50 in the
            // practice setting, the banner reads "Displaying 50 recent records."
            int PageSize = 0;
            PageSize = currentUser.NumberOFCount;

            PracticeSettingModel user = new PracticeSettingModel();
            user = CommonResource.GetPracticeSettingsById(new Guid(Application.Current.Properties["PracticeID"].ToString()));
            if (user != null)
            {
                PageSize = user.NumberOFCount;
            }

            TotalDisplayingRecentRecords = "Displaying " + PageSize.ToString() + " recent records.";
            DisplayingRecentRecordsShowandHide = true;

            return objUsers;
        }
        /// <summary>
        /// Remembers the inactive toggle last applied through InActiveCommand. Delete and
        /// activate/deactivate reload with it, while search and refresh read the checkbox directly
        /// and leave this flag unchanged.
        /// </summary>
        bool pIsInActive = false;
        /// <summary>
        /// Opens the user form for editing. The clicked row, the local copy built by listUsers or
        /// SearchUsers, is passed as both the stored form data and the view-model context.
        /// </summary>
        void UserSelected(LogonModel context)
        {
            ShowChildFormLoader();
            base.DoGenericWork
            (
                () => { },
                () =>
                {
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        // The wait cursor is cleared by RemoveCursor after LoadView returns, so it
                        // covers the view switch.
                        Mouse.OverrideCursor = Cursors.Wait;
                        AppHelper.SetFormData(context);
                        AppHelper.LoadView(new PracticeUsersViewModel(context));
                        EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    }
                },
                base.OnError
            );
        }

        /// <summary>
        /// Refuses to delete the logged-in user, a role value of exactly 1, or the last counted
        /// manager or director. Otherwise it asks for confirmation, posts the delete and reloads on
        /// success.
        /// </summary>
        void DeleteUser(LogonModel context)
        {
            ShowChildFormLoader();
            base.DoGenericWork
             (
                 () => { },
                 () =>
                 {
                     if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                     {
                         HideChildFormLoader();
                         EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                     }
                     else
                     {
                         Mouse.OverrideCursor = Cursors.Wait;

                         // Comparing against the current user's ID keeps users from deleting their
                         // own account. That case falls to the else branch and shows the
                         // name-based message.
                         if (context.ID != currentUser.CurrentUser.ID)
                         {
                             if (context.RoleBitValue == 1)
                             {
                                 // Each early return hides the cursor and loader itself because it
                                 // skips the shared cleanup at the end of this branch.
                                 AlertConfirm("This User cannot be deleted.", "", false);
                                 EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                                 HideChildFormLoader();
                                 return;
                             }

                             // Blocks the delete when RoleBitValue is 128 and the last load or
                             // search counted at most one account with the manager role. Value 2 is
                             // checked the same way against the director count.
                             if (context.RoleBitValue == 128 && pPracticeManagercount <= 1)
                             {
                                 AlertConfirm("This User cannot be deleted.", "", false);
                                 EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                                 HideChildFormLoader();
                                 return;
                             }

                             if (context.RoleBitValue == 2 && pPracticeDirectorcount <= 1)
                             {
                                 AlertConfirm("This User cannot be deleted.", "", false);
                                 EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                                 HideChildFormLoader();
                                 return;
                             }

                             // Declining the confirmation sends nothing and falls through to the
                             // cleanup below.
                             if (ConfirmDelete("record"))
                             {
                                 // Only the row ID, the modifying user's ID and the role value are
                                 // sent with the delete request.
                                 LogonModel pUsers = new LogonModel()
                                 {
                                     ID = context.ID,
                                     ModifiedBy = currentUser.CurrentUser.ID,
                                     RoleBitValue = context.RoleBitValue
                                 };
                                 var response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.DELETE_USER, pUsers, SourceIdenfifier.DesktopApp, null, SourceIdenfifier.FileHandler);
                                 ResponseProxyStatus status = ResponseProxyStatus.DB_CompleteFailure;
                                 // The status is read by parsing the response's Message text as a
                                 // ResponseProxyStatus name. A status not listed in the switch
                                 // shows no alert and leaves the grid unchanged.
                                 System.Enum.TryParse(response.Message, out status);
                                 switch (status)
                                 {
                                     case ResponseProxyStatus.Success:
                                         {
                                             AlertConfirm("Record deleted.", string.Empty, false);
                                             // Reloads with the last toggle state, not the
                                             // checkbox or any search text, so a search result
                                             // view is replaced by the full list of that kind.
                                             Users = listUsers(pIsInActive);
                                             OnPropertyChanged("Users");
                                             CommonResource.RemoveCursor();
                                             break;
                                         }
                                     case ResponseProxyStatus.DB_CompleteFailure:
                                     case ResponseProxyStatus.InternalError:
                                     case ResponseProxyStatus.Error:
                                         {
                                             AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                             CommonResource.RemoveCursor();
                                             break;
                                         }
                                     case ResponseProxyStatus.Referenced_Deleted:
                                         {
                                             AlertConfirm("This user is in use and cannot be deleted.", "", false);
                                             CommonResource.RemoveCursor();
                                             break;
                                         }
                                 }
                             }
                         }
                         else
                         {
                             AlertConfirm(context.FullName + " cannot be deleted. ", "", false);
                         }

                         // Runs after the self-delete message, a declined confirmation and each
                         // handled status, so the loader is closed on each path that reaches here.
                         CommonResource.RemoveCursor();
                         HideChildFormLoader();
                     }
                 },
                 base.OnError
             );
        }

        /// <summary>
        /// Switches a user between active and inactive. The label and the request flag both come
        /// from the row's IsShowActive, which listUsers and SearchUsers set to Visible exactly for
        /// inactive users. An inactive row is therefore offered "activate" and an active row
        /// "deactivate".
        /// </summary>
        void DeActivate(LogonModel context)
        {
            ShowChildFormLoader();
            base.DoGenericWork
            (
                () => { },
                () =>
                {
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        string activateDeactivateString = null;
                        Mouse.OverrideCursor = Cursors.Wait;
                        // A null row skips the confirmation and the request, and only the loader
                        // is hidden.
                        if (context != null)
                        {
                            if (context.IsShowActive == Visibility.Visible)
                            {
                                activateDeactivateString = "Activate";
                            }
                            else
                            {
                                activateDeactivateString = "Deactivate";
                            }
                            if (ConfirmDeActivate(context.FullName, activateDeactivateString.ToLower()))
                            {
                                InputParamsUser p = new InputParamsUser();
                                p.UserId = context.ID;
                                // The flag is true when the row was built as inactive, so it
                                // reports the row's current state as shown in the grid. The
                                // service receives it together with the user and modifier IDs.
                                p.IsInActive = (context.IsShowActive == Visibility.Visible) ? true : false;
                                p.Modifiedby = currentUser.CurrentUser.ID;
                                var response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.INACTIVE_VET, p, SourceIdenfifier.DesktopApp, null, SourceIdenfifier.FileHandler);
                                ResponseProxyStatus status = ResponseProxyStatus.DB_CompleteFailure;
                                System.Enum.TryParse(response.Message, out status);
                                switch (status)
                                {
                                    case ResponseProxyStatus.Success:
                                        {
                                            // Appending "d" to the lowered label gives "Record
                                            // activated successfully." or "Record deactivated
                                            // successfully."
                                            AlertConfirm("Record " + activateDeactivateString.ToLower() + "d successfully.", string.Empty, false);
                                            // Reloads with pIsInActive, the same rule as after a
                                            // delete, so the grid reflects the new state within
                                            // the last chosen kind.
                                            Users = listUsers(pIsInActive);
                                            OnPropertyChanged("Users");
                                            CommonResource.RemoveCursor();
                                            break;
                                        }

                                    case ResponseProxyStatus.DB_CompleteFailure:
                                    case ResponseProxyStatus.InternalError:
                                    case ResponseProxyStatus.Error:
                                        {
                                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                            CommonResource.RemoveCursor();
                                            break;
                                        }
                                    case ResponseProxyStatus.Referenced_Active:
                                        {
                                            AlertConfirm("Cannot delete this Patient with a Medical History.\n Delete all of the Medical History,then retry deleting this Patient.", "", false);
                                            CommonResource.RemoveCursor();
                                            break;
                                        }
                                }
                            }
                            CommonResource.RemoveCursor();
                        }
                        HideChildFormLoader();
                    }
                },
                base.OnError
            );
        }

        /// <summary>
        /// Bound to the inactive toggle. ShowInActiveClient casts its parameter to ToggleButton, so
        /// the binding must pass that control.
        /// </summary>
        public object InActiveCommand
        {
            get
            {
                return _showInActiveCommand ?? (_showInActiveCommand = new DelegateCommand<object>(ShowInActiveClient, (arg) => { return true; }));
            }
        }

        void ShowInActiveClient(object IsInActive)
        {
            ShowChildFormLoader();
            base.DoGenericWork
            (
                () => { },
                () =>
                {
                    if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        // IsChecked.Value throws when the toggle is indeterminate, since IsChecked
                        // is then null. The value is kept in pIsInActive so later deletes and
                        // activations reload the same kind of list.
                        pIsInActive = ((ToggleButton)IsInActive).IsChecked.Value;
                        Users = listUsers(pIsInActive);
                        OnPropertyChanged("Users");
                        SetTileViewFocussed(100);
                        HideChildFormLoader();
                    }
                },
                base.OnError
            );
        }

        /// <summary>
        /// Expects the WrapPanel containing the controls named "SearchAutoCompleteBox" and
        /// "chkInActive". FindName resolves both through the panel's name scope.
        /// </summary>
        void SearchUser(object searchText)
        {
            ShowChildFormLoader();
            base.DoGenericWork
             (
                 () => { },
                 () =>
                 {
                     if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                     {
                         HideChildFormLoader();
                         EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                     }
                     else
                     {
                         Mouse.OverrideCursor = Cursors.Wait;
                         WrapPanel sp = searchText as WrapPanel;
                         var atext = (sp.FindName("SearchAutoCompleteBox") as RadWatermarkTextBox);
                         // When the search box is not found, nothing is searched and Users stays
                         // as it was.
                         if (atext != null)
                         {
                             bool isInActive = (sp.FindName("chkInActive") as CheckBox).IsChecked.Value;
                             Users = SearchUsers(atext.Text.Trim(), isInActive);
                             // ShowandHide is re-derived here from the filtered result, overriding
                             // the value SearchUsers set from the server count.
                             if (Users.Count == 0)
                             { ShowandHide = false; }
                             else
                             { ShowandHide = true; }
                             OnPropertyChanged("Users");
                         }
                         EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                         HideChildFormLoader();
                     }
                 },
                base.OnError
            );

        }

        /// <summary>
        /// this serach method having reusability.Having different parameter input
        /// </summary>
        public List<LogonModel> SearchUsers(string searchText, bool IsInActive = false)
        {
            // Builds rows the same way as listUsers but from a search request, with the same
            // sorting, exclusions and count updates. It clears and hides the recent-records banner
            // instead of setting the page-size text. An empty term is sent as is.
            List<LogonModel> objUsers = new List<LogonModel>();
            List<LogonModel> practicemanager = new List<LogonModel>();
            List<LogonModel> directormanager = new List<LogonModel>();
            List<LogonModel> objlstUsers = new List<LogonModel>();
            Guid loginUserId = new Guid(Application.Current.Properties["UserID"].ToString());
            SearchProxy p2 = new SearchProxy();
            p2.SearchTerm = searchText;
            // The inactive flag goes out in the proxy's IsActive field. loginUser carries the
            // logged-in user's Guid rather than the string that listUsers sends.
            p2.IsActive = IsInActive;
            p2.loginUser = loginUserId;
            objUsers = APIHelper<List<LogonModel>>.PostJsonAsync(ServiceRouteData.App.User.SEARCH_USER, p2, SourceIdenfifier.DesktopApp,null,SourceIdenfifier.FileHandler);
            objUsers = objUsers.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToList();

            // Uses the same exact-equality role test as listUsers, so a combined role value is not
            // counted.
            practicemanager = objUsers.Where(c => c.RoleBitValue == (int)EVVETIARoles.PracticeManager).ToList();
            pPracticeManagercount = practicemanager.Count();

            directormanager = objUsers.Where(c => c.RoleBitValue == (int)EVVETIARoles.PracticeDirector).ToList();
            pPracticeDirectorcount = directormanager.Count();

            if (objUsers.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                foreach (LogonModel obj in objUsers)
                {
                    LogonModel user = new LogonModel();
                    user.IsEdit = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").EditRecord);
                    user.IsDelete = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").DeleteRecord);
                    if (!obj.IsActive)
                    {
                        user.IsEdit = Visibility.Collapsed;
                        user.IsDelete = Visibility.Collapsed;
                        user.IsReport = Visibility.Collapsed;
                        user.IsShowDeActive = Visibility.Collapsed;
                        user.IsShowActive = Visibility.Visible;
                    }
                    else
                    {
                        user.IsDelete = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").DeleteRecord);
                        user.IsEdit = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").EditRecord);
                        user.IsReport = EVVETIA.Win.Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers").ViewRecord);
                        user.IsShowDeActive = (currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeDirector ||
                                      currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeManager ||
                                      currentUser.CurrentUser.RoleBitValue == UserRoles.SystemAdministrator) ? Visibility.Visible : Visibility.Collapsed;
                        user.IsShowActive = Visibility.Collapsed;
                    }
                    user.ID = obj.ID;
                    user.Title = obj.Title;
                    user.FirstName = obj.FirstName;
                    user.LastName = obj.LastName;
                    user.Password = obj.Password;
                    user.RoleBitValue = obj.RoleBitValue;
                    user.PracticeID = obj.PracticeID;
                    user.Email = obj.Email;
                    user.PracticeName = obj.PracticeName;
                    user.RoleName = GetRoleName(obj.RoleBitValue);
                    // Administrators and the logged-in user are dropped after being counted,
                    // matching listUsers.
                    if (user.RoleBitValue != (int)UserRoles.SystemAdministrator && user.ID != loginUserId)
                        objlstUsers.Add(user);
                }
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;
            }
            TotalDisplayingRecentRecords = "";
            DisplayingRecentRecordsShowandHide = false;
            return objlstUsers;
        }

        /// <summary>
        /// Clears the search box, then reloads the full list using the checkbox state, so the box,
        /// the checkbox and the grid agree afterwards. pIsInActive is not updated.
        /// </summary>
        void RefershUser(object searchText)
        {
            ShowChildFormLoader();
            base.DoGenericWork
             (
                 () => { },
                 () =>
                 {
                     if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                     {
                         HideChildFormLoader();
                         EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                     }
                     else
                     {
                         WrapPanel sp = searchText as WrapPanel;
                         var atext = (sp.FindName("SearchAutoCompleteBox") as RadWatermarkTextBox);
                         // Clearing the text before the reload means a later search starts from an
                         // empty term unless the user types again.
                         atext.Text = "";
                         bool isInActive = (sp.FindName("chkInActive") as CheckBox).IsChecked.Value;
                         Users = listUsers(isInActive);
                         OnPropertyChanged("Users");
                         SetTileViewFocussed(100);
                         HideChildFormLoader();
                     }
                 },
                base.OnError
            );
        }

        public DelegateCommand<LogonModel> GridItemViewOnlyCommand
        {
            get
            {
                return _ownerViewCommand ?? (_ownerViewCommand = new DelegateCommand<LogonModel>(this.ViewOnly, (arg) => { return true; }));
            }
        }

        /// <summary>
        /// Opens the user form in read-only mode by setting IsViewOnly on the row object itself, so
        /// the flag stays set on that row object. Unlike UserSelected, no wait cursor is set here.
        /// </summary>
        void ViewOnly(LogonModel context)
        {
            ShowChildFormLoader();
            base.DoGenericWork
             (
                 () => { },
                 () =>
                 {
                     if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                     {
                         HideChildFormLoader();
                         EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                     }
                     else
                     {
                         // Set before SetFormData and the view model are built, so both receive
                         // the row already marked view-only.
                         context.IsViewOnly = true;
                         Helpers.AppHelper.SetFormData(context);
                         Helpers.AppHelper.LoadView(new PracticeUsersViewModel(context));
                         HideChildFormLoader();
                     }
                 },
                 base.OnError
              );
        }

        #endregion
    }
}
