using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Client
{
    /// <summary>
    /// Add/edit owner view model. The owner form (_AddOwner) does its own loading; this view model
    /// carries the owner it was opened with and the view, and saves the form's owner.
    /// </summary>
    class AddClientViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The owner the screen was opened with: an Owner to edit, a blank Owner for a new one, or
        /// null when the screen reads its state from the application properties.
        /// </summary>
        public Owner Owner { get; private set; }

        public AddClientViewModel(object context)
        {
            Owner = context as Owner;
            // Queued behind the view's construction, so View is set by the time it runs.
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ViewLoaded));
        }

        /// <summary>
        /// Shows the view the data handed on through AppHelper.SetFormData (null when none).
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }

        /// <summary>
        /// Posts the form's owner, with its contact, to the Client service (an empty ID adds a
        /// client); the answer's Data is the client's id.
        /// </summary>
        public static ResponseProxy SaveOwner(Owner owner)
        {
            var client = new ClientModel
            {
                ID = owner.ID,
                UserID = owner.UserID,
                ContactID = owner.ContactID,
                Title = owner.Title,
                FirstName = owner.FirstName,
                LastName = owner.LastName,
                ClientAlert = owner.ClientAlert,
                IsClientDisplayAlert = owner.IsClientDisplayAlert,
                Contact = new ContactModel
                {
                    ID = owner.ContactID,
                    // The form shows both address lines as one (ToOwner), and saves it as the first.
                    Address1 = owner.Address,
                    Address2 = string.Empty,
                    City = owner.City,
                    State = owner.State,
                    StateID = owner.StateID,
                    Country = owner.Country,
                    CountryID = owner.CountryID,
                    Zip = owner.PostalCode,
                    Email = owner.EmailAddress,
                    PrimaryPhone = owner.PrimaryPhoneNumber,
                    AlternatePhone = owner.AltPhoneNumber
                }
            };
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Client.SAVE_CLIENT, client, SourceIdenfifier.WebAPIClient);
        }
    }
}
