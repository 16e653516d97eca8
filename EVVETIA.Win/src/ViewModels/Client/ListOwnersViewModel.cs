using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Client
{
    /// <summary>
    /// Owner (client) list view model: loads the practice's active owners as tiles, sorted by
    /// last name and then first name.
    /// </summary>
    class ListOwnersViewModel : GenericFormViewModel
    {
        public List<Owner> Owners { get; private set; }

        /// <summary>
        /// Loads the active owners; the context is not used (the list screen passes null).
        /// </summary>
        public ListOwnersViewModel(object context)
        {
            Owners = ListOwners();
            OnPropertyChanged("Owners");
        }

        /// <summary>
        /// The owners the Client service returns, as tiles; sets the list's count text.
        /// </summary>
        private List<Owner> ListOwners(bool isInActive = false, string searchText = null)
        {
            dynamic postData = new ExpandoObject();
            postData.isInActive = isInActive;
            // With search text the Client service's search answers instead of the whole list.
            if (!string.IsNullOrEmpty(searchText))
                postData.searchText = searchText;
            List<ClientModel> clients = APIHelper<List<ClientModel>>.GetJsonAsync(string.IsNullOrEmpty(searchText) ? ServiceRouteData.App.Client.GET_ALL_CLIENT : ServiceRouteData.App.Client.SEARCH_CLIENT, SourceIdenfifier.Desktop, postData) ?? new List<ClientModel>();
            List<Owner> owners = clients.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).Select(ToOwner).ToList();
            TotalCount = owners.Count > 0 ? "" : "No record was found.";
            ShowandHide = owners.Count > 0;
            return owners;
        }

        /// <summary>
        /// One tile from a client: names, contact details and alert; a client without contact
        /// gets empty contact fields.
        /// </summary>
        public static Owner ToOwner(ClientModel client)
        {
            var contact = client.Contact;
            return new Owner
            {
                ID = client.ID,
                UserID = client.UserID,
                ContactID = client.ContactID,
                Title = client.Title,
                FirstName = client.FirstName,
                LastName = client.LastName,
                ClientAlert = client.ClientAlert,
                IsClientDisplayAlert = client.IsClientDisplayAlert,
                Address = contact == null ? null : (contact.Address1 + " " + contact.Address2).Trim(),
                City = contact?.City,
                State = contact?.State,
                StateID = contact?.StateID,
                Country = contact?.Country,
                CountryID = contact?.CountryID,
                PostalCode = contact?.Zip,
                EmailAddress = contact?.Email,
                PrimaryPhoneNumber = contact?.PrimaryPhone,
                AltPhoneNumber = contact?.AlternatePhone
            };
        }

        private DelegateCommand<object> _searchOwnerCommand;
        /// <summary>
        /// Search: the owners whose names hold the search box's text (the parameter); an empty
        /// text lists them all.
        /// </summary>
        public ICommand SearchOwnerCommand
        {
            get { return _searchOwnerCommand ?? (_searchOwnerCommand = new DelegateCommand<object>(text => Reload(((text as string) ?? "").Trim()))); }
        }

        private DelegateCommand _refreshOwnerCommand;
        /// <summary>
        /// Refresh: reloads the whole list.
        /// </summary>
        public ICommand RefreshOwnerCommand
        {
            get { return _refreshOwnerCommand ?? (_refreshOwnerCommand = new DelegateCommand(() => Reload(null))); }
        }

        private DelegateCommand _addItemCommand;
        /// <summary>
        /// Add: opens the owner form for a new owner.
        /// </summary>
        public ICommand AddItemCommand
        {
            get { return _addItemCommand ?? (_addItemCommand = new DelegateCommand(() => OpenOwner(null))); }
        }

        private DelegateCommand<Owner> _gridItemEditCommand;
        /// <summary>
        /// A tile's owner opened in the owner form.
        /// </summary>
        public ICommand GridItemEditCommand
        {
            get { return _gridItemEditCommand ?? (_gridItemEditCommand = new DelegateCommand<Owner>(OpenOwner)); }
        }

        private bool _isInActive;
        private DelegateCommand<object> _inActiveCommand;
        /// <summary>
        /// The inactive check box (its IsChecked the parameter): lists the inactive owners, or the
        /// active ones again.
        /// </summary>
        public ICommand InActiveCommand
        {
            get { return _inActiveCommand ?? (_inActiveCommand = new DelegateCommand<object>(isChecked => { _isInActive = isChecked as bool? == true; Reload(null); })); }
        }

        private void Reload(string searchText)
        {
            Owners = ListOwners(_isInActive, searchText);
            OnPropertyChanged("Owners");
        }

        /// <summary>
        /// Opens _AddOwner for the owner (null: a new one), on its client tab.
        /// </summary>
        private void OpenOwner(Owner owner)
        {
            Application.Current.Properties.Remove("HistoryRecordID");
            Application.Current.Properties["TabID"] = 1;
            AppHelper.SetFormData(owner);
            AppHelper.LoadView(new AddClientViewModel(owner));
        }
    }
}
