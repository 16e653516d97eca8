using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Dynamic;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// A list of medical records of one kind shown as tiles (the notes of one type, the body
    /// weights), with search and refresh: the lock popup locks a record, and Add or a tile opens
    /// the record's form the way the medical history's Add and Edit open it.
    /// </summary>
    public abstract class MedicalRecordTilesViewModel<T> : TileListViewModel<T>
    {
        private readonly string[] _lockRoute;
        private DelegateCommand<object> _openCommand;

        protected MedicalRecordTilesViewModel()
        {
        }

        protected MedicalRecordTilesViewModel(IGenericView view, string[] lockRoute, string header)
        {
            View = view;
            _lockRoute = lockRoute;
            Header = header;
        }

        /// <summary>
        /// The page header of the form.
        /// </summary>
        protected string Header { get; set; }

        /// <summary>
        /// Opens the record whose ID the tile gives as parameter in its form.
        /// </summary>
        public DelegateCommand<object> OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand<object>(id => Open(new Guid(id.ToString()), null), arg => true)); }
        }

        /// <summary>
        /// A new view model of this list's form (its data template picks the view).
        /// </summary>
        protected abstract GenericFormViewModel NewForm();

        /// <summary>
        /// Opens the form for a new record, handed the form data given (none from the list's Add).
        /// </summary>
        public void Add(object formData = null)
        {
            Open(Guid.Empty, formData);
        }

        /// <summary>
        /// Opens the form as the medical history does: HistoryRecordID names the record to load
        /// (none for a new one); a record another user has open is refused.
        /// </summary>
        private void Open(Guid recordId, object formData)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var users = recordId == Guid.Empty ? null : CommonResource.GetUserDetailByUserIDandRecordID(recordId, currentUser.CurrentUser.ID);
            if (users != null && users.Count > 0)
            {
                AlertConfirm("This medical record is currently\n in use by " + users[0].UserName + ".", "EVVETIA Notice");
                return;
            }
            SetProperty("IsMedicalHistoryOpen", false);
            RemoveProperty("HistoryRecordID");
            if (recordId != Guid.Empty)
            {
                // As the medical history's Edit: the record's form shows with the patient's pane.
                SetProperty("HistoryRecordID", recordId);
                AppHelper.SetPatientSelected(true, "");
                AppHelper.SetMedicalRecordVisible(false);
                AppHelper.SetMedicalPanelVisible(true);
                AppHelper.SetMedicalReturnButton(false);
            }
            SetProperty("IsMedicalHistoryViewOnly", true);
            AppHelper.SetFormData(formData);
            AppHelper.SetPageHeader(Header);
            AppHelper.LoadView(NewForm());
        }

        /// <summary>
        /// Locks the record (the lock popup's LockRecordID) from the date picked, and lists the
        /// records again so that its tile shows it locked.
        /// </summary>
        public ResponseProxy Lock(object recordId, DateTime? lockDate)
        {
            dynamic parameters = new ExpandoObject();
            parameters.id = new Guid(recordId.ToString());
            parameters.lockDate = lockDate ?? DateTime.Now.Date;
            parameters.modifiedById = currentUser.CurrentUser.ID;
            ResponseProxy response = APIHelper<ResponseProxy>.GetJsonAsync(_lockRoute, SourceIdenfifier.App, parameters);
            ShowCharts(string.Empty);
            return response;
        }
    }
}
