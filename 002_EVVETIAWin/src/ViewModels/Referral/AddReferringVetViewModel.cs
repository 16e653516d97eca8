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
    /// loading and saving; this view model carries the vet it was opened with and the view.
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
    }
}
