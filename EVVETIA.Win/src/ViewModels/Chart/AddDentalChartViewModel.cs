/*
 * Holds the state behind a form for adding a dental chart: command backing fields, many bindable
 * lists, flags, and three ID properties whose setters start further loading. Setting ClientID
 * either loads patients through UpdatePatientListByClientID or empties PatientList. Setting
 * DentitionID checks connectivity before calling ResetDiagnosisandProcedure. Setting PatientID
 * hands any non-empty value to UpdatePatientID. Each setter stores and announces its value before
 * that dependent work, so bindings see the new ID before the follow-up call runs.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Each of these flags starts false on every new instance. None is static, so two open
        /// forms keep separate values.
        /// </summary>
        private bool IsFisttime = false;
        private bool IsTBT = false;
        bool IsAutoSaveToothImage = false;
        bool IsAutoSaveDefault = false;
        bool IsRemovedExistImage = false;
        bool IsDisplayFinalImage = false;
        bool IsAutoSaveFirstTime = false;
        bool IsToothsave = false;
        /// <summary>
        /// Four edit flags are declared together, one per suffix, and all are false at
        /// construction.
        /// </summary>
        bool IsManL_Edit = false, IsManR_Edit = false, IsMaxL_Edit = false, IsMaxR_Edit = false;
        bool IsEditPaintImage = false, IsAutoSaveYes = false, IsAutoSaveOpenFirstTime = false;
        /// <summary>
        /// Unlike the flags above, this is static: one CategoryIDs value is shared by every
        /// instance of the view model. A value left by one form is still visible to the next one
        /// created.
        /// </summary>
        static string CategoryIDs;
        #region Commands

        /// <summary>
        /// These are backing fields for the commands that take no parameter.
        /// </summary>
        private DelegateCommand _loadedCommand;
        private DelegateCommand _unLoadedCommand;
        private DelegateCommand _saveDentalChartCommand;
        private DelegateCommand _applyDentalChartCommand;
        private DelegateCommand _showBoneAndSoftTissueChartCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _ClosePopupCommand;
        private DelegateCommand _PopupSaveCommand;

        /// <summary>
        /// The generic commands receive the binding's command parameter typed as object, so a
        /// handler has to cast it to whatever type it expects.
        /// </summary>
        private DelegateCommand<object> _DiagProcChange;
        private DelegateCommand<object> _HighlightColumnCommand;
        private DelegateCommand<object> _SelectionChangedCommand;
        private DelegateCommand<object> _ShowdataCommand;
        private DelegateCommand<object> _ChkShowdataCommand;
        private DelegateCommand<object> _SearchCommand;

        #endregion

        #region Lists

        /// <summary>
        /// A plain List raises no change events of its own. A bound view refreshes only when the
        /// property is reassigned and the change is announced, as the ClientID setter does with
        /// PatientList.
        /// </summary>
        public List<BoneSoftTissueChart> BoneAndSoftTissueCharts { get; set; }

        public ListCommonModel clientList { get; set; }
        public ListCommonModel referralList { get; set; }
        public ListCommonIdModel PiList { get; set; }
        public ListCommonIdModel CiList { get; set; }
        public ListCommonIdModel DentitionTypeList { get; set; }
        public List<CommonModel> PatientList { get; set; }

        /// <summary>
        /// Unlike the Lists around it, ObservableCollection tells bound controls about each add or
        /// remove without the property being reassigned.
        /// </summary>
        public ObservableCollection<string> ListBoxItems { get; set; }
        public List<DentalChartDiagProcDetail> listDiagnosisDetail { get; set; }
        /// <summary>
        /// There is one diagnosis list and one procedure list per numbered key, in four blocks. The
        /// 100 and 200 blocks run from 01 to 10, and the 300 and 400 blocks run from 01 to 11. Each
        /// list is its own property, so code working with a given key has to choose the matching
        /// property by name.
        /// </summary>
        public List<DentalChartDiagProcDetail> list110Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list109Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list108Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list107Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list106Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list105Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list104Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list103Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list102Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list101Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list110Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list109Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list108Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list107Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list106Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list105Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list104Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list103Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list102Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list101Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list201Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list202Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list203Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list204Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list205Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list206Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list207Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list208Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list209Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list210Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list201Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list202Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list203Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list204Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list205Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list206Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list207Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list208Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list209Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list210Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list411Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list410Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list409Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list408Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list407Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list406Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list405Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list404Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list403Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list402Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list401Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list411Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list410Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list409Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list408Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list407Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list406Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list405Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list404Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list403Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list402Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list401Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list301Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list302Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list303Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list304Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list305Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list306Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list307Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list308Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list309Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list310Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list311Diagnosis { get; set; }
        public List<DentalChartDiagProcDetail> list301Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list302Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list303Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list304Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list305Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list306Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list307Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list308Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list309Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list310Procedure { get; set; }
        public List<DentalChartDiagProcDetail> list311Procedure { get; set; }
        /// <summary>
        /// These option lists use the id-keyed common model, separate from the
        /// DiagnosisProcedureModel lists below.
        /// </summary>
        public ListCommonIdModel ListFE { get; set; }
        public ListCommonIdModel ListMobility { get; set; }
        public ListCommonIdModel ListGI { get; set; }
        public ListCommonIdModel ListGBI { get; set; }
        public ListCommonIdModel ListPD { get; set; }
        public ListCommonIdModel ListPDScore { get; set; }
        public List<DiagnosisProcedureModel> DiagnosisList { get; set; }
        public List<DiagnosisProcedureModel> DiagnosisCategorylist { get; set; }
        public DentalChart ListDentalChartRgv { get; set; }
        public List<DentalChart> ListDentalChartProcedureRgv { get; set; }
        public List<DentalChartDetail> ListDentalChartDetails { get; set; }
        public List<DentalChartPALPPDDetail> ListUpperGrid { get; set; }
        public List<DentalChartOtherDetail> ListLowerGrid { get; set; }
        /// <summary>
        /// Selected items are tracked by their Guid IDs, not by object references.
        /// </summary>
        public List<Guid> SelectedCommonItems { get; set; }
        public List<DiagnosisProcedure> ListDigProc { get; set; }
        
        #endregion

        #region properties

        private List<string> _savingMsgs;

        /// <summary>
        /// Gets or sets the Client ID of Dental Chart.
        /// </summary>
        private Guid _clientID;
        /// <summary>
        /// The value is stored and announced before the branch. There is no equality check, so
        /// assigning the same client again still notifies and reruns the patient lookup.
        /// </summary>
        public Guid ClientID
        {
            get { return _clientID; }

            set
            {
                _clientID = value;
                OnPropertyChanged("ClientID");

                // For example, clearing the client to Guid.Empty skips the lookup and binds an
                // empty patient list, so patients of the previous client don't linger.
                if (ClientID != Guid.Empty)
                {
                    UpdatePatientListByClientID(ClientID);
                }
                else
                {
                    // A fresh instance followed by the notification below is what makes the view
                    // drop the old patients. Clearing the existing list in place would raise no
                    // event.
                    PatientList = new List<CommonModel>();
                    OnPropertyChanged("PatientList");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Dentition ID of Dental Chart.
        /// </summary>
        private int _dentitionID;
        /// <summary>
        /// Any value is stored and announced first, and only values above zero reach the reset. For
        /// example, 0 or -1 does nothing beyond the notification.
        /// </summary>
        public int DentitionID
        {
            get { return _dentitionID; }

            set
            {
                _dentitionID = value;
                OnPropertyChanged("DentitionID");
                if (DentitionID > 0)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        // Returning here leaves DentitionID already changed and announced while
                        // the diagnosis and procedure data stay as they were.
                        return;
                    }
                    ResetDiagnosisandProcedure(DentitionID);
                }

            }
        }

        /// <summary>
        /// Gets or sets the Patient ID of Dental Chart.
        /// </summary>
        private Guid _patientID;
        /// <summary>
        /// Only a non-empty Guid is forwarded. Setting Guid.Empty just stores and announces it,
        /// with no clearing step like the one ClientID has.
        /// </summary>
        public Guid PatientID
        {
            get { return _patientID; }

            set
            {
                _patientID = value;
                OnPropertyChanged("PatientID");
                if (PatientID != Guid.Empty)
                {
                    UpdatePatientID(PatientID);
                }

            }
        }

        /// <summary>
        /// These backing fields hold the text, numeric value and open state of the save progress
        /// dialog.
        /// </summary>
        private string _saveProgressMessage;

        private int _saveProgressValue;

        private bool _isSaveDialogOpen;

        private bool _isCopy;
       
        /// <summary>
        /// Like the flags at the top, these two start false for each new instance.
        /// </summary>
        bool IsFirstTimeDuplicateAutoSave = false;
        bool IsDTCbyRupdated = false;
        /// <summary>
        /// Gets or sets the Chart ID of Dental Chart.
        /// </summary>
        private Guid pChartID;
        /// <summary>
        /// These plain string fields raise no change notification, so a view bound to them would
        /// not see updates.
        /// </summary>
        string pDentitionType;
        string pDiagnosisToothname;

        string pListType;
        string pTitle;
        bool IsAutoSaveRecord = false;
        string pButtionname;
        /// <summary>
        /// It is initialized at declaration, so a new instance never starts with a null CheckedList
        /// and items can be added without a check. Because it is a public field, outside code can
        /// also replace it.
        /// </summary>
        public List<DiagnosisProcedureModel> CheckedList = new List<DiagnosisProcedureModel>();

        #endregion

      
        /// <summary>
        /// This holds a CancellationTokenSource. Tokens taken from it are cancelled only through
        /// this same instance, so replacing the field loses the ability to cancel work started with
        /// the old one.
        /// </summary>
        CancellationTokenSource cts;
        /// <summary>
        /// Null means no diagnosis or procedure date has been set, so no sentinel date is needed.
        /// </summary>
        DateTime? DiagProcDate = null;
        bool ResearchDateExist=false;
        /// <summary>
        /// This public field has no change notification, unlike the ID properties above.
        /// </summary>
        public string pValue ;


    }
}
