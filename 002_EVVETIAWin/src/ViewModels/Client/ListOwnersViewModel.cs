using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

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
        private List<Owner> ListOwners(bool isInActive = false)
        {
            dynamic postData = new ExpandoObject();
            postData.isInActive = isInActive;
            List<ClientModel> clients = APIHelper<List<ClientModel>>.GetJsonAsync(ServiceRouteData.App.Client.GET_ALL_CLIENT, SourceIdenfifier.Desktop, postData) ?? new List<ClientModel>();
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
    }
}
