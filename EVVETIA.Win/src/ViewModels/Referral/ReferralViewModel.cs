/*
 * Backs a WPF list screen of referring vets. The constructor derives UserId and RefId from the
 * signed-in user's role bits and permission entry for the list screen, then loads rows from the
 * service into Referrals and raises change notification so the bound grid refreshes. Grid commands
 * open add, edit and view-only forms through AppHelper.LoadView, or call the service to delete or
 * toggle activation and then reload the list. Search and refresh commands receive a WrapPanel as
 * their parameter and find the search box and in-active check box in it by name. The pIsInActive
 * field is written only by the in-active toggle command and is read by the delete and activation
 * reloads, so the three share that filter state.
 */
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Referral
{
    /// <summary>
    /// Referring vet list view model
    /// </summary>
    class ReferralViewModel : GenericFormViewModel
    {
        #region UserProperties

        /// <summary>
        /// Rows bound by the grid. Within this class the list is only ever replaced as a whole, by
        /// the constructor, search, refresh, delete, activation and the in-active toggle. Each of
        /// these follows the assignment with OnPropertyChanged("Referrals"), because the private
        /// setter raises nothing itself.
        /// </summary>
        public List<Models.ReferralVat> Referrals { get; private set; }
        private Guid _UserId;
        /// <summary>
        /// Set only by the constructor: it holds the current user's ID when the user has the RefVet
        /// bit and IsAllRole passes for the list screen, and Guid.Empty otherwise. The setter
        /// raises no change notification.
        /// </summary>
        public Guid UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                _UserId = value;
            }
        }
        private Guid _RefId = Guid.Empty;
        /// <summary>
        /// Starts as Guid.Empty and is set by the constructor to the account's RefVatId only when
        /// the ReferringVetStaff bit is set and IsAllRole passes. Like UserId, it raises no
        /// notification.
        /// </summary>
        public Guid RefId
        {
            get
            {
                return _RefId;
            }
            set
            {
                _RefId = value;
            }
        }
        #endregion
        /// <summary>
        /// Field initializers run before any constructor body, including the empty default
        /// constructor, so this snapshot exists before the role checks below. Every role test,
        /// permission lookup and modifiedBy value in this class reads this one snapshot.
        /// </summary>
        EVVETIA.Objects.Models.Admin.UserSetting currentUser = Helpers.AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Remembers the in-active toggle. Only ShowInActiveVet writes it, and the delete and
        /// activation reloads pass it on so the list keeps the same filter. It starts false, so
        /// until the toggle is used those reloads send isInActive false.
        /// </summary>
        private bool pIsInActive;
        /// <summary>
        /// overload constructor
        /// </summary>
        /// <param name="context"></param>
        public ReferralViewModel(object context)
        {
           
            // This is a bitwise flag test, so a user whose RoleBitValue combines several roles
            // still qualifies here. listReferralVat differs: it compares RoleBitValue for equality
            // with single values.
            if(((currentUser.CurrentUser.RoleBitValue & (int)Enums.UserRole.RefVet) == (int)Enums.UserRole.RefVet))
            {
                // IsAllRole is given the permission entry whose ScreenName is the referring-vet
                // list screen. Only a true result gives UserId the user's own ID.
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    UserId = currentUser.CurrentUser.ID;
                }
                else
                {
                    UserId = Guid.Empty;
                }
            }
            else
            {
                UserId = Guid.Empty;
            }

            // This test is independent of the RefVet test above. A user carrying both flags, with
            // full permission, gets both UserId and RefId set.
            if (((currentUser.CurrentUser.RoleBitValue & (int)Enums.UserRole.ReferringVetStaff) == (int)Enums.UserRole.ReferringVetStaff))
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    // RefId takes the referring-vet id stored on the user account, not the user's
                    // own ID.
                    RefId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    RefId = Guid.Empty;
                }
            }
            else
            {
                RefId = Guid.Empty;
            }
            // The first load passes no argument, so isInActive goes out as false, matching the
            // starting value of pIsInActive.
            Referrals = listReferralVat();
            OnPropertyChanged("Referrals");
            
            // The list is assigned and announced before this call; the delete path keeps the same
            // order after its reload.
            SetTileViewFocussed(100);
            // Writes the backing field rather than MyValue, so no MyValue notification is raised
            // during construction.
            myValue = 3;
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ReferralViewModel() { }

        /// <summary>
        /// this method loads the referring vet list
        /// </summary>
        /// <returns></returns>
        private List<Models.ReferralVat> listReferralVat(bool IsInActive = false)
        {
            // This local list shadows the Referrals property. The caller assigns the returned list
            // to the property and raises the notification.
            List<Models.ReferralVat> Referrals = new List<Models.ReferralVat>();
            // The request body is an ExpandoObject. All three id filters start as Guid.Empty, and
            // at most one of them is filled below, because each test compares RoleBitValue for
            // equality with a single value. For example, RoleBitValue 48 equals none of 32, 16 or
            // 4, so all three filters stay empty.
            dynamic postData = new ExpandoObject();
            postData.clientId = Guid.Empty;
            postData.refVetId = Guid.Empty;
            postData.pracVetId = Guid.Empty;
            postData.isInActive = IsInActive;
            // Only a RoleBitValue of exactly 32 plus a passing IsAllRole check narrows the request
            // to the user's ClientID.
            if (currentUser.CurrentUser.RoleBitValue == 32)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    postData.clientId = currentUser.CurrentUser.ClientID;
                }
            }
            if (currentUser.CurrentUser.RoleBitValue == 16)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    // refVetId here and pracVetId below are both filled from the same RefVatId.
                    // Which key carries it depends on whether RoleBitValue equals 16 or 4.
                    postData.refVetId = currentUser.CurrentUser.RefVatId;
                }
            }
            if (currentUser.CurrentUser.RoleBitValue == 4)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    postData.pracVetId = currentUser.CurrentUser.RefVatId;
                }
            }
            // GetJsonAsync returns the list directly rather than a Task, so the rest of the method
            // works on the finished result. The rows are then sorted on the client by last name
            // and then first name, so vets sharing a last name fall into first-name order whatever
            // order the server used.
            List<Objects.Models.Doctor.VetModel> objModel = Objects.Helpers.APIHelper<List<Objects.Models.Doctor.VetModel>>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Doctor.GET_ALL_VET, Objects.Constants.SourceIdenfifier.Desktop, postData);
            objModel = objModel.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToList();
            // When rows come back, TotalCount is cleared and ShowandHide is set true. An empty
            // result sets the 'No record was found.' message and hides the grid instead.
            if (objModel.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                foreach (var item in objModel)
                {
                    Models.ReferralVat objReferral = new Models.ReferralVat();
                    // An inactive vet loses its delete and edit buttons, keeps the report button,
                    // and shows activate in place of deactivate. DeActivate later reads
                    // IsShowActive to decide which way to switch the record.
                    if (!item.IsActive)
                    {
                        objReferral.IsDelete = Visibility.Collapsed;
                        objReferral.IsEdit = Visibility.Collapsed;
                        objReferral.IsReport = Visibility.Visible;
                        objReferral.IsShowDeActive = Visibility.Collapsed;
                        objReferral.IsShowActive = Visibility.Visible;
                    }
                    else
                    {
                        // For active vets, the delete, edit and view buttons follow the
                        // DeleteRecord, EditRecord and ViewRecord flags of the list screen's
                        // permission entry, each mapped to a Visibility by CommonMethod.IsShow.
                        objReferral.IsDelete = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).DeleteRecord);
                        objReferral.IsEdit = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).EditRecord);
                        objReferral.IsReport = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).ViewRecord);
                        // The deactivate button appears only when RoleBitValue equals exactly
                        // Veterinarian, ClientAdministrator or Administrator. A combined role
                        // value matches none of these, so the button is collapsed.
                        objReferral.IsShowDeActive = (currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.Veterinarian || currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.ClientAdministrator || currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.Administrator) ? Visibility.Visible : Visibility.Collapsed;
                        objReferral.IsShowActive = Visibility.Collapsed;
                    }
                    objReferral.Title = item.Title;
                    objReferral.IsSharedEmail = item.IsSharedEmail;
                    objReferral.IsEmailSentDate = item.IsEmailSentDate;
                    // DateTime.MinValue means the welcome e-mail was never sent. Any other date is
                    // formatted with the DateFormat of the UserSetting stored in
                    // Application.Current.Properties, not with the currentUser snapshot.
                    if (objReferral.IsEmailSentDate == DateTime.MinValue)
                    {
                        objReferral.EmailText = "Welcome e-mail has not been sent";
                    }
                    else
                    {
                        string dateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).DateFormat;
                        objReferral.EmailText = "Welcome e-mail last sent " + Convert.ToDateTime(item.IsEmailSentDate).ToString(dateFormat);
                    }
                    objReferral.FirstName = item.FirstName;
                    objReferral.LastName = item.LastName;
                    // Both address lines are joined with one space, so an empty second line leaves
                    // a trailing space.
                    objReferral.Address = item.Contact.Address1 + " " + item.Contact.Address2;
                    objReferral.City = item.Contact.City;
                    // A null or empty State or Country becomes null here. SearchReferralVat turns
                    // null into an empty string instead, so the two loaders give different values
                    // for a missing state.
                    objReferral.State = string.IsNullOrEmpty(item.Contact.State) ? null : (item.Contact.State).ToString();
                    objReferral.Country = string.IsNullOrEmpty(item.Contact.Country) ? null : (item.Contact.Country).ToString();
                    objReferral.EmailAddress = item.Contact.Email;
                    objReferral.PostalCode = item.Contact.Zip;
                    objReferral.PrimaryPhoneNumber = item.Contact.PrimaryPhone;
                    objReferral.AltPhoneNumber = item.Contact.AlternatePhone;
                    objReferral.PracticeID = item.PracticeID;
                    objReferral.ContactID = item.ContactID;
                    objReferral.ReferringVet_PracticeID = item.ReferringVet_PracticeID;
                    objReferral.UserID = item.UserID;
                    objReferral.VetID = item.ID;
                    objReferral.PracticeName = item.PracticeName;
                    objReferral.ReferringVetPracticeName = item.ReferringVetPracticeName;
                    // UserID and UserId are both filled with item.UserID. SearchReferralVat sets
                    // only UserID.
                    objReferral.UserId = item.UserID;
                    objReferral.image = "/Views/Images/Icons/Clients.jpg";
                    objReferral.CountryID = item.Contact.CountryID;
                    // A vet record linked to the signed-in user never shows a delete button. This
                    // overrides the permission-based value set above, even for an active row.
                    if (item.UserID == currentUser.CurrentUser.ID)
                    {
                        objReferral.IsDelete = Visibility.Collapsed;
                    }
                    objReferral.StateID = item.Contact.StateID;
                    Referrals.Add(objReferral);
                }
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;
            }
            
            // The banner count starts from the user setting's NumberOFCount. It is replaced by the
            // practice setting's value when GetPracticeSettingsById returns settings. For example,
            // a user value of 50 and a practice value of 25 produce 'Displaying 25 recent
            // records.'
            int NumberOFCount = 0;
            NumberOFCount = currentUser.NumberOFCount;
            Objects.Models.Admin.PracticeSettingModel objSetting = new Objects.Models.Admin.PracticeSettingModel();
            // The practice id is read from Application.Current.Properties and parsed as a Guid
            // from its string form.
            objSetting = Common.CommonResource.GetPracticeSettingsById(new Guid(Application.Current.Properties["PracticeID"].ToString()));
            if (objSetting != null)
            {
                NumberOFCount = objSetting.NumberOFCount;
            }
            // The banner is set and shown after every full load. SearchReferralVat clears and
            // hides it, so it appears after full loads but not after searches.
            TotalDisplayingRecentRecords = "Displaying " + NumberOFCount + " recent records.";
            DisplayingRecentRecordsShowandHide = true;
            return Referrals;
        }

        #region Properties
        /// <summary>
        /// Backing field for SelectedRow. ReferralSelected writes this field directly, so the
        /// setter's LoadView does not run a second time.
        /// </summary>
        private object _selectedItem;
        public object SelectedRow
        {
            get { return _selectedItem; }
            // Selecting a ReferralVat row opens AddReferringVetViewModel for it straight away.
            // This path does not run the internet, in-use or open-popup checks that
            // GridItemEditCommand runs. Any other value, including null, only raises the
            // notification.
            set
            {
                _selectedItem = value;
                this.OnPropertyChanged("SelectedRow");
                var item = _selectedItem as Models.ReferralVat;
                if (item != null)
                {
                    Helpers.AppHelper.LoadView(new AddReferringVetViewModel(item));
                }
            }
        }
        #endregion

        #region commands
        private DelegateCommand _addReferralCommand;

        public ICommand AddItemCommand
        {
            get
            {
                if (_addReferralCommand == null)
                {
                    // The command is created on first read and then cached, so every binding gets
                    // the same instance.
                    _addReferralCommand = new DelegateCommand(AddReferral);
                }
                return _addReferralCommand;
            }
        }

        /// <summary>
        ///  double click on grid event
        /// </summary>
        private DelegateCommand<Models.ReferralVat> _ReferralSelectedCommand;
        public DelegateCommand<Models.ReferralVat> GridItemEditCommand
        {
            get
            {
                // Same lazy caching through ??. The always-true predicate means the command never
                // disables itself.
                return _ReferralSelectedCommand ?? (_ReferralSelectedCommand = new DelegateCommand<Models.ReferralVat>(this.ReferralSelected, arg => true));
            }
        }
        #endregion

        #region commands Implementation
        /// <summary>
        /// this method we have use to Add Refferal refering vet
        /// </summary>
        private void AddReferral()
        {
            // The loader is shown before DoGenericWork starts, and each early return inside the
            // callback hides it again.
            ShowChildFormLoader();
            // The first DoGenericWork callback is empty. All the work, including UI calls and
            // dialogs, runs in the second callback, and OnError receives failures.
            this.DoGenericWork(() =>
            {
            },
           () =>
           {
               if (!Common.AppNetworkListUser.IsInternetAvailable())
               {
                   HideChildFormLoader();
                   Common.CommonResource.NoInternetConnection();
                   return;
               }
               // When a popup titled 'Referring Vet' is already open, the only thing done is
               // hiding the loader.
               if (Classes.CommonMethod.PopupAlreadyOpen("Referring Vet"))
               {
                   HideChildFormLoader();
                   return;
               }
               // ReferringPatientID is removed and then re-added as null. Application.Properties
               // is a Hashtable, whose Add throws when the key already exists, so the Remove must
               // come first.
               Application.Current.Properties.Remove("IsRefPopup");
               // The wait cursor is cleared by RemoveCursor once the view has loaded.
               Mouse.OverrideCursor = Cursors.Wait;
               Application.Current.Properties.Remove("ReferringPatientID");
               Application.Current.Properties.Add("ReferringPatientID", null);
               // Clearing the form data, and the record id a medical history edit leaves
               // (HistoryRecordID), means the add view opens empty rather than showing a
               // previously edited vet.
               Application.Current.Properties.Remove("HistoryRecordID");
               Helpers.AppHelper.SetFormData(null);
               Helpers.AppHelper.LoadView(new AddReferringVetViewModel());
               Common.CommonResource.RemoveCursor();
               HideChildFormLoader();
           },
          this.OnError);

        }



        /// <summary>
        /// this method we have use to edit the selected refering vet
        /// </summary>
        private void ReferralSelected(EVVETIA.Win.Models.ReferralVat context)
        {
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
           () =>
           {
               // With no connection, the loader is hidden and the no-internet notice is shown
               // before anything else is checked.
               if (!Common.AppNetworkListUser.IsInternetAvailable())
               {
                   HideChildFormLoader();
                   Common.CommonResource.NoInternetConnection();
                   return;
               }

               List<Objects.Models.Master.RecordModified_UserDetailModel> list_RecordModified_UserDetailModel = new List<Objects.Models.Master.RecordModified_UserDetailModel>();
               // The vet's ID is passed first and the current user's ID second. Any returned entry
               // blocks editing and shows a notice naming the user in the first entry.
               list_RecordModified_UserDetailModel = Common.CommonResource.GetUserDetailByUserIDandRecordID(context.VetID, currentUser.CurrentUser.ID);
               if (list_RecordModified_UserDetailModel != null && list_RecordModified_UserDetailModel.Count > 0)
               {
                   Views.Partial.frmAllertConfirmFor_OK objfrmAllertConfirmFor_OK = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This record is currently\n in use by " + list_RecordModified_UserDetailModel[0].UserName + ".", false);
                   objfrmAllertConfirmFor_OK.ShowDialog();
                   Common.CommonResource.RemoveCursor();
                   HideChildFormLoader();
                   return;
               }

               // The open-popup check runs only after the in-use check has passed.
               if (Classes.CommonMethod.PopupAlreadyOpen("Referring Vet"))
               {
                   HideChildFormLoader();
                   return;
               }
               Application.Current.Properties.Remove("IsRefPopup");
               Mouse.OverrideCursor = Cursors.Wait;
               Application.Current.Properties.Remove("ReferringPatientID");
               Application.Current.Properties.Add("ReferringPatientID", null);
               // The field is written without the setter, then the notification is raised by hand.
               // The grid selection follows, and the setter does not open the form a second time.
               _selectedItem = context;
               this.OnPropertyChanged("SelectedRow");
               // The row becomes the form data before the view loads. AddReferral passes null here
               // so the form opens empty.
               Helpers.AppHelper.SetFormData(context);
               Helpers.AppHelper.LoadView(new AddReferringVetViewModel(context));
               Common.CommonResource.RemoveCursor();
               HideChildFormLoader();
           },
        this.OnError);

        }
        #endregion


        #region ReferralVat Deleted Command


        private DelegateCommand<Models.ReferralVat> _ReferralVatDeletedCommand;
        public DelegateCommand<Models.ReferralVat> GridItemDeleteCommand
        {
            get
            {
                return _ReferralVatDeletedCommand ?? (_ReferralVatDeletedCommand = new DelegateCommand<Models.ReferralVat>(this.DeleteReferralVat, arg => true));
            }
        }

        /// <summary>
        /// this method is use to delete Refferal vat
        /// </summary>
        /// <param name="context"></param>
        private void DeleteReferralVat(Models.ReferralVat context)
        {
            // Delete runs the same connection and in-use checks as editing, then asks for
            // confirmation.
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
               () =>
               {
                   if (!Common.AppNetworkListUser.IsInternetAvailable())
                   {
                       HideChildFormLoader();
                       Common.CommonResource.NoInternetConnection();
                       return;
                   }
                   List<Objects.Models.Master.RecordModified_UserDetailModel> list_RecordModified_UserDetailModel = new List<Objects.Models.Master.RecordModified_UserDetailModel>();
                   // An entry in this list means another user has the vet record open, so deletion
                   // stops with a notice.
                   list_RecordModified_UserDetailModel = Common.CommonResource.GetUserDetailByUserIDandRecordID(context.VetID, currentUser.CurrentUser.ID);
                   if (list_RecordModified_UserDetailModel != null && list_RecordModified_UserDetailModel.Count > 0)
                   {
                       Views.Partial.frmAllertConfirmFor_OK objfrmAllertConfirmFor_OK = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This record is currently\n in use by " + list_RecordModified_UserDetailModel[0].UserName + ".", false);
                       objfrmAllertConfirmFor_OK.ShowDialog();
                       Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }

                   if (context != null)
                   {
                       // Declining the confirmation skips the service call, but the cursor is
                       // still removed and the loader hidden below.
                       if (ConfirmDelete("record", true))
                       {
                           System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                           dynamic postData = new ExpandoObject();
                           // The delete request carries the vet's ID and, as modifiedBy, the
                           // signed-in user's ID.
                           postData.vetId = context.VetID;

                           postData.modifiedBy = currentUser.CurrentUser.ID;
                           dynamic result = Objects.Helpers.APIHelper<Objects.Proxies.ResponseProxy>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Doctor.DELETE_VET, Objects.Constants.SourceIdenfifier.Desktop, postData);
                           Objects.Constants.ResponseProxyStatus status;
                           // The reply's Message text is parsed into ResponseProxyStatus. If
                           // parsing fails, status holds the enum's default value and goes through
                           // the switch as it is, and any status not listed produces no alert.
                           Enum.TryParse(result.Message, out status);
                           switch (status)
                           {
                               // Exist, Error and Failed share one generic error alert, and the
                               // list is left as it was.
                               case Objects.Constants.ResponseProxyStatus.Exist:
                               case Objects.Constants.ResponseProxyStatus.Error:
                               case Objects.Constants.ResponseProxyStatus.Failed:
                                   AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                   Common.CommonResource.RemoveCursor();
                                   break;
                               // InUse reports that a patient is assigned to the vet, and the list
                               // is not reloaded.
                               case Objects.Constants.ResponseProxyStatus.InUse:
                                   AlertConfirm("This Referring Vet is assigned to a Patient and\n cannot be deleted.", "", false);
                                   Common.CommonResource.RemoveCursor();
                                   break;
                               // Only Deleted reloads the list. It passes pIsInActive, so the
                               // in-active filter set by the toggle is kept, but any search text
                               // is not reapplied.
                               case Objects.Constants.ResponseProxyStatus.Deleted:
                                   AlertConfirm("Record deleted.", string.Empty, false);
                                   Referrals = listReferralVat(pIsInActive);
                                   OnPropertyChanged("Referrals");
                                   SetTileViewFocussed(100);
                                   Common.CommonResource.RemoveCursor();
                                   break;
                           }
                       
                       }
                       // This runs whatever the confirmation result or status, so the cursor and
                       // loader are cleared even when the user declines.
                       Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                   }
               },
          this.OnError);


        }
        #endregion

        #region View Only Command
        private DelegateCommand<Models.ReferralVat> _ownerViewCommand;

        public DelegateCommand<Models.ReferralVat> GridItemViewOnlyCommand
        {
            get
            {
                return _ownerViewCommand ?? (_ownerViewCommand = new DelegateCommand<Models.ReferralVat>(this.ViewOnly, arg => true));
            }
        }
        /// <summary>
        /// This method is used to view only
        /// </summary>
        /// <param name="context"></param>
        private void ViewOnly(Models.ReferralVat context)
        {
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
                    () =>
                    {
                        if (!Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            HideChildFormLoader();
                            Common.CommonResource.NoInternetConnection();
                            return;
                        }
                        // Unlike editing, this path runs no in-use check, no open-popup check and
                        // no ReferringPatientID reset. The row is only flagged IsViewOnly before
                        // it is handed to the form.
                        Mouse.OverrideCursor = Cursors.Wait;
                        context.IsViewOnly = true;
                        Helpers.AppHelper.SetFormData(context);
                        Helpers.AppHelper.LoadView(new AddReferringVetViewModel(context));
                        Common.CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    },
                    this.OnError);
        }
        #endregion

        #region MyValue
        /// <summary>
        /// The constructor sets this field to 3 directly. The setter raises MyValue only when the
        /// value actually changes.
        /// </summary>
        private double myValue;
        public double MyValue
        {
            get { return myValue; }
            set
            {
                if (myValue != value)
                {
                    myValue = value;
                    this.OnPropertyChanged("MyValue");
                }
            }
        }
        #endregion


        #region Search ReferralVet
        /// <summary>
        /// Builds the same filters and rows as listReferralVat, adds searchText, and calls the
        /// SEARCH_VET route. Results stay in server order because nothing sorts them, and the
        /// recent-records banner is cleared and hidden.
        /// </summary>
        public List<Models.ReferralVat> SearchReferralVat(string searchText, bool IsInActive = false)
        {
            List<Models.ReferralVat> Referrals = new List<Models.ReferralVat>();
            dynamic postData = new ExpandoObject();
            // SearchReferralvet passes the box text already trimmed.
            postData.searchText = searchText;
            postData.isInActive = IsInActive;
            postData.clientId = Guid.Empty;
            postData.refVetId = Guid.Empty;
            postData.pracVetId = Guid.Empty;
            if (currentUser.CurrentUser.RoleBitValue == 32)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    postData.clientId = currentUser.CurrentUser.ClientID;
                }

            }
            if (currentUser.CurrentUser.RoleBitValue == 16)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    postData.refVetId = currentUser.CurrentUser.RefVatId;
                }
            }
            if (currentUser.CurrentUser.RoleBitValue == 4)
            {
                bool isRole = IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet));
                if (isRole)
                {
                    postData.pracVetId = currentUser.CurrentUser.RefVatId;
                }

            }
            // No client-side sort follows here, unlike the full load.
            List<Objects.Models.Doctor.VetModel> objModel = Objects.Helpers.APIHelper<List<Objects.Models.Doctor.VetModel>>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Doctor.SEARCH_VET, Objects.Constants.SourceIdenfifier.Desktop, postData);

            if (objModel.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                foreach (var item in objModel)
                {

                    Models.ReferralVat objReferral = new Models.ReferralVat();

                    // Same button visibility rules as the full load: an inactive row offers only
                    // the report and activate buttons.
                    if (!item.IsActive)
                    {
                        objReferral.IsDelete = Visibility.Collapsed;
                        objReferral.IsEdit = Visibility.Collapsed;
                        objReferral.IsReport = Visibility.Visible;
                        objReferral.IsShowDeActive = Visibility.Collapsed;
                        objReferral.IsShowActive = Visibility.Visible;
                    }
                    else
                    {
                        objReferral.IsDelete = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).DeleteRecord);
                        objReferral.IsEdit = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).EditRecord);
                        objReferral.IsReport = Classes.CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == Constants.ScreenModuleAuthorization._ListReferrringVet).ViewRecord);
                        objReferral.IsShowDeActive = (currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.Veterinarian || currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.ClientAdministrator || currentUser.CurrentUser.RoleBitValue == (int)Enums.UserRole.Administrator) ? Visibility.Visible : Visibility.Collapsed;
                        objReferral.IsShowActive = Visibility.Collapsed;
                    }
                    objReferral.Title = item.Title;
                    objReferral.IsSharedEmail = item.IsSharedEmail;
                    objReferral.IsEmailSentDate = item.IsEmailSentDate;
                    if (objReferral.IsEmailSentDate == DateTime.MinValue)
                    {
                        objReferral.EmailText = "Welcome e-mail has not been sent";
                    }
                    else
                    {
                        string dateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).DateFormat;
                        objReferral.EmailText = "Welcome e-mail last sent " + Convert.ToDateTime(item.IsEmailSentDate).ToString(dateFormat);
                    }
                    objReferral.FirstName = item.FirstName;
                    objReferral.LastName = item.LastName;
                    objReferral.Address = item.Contact.Address1 + " " + item.Contact.Address2;
                    // City is converted with ToString only when present, like State and Country
                    // below.
                    objReferral.City = (item.Contact.City != null) ? item.Contact.City.ToString() : string.Empty;
                    // A null State or Country becomes an empty string, and an empty one stays
                    // empty.
                    objReferral.State = (item.Contact.State != null) ? item.Contact.State.ToString() : string.Empty;
                    objReferral.Country = (item.Contact.Country != null) ? item.Contact.Country.ToString() : string.Empty;
                    objReferral.EmailAddress = item.Contact.Email;
                    objReferral.PostalCode = item.Contact.Zip;
                    objReferral.PrimaryPhoneNumber = item.Contact.PrimaryPhone;
                    objReferral.AltPhoneNumber = item.Contact.AlternatePhone;
                    objReferral.PracticeID = item.PracticeID;
                    objReferral.ContactID = item.ContactID;
                    objReferral.ReferringVet_PracticeID = item.ReferringVet_PracticeID;
                    // VetID is the key that the delete and activation requests send as vetId.
                    objReferral.VetID = item.ID;
                    objReferral.UserID = item.UserID;
                    objReferral.PracticeName = item.PracticeName;
                    objReferral.ReferringVetPracticeName = item.ReferringVetPracticeName;
                    objReferral.image = "/Views/Images/Icons/Clients.jpg";
                    objReferral.CountryID = item.Contact.CountryID;
                    // A record linked to the signed-in user again gets no delete button, whatever
                    // the permission says.
                    if (item.UserID == currentUser.CurrentUser.ID)
                    {
                        objReferral.IsDelete = Visibility.Collapsed;
                    }
                    objReferral.StateID = item.Contact.StateID;
                    Referrals.Add(objReferral);
                }
            }
            else
            {
                TotalCount = "No record was found.";
                ShowandHide = false;
            }
            // A search hides the recent-records banner. Refresh and the full loads turn it back
            // on.
            TotalDisplayingRecentRecords = "";
            DisplayingRecentRecordsShowandHide = false;
            return Referrals;
        }



        #endregion
        #region Search Referrvet
        /// <summary>
        /// Runs a search from the panel passed as the command parameter. SearchAutoCompleteBox
        /// supplies the text and chkInActive the in-active flag, both found by name.
        /// </summary>
        private void SearchReferralvet(object searchText)
        {
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
                    () =>
                    {
                        if (!Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            HideChildFormLoader();
                            Common.CommonResource.NoInternetConnection();
                            return;
                        }
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                        WrapPanel panel = searchText as WrapPanel;
                        RadWatermarkTextBox autoCompleteBox = panel.FindName("SearchAutoCompleteBox") as RadWatermarkTextBox;
                        if (autoCompleteBox != null)
                        {
                            // The check box value is passed to the search but is not written to
                            // pIsInActive. A later delete or activation therefore reloads with the
                            // toggle's stored state.
                            Referrals = SearchReferralVat(autoCompleteBox.Text.Trim(), (panel.FindName("chkInActive") as CheckBox).IsChecked.Value);
                            // ShowandHide is set again from the row count, matching the value
                            // SearchReferralVat has already set.
                            if (Referrals.Count != 0)
                            {
                                ShowandHide = true;
                            }
                            else
                            {
                                ShowandHide = false;
                            }
                            this.OnPropertyChanged("Referrals");
                        }
                        Common.CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    },
                    this.OnError);
        }
        public object SearchReferralVetCommand
        {
            get
            {
                // Cached like the other commands. The property is typed object, and its parameter
                // reaches SearchReferralvet without conversion.
                return _referralvetSearchCommand ?? (_referralvetSearchCommand = new DelegateCommand<object>(this.SearchReferralvet, arg => true));
            }
        }

        private DelegateCommand<object> _referralvetSearchCommand;
        #endregion

        #region Refresh ReferralVet
        /// <summary>
        /// This method is used to Referral Refresh
        /// </summary>
        private void RefershReferralVet(object searchText)
        {
            // Refresh clears the search text and reloads the full list using the check box's
            // in-active state, which brings back the recent-records banner. Unlike search, it sets
            // and removes no wait cursor.
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
                    () =>
                    {
                        if (!Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            HideChildFormLoader();
                            Common.CommonResource.NoInternetConnection();
                            return;
                        }
                        WrapPanel panel = searchText as WrapPanel;
                        RadWatermarkTextBox autoCompleteBox = panel.FindName("SearchAutoCompleteBox") as RadWatermarkTextBox;
                        autoCompleteBox.Text = "";
                        // The check box value drives this reload but, as with search, is not saved
                        // in pIsInActive.
                        Referrals = listReferralVat((panel.FindName("chkInActive") as CheckBox).IsChecked.Value);
                        this.OnPropertyChanged("Referrals");
                        HideChildFormLoader();
                    },
                    this.OnError);

        }
        public object RefershReferralVetCommand
        {
            get
            {
                // Cached command whose parameter is the same WrapPanel that the search command
                // receives.
                return _referralVetRefershCommand ?? (_referralVetRefershCommand = new DelegateCommand<object>(this.RefershReferralVet, arg => true));
            }
        }

        private DelegateCommand<object> _referralVetRefershCommand;
        #endregion

        #region ReferralVat De-Active

        #region DEactive Command

        private DelegateCommand<Models.ReferralVat> _VetDeActiveCommand;
        /// <summary>
        /// This property is used for Inactive or Active the record
        /// </summary>
        public DelegateCommand<Models.ReferralVat> GridItemDeActiveCommand
        {
            get
            {
                return _VetDeActiveCommand ?? (_VetDeActiveCommand = new DelegateCommand<Models.ReferralVat>(this.DeActivate, arg => true));
            }
        }

        /// <summary>
        /// One command both activates and deactivates a vet. The direction is read from the row's
        /// button state.
        /// </summary>
        private void DeActivate(Models.ReferralVat context)
        {
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
                () =>
                {
                    if (!Common.AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        Common.CommonResource.NoInternetConnection();
                        return;
                    }
                    string Title = null;
                    if (context != null)
                    {
                        List<Objects.Models.Master.RecordModified_UserDetailModel> list_RecordModified_UserDetailModel = new List<Objects.Models.Master.RecordModified_UserDetailModel>();
                        // The same in-use check as edit and delete. A record open elsewhere ends
                        // the action with a notice.
                        list_RecordModified_UserDetailModel = Common.CommonResource.GetUserDetailByUserIDandRecordID(context.VetID, currentUser.CurrentUser.ID);
                        if (list_RecordModified_UserDetailModel != null && list_RecordModified_UserDetailModel.Count > 0)
                        {
                            Views.Partial.frmAllertConfirmFor_OK objfrmAllertConfirmFor_OK = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This record is currently\n in use by " + list_RecordModified_UserDetailModel[0].UserName + ".", false);
                            objfrmAllertConfirmFor_OK.ShowDialog();
                            Common.CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }
                        // Rows built as inactive have IsShowActive visible, so they get Activate.
                        // Every other row gets Deactivate.
                        if (context.IsShowActive == Visibility.Visible)
                        {
                            Title = "Activate";
                        }
                        else
                        {
                            Title = "Deactivate";
                        }

                        // ConfirmDeActivate receives the vet's full name and the lowercased
                        // action, for example 'deactivate'.
                        if (ConfirmDeActivate(context.FullName, Title.ToLower(), true))
                        {
                            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                            dynamic postData = new ExpandoObject();
                            postData.vetId = context.VetID;
                            // isActive true asks the service to activate. An inactive row, with
                            // IsShowActive Visible, sends true; an active row sends false.
                            postData.isActive = context.IsShowActive == Visibility.Visible;
                            postData.Modifiedby = currentUser.CurrentUser.ID;

                            // The reply is parsed the same way as a delete reply, so a failed
                            // parse takes the enum default through the switch.
                            dynamic result = Objects.Helpers.APIHelper<Objects.Proxies.ResponseProxy>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Doctor.ACTIVE_INACTIVE_VET, Objects.Constants.SourceIdenfifier.Desktop, postData);
                            Objects.Constants.ResponseProxyStatus status;
                            Enum.TryParse(result.Message, out status);
                            switch (status)
                            {

                                case Objects.Constants.ResponseProxyStatus.Exist:
                                case Objects.Constants.ResponseProxyStatus.Error:
                                case Objects.Constants.ResponseProxyStatus.Failed:
                                    AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                    Common.CommonResource.RemoveCursor();
                                    break;
                                case Objects.Constants.ResponseProxyStatus.InUse:
                                    AlertConfirm("This Referring Vet is assigned to a Patient and\n cannot be deleted.", "", false);
                                    Common.CommonResource.RemoveCursor();
                                    break;
                                // Success arrives as the Deleted status. The message forms the
                                // past tense by appending 'd', so Activate gives 'Record activated
                                // successfully.' and Deactivate 'Record deactivated successfully.'
                                case Objects.Constants.ResponseProxyStatus.Deleted:
                                    AlertConfirm("Record " + Title.ToLower() + "d successfully.", string.Empty, false);
                                    // The list is reloaded with pIsInActive. Unlike the delete
                                    // path, SetTileViewFocussed is not called afterward.
                                    Referrals = listReferralVat(pIsInActive);
                                    OnPropertyChanged("Referrals");
                                    Common.CommonResource.RemoveCursor();
                                    break;
                            }

                            
                        }
                        // Runs after every confirmation outcome, so a declined prompt still clears
                        // the cursor and loader.
                        Common.CommonResource.RemoveCursor();
                        HideChildFormLoader();
                    }
                }, this.OnError);

        }
        #endregion

        /// <summary>
        /// This method is used to Show In-Active Records
        /// </summary>
        private void ShowInActiveVet(object IsInActive)
        {
            ShowChildFormLoader();
            this.DoGenericWork(() =>
            {
            },
                    () =>
                    {
                        if (!Common.AppNetworkListUser.IsInternetAvailable())
                        {
                            HideChildFormLoader();
                            Common.CommonResource.NoInternetConnection();
                            return;
                        }
                        // The parameter is cast to ToggleButton, which CheckBox derives from. Its
                        // IsChecked value is stored in pIsInActive before the reload, so later
                        // delete and activation reloads use the same filter.
                        pIsInActive = (bool)((ToggleButton)IsInActive).IsChecked;

                        // Reloads the full list, which restores the recent-records banner and
                        // drops any search text's effect.
                        Referrals = listReferralVat(pIsInActive);
                        this.OnPropertyChanged("Referrals");
                        HideChildFormLoader();
                    },
                    this.OnError);
        }

        private DelegateCommand<object> _isrefferalInActiveCommand;
        public object InActiveCommand
        {
            get
            {
                // Cached command whose parameter must be the toggle control itself, not the
                // WrapPanel that search and refresh receive.
                return _isrefferalInActiveCommand ?? (_isrefferalInActiveCommand = new DelegateCommand<object>(this.ShowInActiveVet, arg => true));
            }
        }

        #endregion
    }
}
