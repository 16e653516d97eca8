/*
 * Loads a client's patients and a patient's medical history from the service and shows them on the
 * _MedicalHistory view. Setting ClientID fetches that client's patients into PatientList, with the
 * request shaped by the current user's role and permissions. The filter command then loads the
 * selected patient's history into listPatientHistory and shows or hides the grid, export, search
 * and merge controls to match. Both paths cast View to _MedicalHistory and set its controls
 * directly, so the view must be attached before either runs.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Commands;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region Properties
        /// <summary>
        /// Command fields start null; FilterPatientCommand creates its command on first access, and
        /// the others are assumed to follow the same pattern.
        /// </summary>
        private DelegateCommand<Models.Patient> _ownerSelectedCommand = null;
        public List<EVVETIA.Win.Models.Patient> listPatientHistory { get; set; }
        public List<EVVETIA.Win.Models.Patient> listExportPatientHistory { get; set; }
        public List<EVVETIA.Win.Models.Patient> listSearchPatientHistory { get; set; }
        public List<EVVETIA.Win.Models.Patient> listClientPatientHistory { get; set; }
        public List<RecordTypeClass> lstRecordTypeClass { get; set; }
        DelegateCommand<Models.Patient> _patientSelectedCommand = null;
        DelegateCommand<Models.Patient> _referringVetSelectedCommand = null;
        DelegateCommand<Models.Patient> _PatientHistoryCommand = null;
        DelegateCommand<Models.Patient> _PatientHistoryDeleteCommand = null;
        DelegateCommand<Models.Patient> _PatientViewHistoryCommand = null;
        DelegateCommand<Models.Patient> _showReportCommand = null;
        DelegateCommand<Models.Patient> _excelCommand = null;
        DelegateCommand<object> _patientFilterCommand = null;
        DelegateCommand<object> _ChkAllCheakboxCommand = null;
        DelegateCommand<object> _ChkAllCheakboxGridCommand = null;
        private DelegateCommand _addMedicalHistoryCommand = null;
        private DelegateCommand _exportSignPdfReportCommand = null;

        // Created for Patient History PopUp
        private DelegateCommand _PopupOpenCommand = null;

        // Created for Patient History PopUp Close
        private DelegateCommand<object> _ClosePopupCommand = null;

        // Created for Pdf Report Merge
        private DelegateCommand _MargePdfReportCommand = null;

        // Search Command 
        private DelegateCommand _SearchCommandCommand = null;
        private DelegateCommand _ClearSearchCommandCommand = null;
        private DelegateCommand<Models.Auditlog> _auditlogCommand = null;
        private DelegateCommand _loadedCommand = null;
        public List<EVVETIA.Objects.Models.Patient.PatientModel> PatientList { get; set; }
        public EVVETIA.Objects.Models.ListCommonModel clientList { get; set; }


        public string pClientName;
        public string pPatientName;
        private double myValue;

        private int _pFileCount;

        private bool _isAuditLogReport;

        // Get SearchBy parameter
        private bool ResearchDateExist = false;
        /// <summary>
        /// Backing field for ClientID; Guid.Empty means no client is chosen.
        /// </summary>
        private Guid _clientID;
        public Guid ClientID
        {
            get { return _clientID; }
            set
            {
                _clientID = value;
                OnPropertyChanged("ClientID");
                // A real client triggers a service fetch, while Guid.Empty replaces PatientList
                // with a new empty list, so the patient combo empties rather than keeping the old
                // client's patients.
                if (ClientID != Guid.Empty)
                {
                    UpdatePatientListByClientID(ClientID);
                }
                else
                {
                    List<PatientModel> temp = new List<PatientModel>();
                    PatientList = temp;
                    OnPropertyChanged("PatientList");
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Set up default values for the screen
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        /// <summary>
        /// Starts MyValue at 1 and sets the page header before any data is loaded.
        /// </summary>
        public MedicalHistoryViewModel() : base()
        {
            myValue = 1;
            AppHelper.SetPageHeader("Patient Medical History");
        }

        #endregion

        #region Filter Patient
        /// <summary>
        /// Filter Patient List 
        /// </summary>
        public object FilterPatientCommand
        {
            get
            {
                // The command is built on the first get and cached in the field, and its
                // can-execute delegate always returns true, so filtering is never disabled by the
                // command itself.
                return _patientFilterCommand ??
                       (_patientFilterCommand =
                           new DelegateCommand<object>(FilterPatient, delegate { return true; }));
            }
        }

        /// <summary>
        /// Fills PatientList for one client, sorted by PatientName, from one of two service routes,
        /// then adjusts the view's patient combo box.
        /// </summary>
        private void UpdatePatientListByClientID(Guid clientID)
        {
            // Without a connection it shows the no-internet message and returns, leaving
            // PatientList and the combo box unchanged.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            List<PatientModel> result = new List<PatientModel>();
            // This branch needs a non-empty RefVatId and an all-roles permission on the
            // _MedicalHistory screen; every other user goes to the plain by-client route.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory")))
            {
                dynamic browsePrams = new ExpandoObject();
                // Every id starts as Guid.Empty, so the service gets all keys even when a role
                // adds no vet filter; clientId is then overwritten with the real client.
                browsePrams.clientId = Guid.Empty;
                browsePrams.id = Guid.Empty;
                browsePrams.refVetId = Guid.Empty;
                browsePrams.pracVetId = Guid.Empty;
                browsePrams.clientId = clientID;
                browsePrams.isInActive = false;

                // RefVatId goes into refVetId only for role value 16 and into pracVetId only for
                // role value 4; any other role sends both as Guid.Empty.
                if (currentUser.CurrentUser.RoleBitValue == 16) // referring vet role
                {
                    if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory")))
                    {
                        browsePrams.refVetId = currentUser.CurrentUser.RefVatId;
                    }
                }
                if (currentUser.CurrentUser.RoleBitValue == 4) // practice vet role
                {
                    if (IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory")))
                    {
                        browsePrams.pracVetId = currentUser.CurrentUser.RefVatId;
                    }
                }
                // Sorting is skipped when the call returns null, and the null result still reaches
                // PatientList below.
                result = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENT, SourceIdenfifier.ALL, browsePrams);
                if (result != null)
                {
                    result = result.OrderBy(p => p.PatientName).ToList();
                }
            }
            else
            {
                // Only clientId is sent here, with no vet or inactive filter.
                dynamic browsePrams = new ExpandoObject();
                browsePrams.clientId = clientID;
                result = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENTID, SourceIdenfifier.ALL, browsePrams);

                if (result != null)
                {
                    result = result.OrderBy(p => p.PatientName).ToList();
                }
            }
            // With two or more patients the combo text is cleared so the user must pick one; for
            // example, 3 results give a blank combo holding 3 items.
            if (result != null && result.Count > 1)
            {
                ((EVVETIA.Win.Views.Partial.Patient._MedicalHistory)this.View).rcbPatient.Text = null;
                PatientList = result;
                OnPropertyChanged("PatientList");
                return;
            }
            // Reached with null, zero or one patient; selecting index 0 picks the only patient
            // when exactly one comes back.
            PatientList = result;
            OnPropertyChanged("PatientList");
            ((EVVETIA.Win.Views.Partial.Patient._MedicalHistory)this.View).rcbPatient.SelectedIndex = 0;
        }

        /// <summary>
        /// Always returns a new empty ListCommonModel and never calls the service.
        /// </summary>
        private ListCommonModel ClientList()
        {
            ListCommonModel result = new ListCommonModel();
            return result;

        }

        #endregion
        #region Methods

        /// <summary>
        /// Change notification is raised only when the new value differs; the constructor and
        /// FilterPatient write the field directly, so their resets to 1 raise no notification.
        /// </summary>
        public double MyValue
        {
            get
            {
                return this.myValue;
            }
            set
            {
                if (this.myValue != value)
                {
                    this.myValue = value;
                    OnPropertyChanged("MyValue");
                }
            }
        }
        /// <summary>
        /// Filter Patient List 
        /// </summary>
        /// <param name="searchText">Search source</param>
        public void FilterPatient(object searchText)
        {
            #region Variable Declaration

            // The view is cast once and reused for every visibility change below.
            EVVETIA.Win.Views.Partial.Patient._MedicalHistory pPageValue = (EVVETIA.Win.Views.Partial.Patient._MedicalHistory)this.View;

            #endregion

            #region Begin Filter

            this.ShowChildFormLoader();
            // The first delegate is empty, so all work runs in the second one, and failures are
            // sent to OnError.
            this.DoGenericWork(() =>
            {
                //IGNORE          
            }, () =>
            {
                // The loader is hidden here and again at the end of the delegate, so the
                // no-internet case hides it twice.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    this.HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }

                #region Check Search Object Type

                else if (searchText is Telerik.Windows.Controls.RadComboBox)
                {

                    myValue = 1;
                    // listSearchPatientHistory is given the same list object as
                    // listPatientHistory, so changes made through one are seen through the other.
                    listPatientHistory = listPatient();
                    listSearchPatientHistory = listPatientHistory;
                    OnPropertyChanged("listPatientHistory");

                    // A stored flag of "0" shows the normal buttons; any other value shows the
                    // return button and minimizes the calendar window, so the user sees the
                    // history screen in front.
                    if (System.Windows.Application.Current.Properties["IsCalendarBack"].ToString() == "0")
                    {
                        AppHelper.SetMedicalReturnButton(false);
                        AppHelper.SetButtonVisibility(true);
                    }
                    else
                    {
                        AppHelper.SetMedicalReturnButton(true);
                        AppHelper.SetButtonVisibility(false);

                        foreach (System.Windows.Window window in System.Windows.Application.Current.Windows)
                        {
                            // Every open window with this title is minimized, not just the first
                            // one found.
                            if (window.Title == "EVVETIA Calendar")
                            {
                                window.WindowState = WindowState.Minimized;
                            }
                        }

                    }

                    //Get Record Type List
                    if (listPatientHistory != null && listPatientHistory.Count > 0)
                    {
                        List<string> lstNoteType = new List<string>();
                        // Distinct note types, sorted; only whether the list is non-empty is used
                        // below to decide if the grid is shown.
                        lstNoteType = listPatientHistory.OrderBy(x => x.NoteType).Select(x => x.NoteType).Distinct().ToList();
                        if (lstNoteType != null && lstNoteType.Count > 0)
                        {
                            if (pPageValue != null)
                            {
                                // The merge button stays hidden on every fresh load.
                                pPageValue.DisplayGrid.Visibility = Visibility.Visible;
                                pPageValue.btnExport.Visibility = Visibility.Visible;
                                pPageValue.btnSearchPatientMedicalHistory.Visibility = Visibility.Visible;
                                pPageValue.btnMarge.Visibility = Visibility.Hidden;
                            }
                            // Called only when at least one note type exists, passing false.
                            FillListboxData(false);
                        }

                    }
                    else
                    {
                        // A null or empty history hides the search panel, the grid and every
                        // action button, so no stale rows or actions stay visible.
                        if (pPageValue != null)
                        {
                            pPageValue.SearchGrid.Visibility = Visibility.Hidden;
                            pPageValue.wrpSearch.Visibility = Visibility.Hidden;
                            pPageValue.DisplayGrid.Visibility = Visibility.Hidden;
                            pPageValue.btnExport.Visibility = Visibility.Hidden;
                            pPageValue.btnSearchPatientMedicalHistory.Visibility = Visibility.Hidden;
                            pPageValue.btnMarge.Visibility = Visibility.Hidden;
                        }
                    }
                }

                #endregion 

                // Runs after every branch, including the no-internet case and an argument that is
                // not a combo box.
                this.HideChildFormLoader();
            }, this.OnError);

            #endregion

        }
        #endregion
    }
}
