/*
 * Loads practice records from the admin practice-list route and exposes them to a grid as
 * ManagePractices, along with add, edit, delete, search and refresh commands. Each API
 * PracticeModel is flattened into a ManagePractice, merging its ContactDetails into flat fields.
 * Add and edit both open AddManagePracticeViewModel; they differ only in the form data passed to
 * AppHelper.SetFormData beforehand. Delete, search and refresh run inside DoGenericWork between
 * ShowChildFormLoader and HideChildFormLoader, and they replace the whole list. ManagePractices
 * has a plain private setter, so each replacement must be followed by a manual OnPropertyChanged
 * call or the grid keeps showing the old list.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels
{
    class ManagePracticeViewModel : GenericFormViewModel
    {
        private object _selectedItem;
        public List<ManagePractice> ManagePractices { get; private set; }
        private ICommand _addManagePracticeCommand;

        private EVVETIA.Win.Commands.DelegateCommand<ManagePractice> _managePracticeSelectedCommand;
        private EVVETIA.Win.Commands.DelegateCommand<ManagePractice> _managePracticeDeletedCommand;
        private EVVETIA.Win.Commands.DelegateCommand<object> _managePracticeSearchCommand;
        private EVVETIA.Win.Commands.DelegateCommand<object> _managePracticeRefershCommand;

        public ManagePracticeViewModel()
        {
            // Fetching the list in the constructor also sets TotalCount and ShowandHide, so those
            // bound values are ready before the view is shown.
            ManagePractices = listManagePractice();

            myValue = 3;
        }

        LogonModel currentUser = AppHelper.GetCurrentUser();
        /// <summary>
        /// Calls the practice-list route with no search argument and maps each result into a
        /// ManagePractice. As a side effect it sets the empty-state message and the visibility
        /// flag: an empty result gives TotalCount "No record was found." and ShowandHide false.
        /// </summary>
        private List<ManagePractice> listManagePractice()
        {

            List<Objects.Models.Admin.PracticeModel> finalList = new List<Objects.Models.Admin.PracticeModel>();
            finalList = APIHelper<List<PracticeModel>>.GetJsonAsync(ServiceRouteData.Portal.Admin.Practice.GET_PRACTICE_LIST, SourceIdenfifier.WINFORM);

            List<ManagePractice> referalList = new List<ManagePractice>();
            if (finalList.Count > 0)
            {
                TotalCount = ("");
                ShowandHide = true;
                foreach (PracticeModel item in finalList)
                {
                    ManagePractice obj = new ManagePractice();
                    obj.Name = item.Name;
                    obj.Type = item.Type;
                    obj.ID = item.ID;
                    obj.ContactID = item.ContactID;
                    obj.LogoFileID = item.LogoFileID;
                    // Both address lines are joined with a space even when one is blank, so
                    // Address1 "12 Main" and an empty Address2 give "12 Main " with a trailing
                    // space.
                    obj.Address = item.ContactDetails.Address1 + " " + item.ContactDetails.Address2;
                    obj.StateID = item.ContactDetails.StateID;
                    obj.CountryID = item.ContactDetails.CountryID;
                    // State and Country take the free-text OtherState and OtherCountry values,
                    // while StateID and CountryID carry the ids separately.
                    obj.State = item.ContactDetails.OtherState;
                    obj.Country = item.ContactDetails.OtherCountry;
                    obj.PostalCode = item.ContactDetails.Zip;
                    obj.EmailAddress = item.ContactDetails.Email;
                    obj.PrimaryPhoneNumber = item.ContactDetails.PrimaryPhone;
                    obj.AltPhoneNumber = item.ContactDetails.AlternatePhone;
                    referalList.Add(obj);
                }
            }
            else
            {
                TotalCount = ("No record was found.");
                ShowandHide = false;
            }

            return referalList;
        }

        public object SelectedRow
        {
            get { return _selectedItem; }
            // Raises the change notification first. It then opens the add/edit view only when the
            // value is a ManagePractice, so null or any other object is stored without navigating.
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedRow");

                if (_selectedItem is ManagePractice)
                    AppHelper.LoadView(new AddManagePracticeViewModel());
            }
        }
        public ICommand AddItemCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding shares one
                // instance.
                if (this._addManagePracticeCommand == null)
                    this._addManagePracticeCommand = new DelegateCommand(AddManagePractice);
                return this._addManagePracticeCommand;
            }
        }

        public DelegateCommand<ManagePractice> GridItemEditCommand
        {
            get
            {
                // Lazily creates and caches the edit command. Its can-execute predicate returns
                // true, so the command is always enabled.
                return _managePracticeSelectedCommand ?? (_managePracticeSelectedCommand =
                    new DelegateCommand<ManagePractice>(ManagePracticeSelected,
                                                                    arg => { return true; }));
            }
        }
        /// <summary>
        /// To add new record
        /// </summary>
        private void AddManagePractice()
        {
            // The wait cursor covers the view load and is cleared by CommonResource.RemoveCursor
            // afterwards.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Passing null here, where the edit path passes the selected row, is the only thing
            // that separates adding from editing.
            AppHelper.SetFormData(null);
            AppHelper.LoadView(new AddManagePracticeViewModel());
            CommonResource.RemoveCursor();
        }

        /// <summary>
        /// To view and edit on click
        /// </summary>
        /// <param name="context"></param>
        private void ManagePracticeSelected(ManagePractice context)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Assigning SelectedRow runs its setter, which raises the change notification and
            // calls LoadView on its own because context is a ManagePractice.
            SelectedRow = context;
            AppHelper.SetFormData(context);
            AppHelper.LoadView(new AddManagePracticeViewModel());
            CommonResource.RemoveCursor();
        } 

        public DelegateCommand<ManagePractice> GridItemDeleteCommand
        {
            get
            {
                return _managePracticeDeletedCommand ?? (_managePracticeDeletedCommand =
                    new DelegateCommand<ManagePractice>(DeleteManagePractice,
                                                                    arg => { return true; }));
            }
        }
        /// <summary>
        /// Deletes the practice, then reloads the records
        /// </summary>
        /// <param name="context"></param>
        private void DeleteManagePractice(ManagePractice context)
        {
            // The loader is hidden at the end of the second delegate, including when context is
            // null.
            ShowChildFormLoader();
            DoGenericWork(() =>
            {

            }, () =>
            {
                if (context != null)
                {
                    dynamic practice = new System.Dynamic.ExpandoObject();
                    practice.id = context.ID;
                    // The id is sent as an ExpandoObject property named id. The returned
                    // ResponseProxy is not inspected before the list is reloaded.
                    APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.Portal.Admin.Practice.DELETE_UNAPPROVED_PRACTICE, SourceIdenfifier.WINFORM, practice);
                    // Reloads the unfiltered list, so any active search filter is dropped after a
                    // delete.
                    ManagePractices = listManagePractice();
                    OnPropertyChanged("ManagePractices");
                }
                HideChildFormLoader();
                
            }, OnError);
        }

        private double myValue;
        public double MyValue            
        {
            get { return myValue; }
            set
            {

                // Notification fires only on an actual change; assigning the current value again
                // raises nothing.
                if (myValue != value)
                {                    
                    myValue = value;
                    OnPropertyChanged("MyValue");
                }                
            }
        }


        /// <summary>
        /// Search practices based on the search text
        /// </summary>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public List<ManagePractice> SearchReferralVat(string searchText)
        {
            List<PracticeModel> finalList = new List<PracticeModel>();
            dynamic search = new System.Dynamic.ExpandoObject();
            search.searchText = searchText;
            finalList = APIHelper<List<PracticeModel>>.GetJsonAsync(ServiceRouteData.Portal.Admin.Practice.GET_PRACTICE_LIST, SourceIdenfifier.WINFORM, search);

            List<ManagePractice> resultList = new List<ManagePractice>();
            if (finalList.Count > 0)
            {
                foreach (PracticeModel item in finalList)
                {
                    ManagePractice obj = new ManagePractice();
                    obj.Name = item.Name;
                    obj.Type = item.Type;
                    obj.ID = item.ID;
                    obj.ContactID = item.ContactID;
                    obj.LogoFileID = item.LogoFileID;
                    obj.Address = item.ContactDetails.Address1 + " " + item.ContactDetails.Address2;
                    obj.StateID = item.ContactDetails.StateID;
                    obj.CountryID = item.ContactDetails.CountryID;
                    obj.State = item.ContactDetails.OtherState;
                    obj.Country = item.ContactDetails.OtherCountry;
                    obj.PostalCode = item.ContactDetails.Zip;
                    obj.EmailAddress = item.ContactDetails.Email;
                    obj.PrimaryPhoneNumber = item.ContactDetails.PrimaryPhone;
                    obj.AltPhoneNumber = item.ContactDetails.AlternatePhone;

                    resultList.Add(obj);
                }
            }
            return resultList;

        }

        /// <summary>
        /// The command parameter is the search box control itself, not its text.
        /// </summary>
        private void SearchManagePractice(object searchText)
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {

            }, () =>
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Any parameter other than a RadWatermarkTextBox leaves the list as it is, but the
                // cursor and loader are still cleared below.
                if (searchText is RadWatermarkTextBox)
                {
                    TextBox tb = searchText as TextBox;
                    // Trimming means "  abc " is sent as "abc".
                    ManagePractices = SearchReferralVat(tb.Text.Trim());

                    // Only ShowandHide is updated here; TotalCount keeps whatever text the last
                    // full load set.
                    if (ManagePractices.Count != 0)
                    {
                        ShowandHide = true;
                    }
                    else
                    {
                        ShowandHide = false;
                    }
                    OnPropertyChanged("ManagePractices");
                }
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            }, OnError);
        }

        public object SearchManagePracticeCommand
        {
            get
            {
                // Lazily created and cached like the other commands, and always executable.
                return _managePracticeSearchCommand ?? (_managePracticeSearchCommand =
                           new DelegateCommand<object>(SearchManagePractice,
                                                               arg => { return true; }));
            }
        }


        public object RefershCommand
        {
            get
            {
                return _managePracticeRefershCommand ?? (_managePracticeRefershCommand =
                           new DelegateCommand<object>(RefershManagePractice,
                                                               arg => { return true; }));
            }
        }

        /// <summary>
        /// The parameter is expected to be the search box. Its text is cleared so the box matches
        /// the unfiltered list reloaded below.
        /// </summary>
        private void RefershManagePractice(object searchText)
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            }, () =>
            {
                (searchText as RadWatermarkTextBox).Text = "";
                // listManagePractice also resets TotalCount and ShowandHide for the full result
                // set.
                ManagePractices = listManagePractice();
                OnPropertyChanged("ManagePractices");
                HideChildFormLoader();
            }, OnError);
        }

    }
}
