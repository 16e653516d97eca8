using EVVETIA.Win.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Client
{
    /// <summary>
    /// Add/edit owner view model. The owner form (_AddOwner) does its own loading and saving; this
    /// view model carries the owner it was opened with and the view.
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
    }
}
