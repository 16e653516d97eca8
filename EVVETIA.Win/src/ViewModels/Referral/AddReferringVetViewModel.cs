using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Referral
{
    /// <summary>
    /// Add/edit referring vet view model. The referring vet form (_AddReferringVet) does its own
    /// loading; this view model carries the vet it was opened with and the view, and saves the
    /// form's vet.
    /// </summary>
    class AddReferringVetViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The vet the screen was opened with: a ReferralVat to edit or view, a blank one for a new
        /// vet, or null when the screen is opened for adding.
        /// </summary>
        public ReferralVat ReferringVet { get; private set; }

        public AddReferringVetViewModel() : this(null)
        {
        }

        public AddReferringVetViewModel(object context)
        {
            ReferringVet = context as ReferralVat;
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
        /// Posts the form's vet, an active referring vet with its contact, to the Doctor service
        /// (an empty VetID adds one); the answer's Data is the vet's id.
        /// </summary>
        public static ResponseProxy SaveVet(ReferralVat vet)
        {
            var model = new VetModel
            {
                ID = vet.VetID,
                UserID = vet.UserID,
                ContactID = vet.ContactID,
                Title = vet.Title,
                FirstName = vet.FirstName,
                LastName = vet.LastName,
                ReferringVet_PracticeID = vet.ReferringVet_PracticeID,
                ReferringVetPracticeName = vet.ReferringVetPracticeName,
                IsSharedEmail = vet.IsSharedEmail,
                IsActive = true,
                IsReferring = true,
                Contact = Client.AddClientViewModel.ContactOf(vet.ContactID, vet.Address, vet.City, vet.State, vet.StateID, vet.Country, vet.CountryID, vet.PostalCode, vet.EmailAddress, vet.PrimaryPhoneNumber, null)
            };
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Doctor.SAVE_VET, model, SourceIdenfifier.ReferringVet);
        }
    }
}
