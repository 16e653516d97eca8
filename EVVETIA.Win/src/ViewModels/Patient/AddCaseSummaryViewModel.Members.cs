using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Patient;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// The case summary form's commands, its client and the Cancel action (the lists, validation
    /// and image loader it shares with the other summary form are in SummaryFormViewModel).
    /// </summary>
    public partial class AddCaseSummaryViewModel
    {
        private EVVETIA.Win.Commands.DelegateCommand _CancelCommand;
        private EVVETIA.Win.Commands.DelegateCommand _loadedCommand;
        private EVVETIA.Win.Commands.DelegateCommand _unloadedCommand;
        private EVVETIA.Win.Commands.DelegateCommand _printPreviewCommand;

        public AddCaseSummaryViewModel(IGenericView view) : base(view)
        {
        }

        public EVVETIA.Win.Commands.DelegateCommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new EVVETIA.Win.Commands.DelegateCommand(ViewLoaded));

        public EVVETIA.Win.Commands.DelegateCommand PrintPreviewCommand => _printPreviewCommand ?? (_printPreviewCommand = new EVVETIA.Win.Commands.DelegateCommand(PrintPreview_PDF));

        public EVVETIA.Win.Commands.DelegateCommand UnloadedCommand => _unloadedCommand ?? (_unloadedCommand = new EVVETIA.Win.Commands.DelegateCommand(ViewUnLoaded));

        private Guid _clientID;
        private ListCommonModel _clientListItems;

        /// <summary>
        /// The clients the form offers (those with patients, narrowed to the user's own by role),
        /// fetched the first time they are read.
        /// </summary>
        public ListCommonModel ClientListItems
        {
            get { return _clientListItems ?? (_clientListItems = ClientList()); }
        }

        /// <summary>
        /// The chosen client; choosing one loads its patients into PatientList.
        /// </summary>
        public Guid ClientID
        {
            get { return _clientID; }
            set
            {
                _clientID = value;
                OnPropertyChanged(nameof(ClientID));
                if (value != Guid.Empty)
                {
                    UpdatePatientListByClientID(value);
                }
            }
        }

        /// <summary>
        /// Leaves the form: after confirming when there are unsaved changes, goes back to the
        /// case summary list, or to the medical history when a patient is being searched
        /// ("SearchPatientID").
        /// </summary>
        private void CancelView()
        {
            var view = View as _AddCaseSummary;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged"]) && !ConfirmSaveChanged(string.Empty, true))
            {
                Mouse.OverrideCursor = null;
                return;
            }
            if (view != null)
            {
                view.btnCancel.IsEnabled = false;
            }
            object searchPatientID = Application.Current.Properties["SearchPatientID"];
            if (searchPatientID == null || new Guid(searchPatientID.ToString()) == Guid.Empty)
            {
                Application.Current.Properties.Remove("QuickViewSearchDetail");
                AppHelper.LoadView(new CaseSummaryViewModel());
            }
            else
            {
                AppHelper.LoadView(new MedicalHistoryViewModel());
            }
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
        }
    }
}
