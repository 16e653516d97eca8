using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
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
        /// client); the answer's Data is the client's id. A saved owner is reloaded into the owner
        /// drop-downs' list (UserSetting.ClientListForDDL), which sign-in filled.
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
                Contact = ContactOf(owner.ContactID, owner.Address, owner.City, owner.State, owner.StateID, owner.Country, owner.CountryID, owner.PostalCode, owner.EmailAddress, owner.PrimaryPhoneNumber, owner.AltPhoneNumber)
            };
            ResponseProxy result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Client.SAVE_CLIENT, client, SourceIdenfifier.WebAPIClient);
            if (result != null && result.Status)
                CommonResource.RefreshClientDataForDDL();
            return result;
        }

        /// <summary>
        /// The contact an owner or referring vet form saves. The forms show both address lines as
        /// one (the lists join them), and save it as the first.
        /// </summary>
        public static ContactModel ContactOf(Guid id, string address, string city, string state, int? stateID, string country, int? countryID, string zip, string email, string phone, string altPhone)
        {
            return new ContactModel { ID = id, Address1 = address, Address2 = string.Empty, City = city, State = state, StateID = stateID, Country = country, CountryID = countryID, Zip = zip, Email = email, PrimaryPhone = phone, AlternatePhone = altPhone };
        }

        /// <summary>
        /// The Patients tab's tiles: the patients of the owner shown.
        /// </summary>
        public List<PatientModel> Patients { get; private set; }

        /// <summary>
        /// Shows the owner opened for editing and lists its patients, those whose name holds the
        /// search text when there is one.
        /// </summary>
        public void ShowPatients(Owner owner, string searchText = null)
        {
            Owner = owner;
            Patients = (CommonResource.GetPatientListByClientId(owner.ID) ?? new List<PatientModel>())
                .Where(p => string.IsNullOrEmpty(searchText) || (p.PatientName ?? "").IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            TotalCount = Patients.Count > 0 ? "" : "No record was found.";
            OnPropertyChanged("Patients");
        }

        private DelegateCommand<object> _searchPatientCommand;
        /// <summary>
        /// The Patients tab's Search (the search box's text) and, with no text, Refresh.
        /// </summary>
        public ICommand SearchPatientCommand
        {
            get { return _searchPatientCommand ?? (_searchPatientCommand = new DelegateCommand<object>(text => ShowPatients(Owner, ((text as string) ?? "").Trim()))); }
        }

        private DelegateCommand _addPatientCommand;
        /// <summary>
        /// The Patients tab's Add: the patient form for a new patient of this owner.
        /// </summary>
        public ICommand AddPatientCommand
        {
            get { return _addPatientCommand ?? (_addPatientCommand = new DelegateCommand(() => ListPatientsViewModel.OpenPatient(new PatientModel { ClientID = Owner.ID, ClientName = Owner.FirstName, ClientLastName = Owner.LastName }))); }
        }

        private DelegateCommand<PatientModel> _gridItemEditCommand;
        /// <summary>
        /// A patient tile opened in the patient form.
        /// </summary>
        public ICommand GridItemEditCommand
        {
            get { return _gridItemEditCommand ?? (_gridItemEditCommand = new DelegateCommand<PatientModel>(ListPatientsViewModel.OpenPatient)); }
        }
    }
}
