/*
 * Builds the grid rows for a patient's medical history screen. It reads the selected client and
 * patient from application properties and refreshes the client-level history list. It then fetches
 * the patient's notes from the local service and turns each note into one or more rows. Each row's
 * Edit, View, Delete, Report and Excel buttons follow the current user's screen permissions and
 * whether the note is locked. Dental and bone charts also produce derived summary rows right after
 * their source row. When nothing comes back, the grid is collapsed and a no-record label may
 * appear, and the method also handles the wait cursor and the Add and search buttons.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {

        #region Patient Medical history list Binding
        /// <summary>
        /// This method is used for binding patient medical history 
        /// </summary>
        /// <returns></returns>
        public List<EVVETIA.Win.Models.Patient> listPatient()
        {

            // The wait cursor stays until CommonResource.RemoveCursor near the end, which is
            // reached on both the records-found and the no-records paths.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            // searchdetail holds the MedicalHistoryClient chosen elsewhere. When it is missing or
            // of another type, both ids below fall back to an empty GUID, which sends the method
            // down the clearing and empty-result branches.
            MedicalHistoryClient objMH = Application.Current.Properties["searchdetail"] == null ? null : Application.Current.Properties["searchdetail"] as MedicalHistoryClient;
            // new Guid() equals Guid.Empty. Otherwise the stored string is parsed, so PatientId
            // and ClientId must be in a format the Guid string constructor accepts.
            Guid patientId = objMH == null ? new Guid() : new Guid(objMH.PatientId);
            Guid ClientId = objMH == null ? new Guid() : new Guid(objMH.ClientId);
            // The Audit Log button reports on the patient whose history is shown.
            Application.Current.Properties.Remove("AuditlogPatientID");
            // Application.Current.Properties is a dictionary whose Add throws on an existing key,
            // so the entry is removed first. The id is stored even when it is Guid.Empty.
            Application.Current.Properties.Add("AuditlogPatientID", patientId);

            // Only a non-empty patient id refreshes the client history list. Without one, that
            // list is cleared instead.
            if (patientId != Guid.Empty && patientId != Guid.Empty)
            {
                // IsClearSearchClick works as a one-shot flag. When it is set, it is reset to
                // false and the client history list is left as it is for this call, so the next
                // call refreshes it again. Convert.ToBoolean turns a missing entry (null) into
                // false.
                if (Convert.ToBoolean(Application.Current.Properties["IsClearSearchClick"]))
                {
                    // Remove then Add resets the flag, again because Add would throw on a key that
                    // is still present.
                    Application.Current.Properties.Remove("IsClearSearchClick");
                    Application.Current.Properties.Add("IsClearSearchClick", false);
                }
                else
                {
                    // update: add another parameter as boolean to support record filtering
                    listClientPatientHistory = listClientPatientHistoryRecord(ClientId, patientId, false);
                    // Raising the change by name lets bindings on listClientPatientHistory pick up
                    // the new list. The string must match the property name exactly.
                    OnPropertyChanged("listClientPatientHistory");
                }
            }
            else
            {
                // With no patient selected, the list is set to null rather than emptied, and bound
                // controls are told to refresh.
                listClientPatientHistory = null;
                OnPropertyChanged("listClientPatientHistory");
            }
            // The starting empty list is replaced by the service result. _patientHistoryRecord
            // collects the rows returned to the caller and stays empty when nothing qualifies.
            List<PatientModel> _patientHistory = new List<PatientModel>();
            List<EVVETIA.Win.Models.Patient> _patientHistoryRecord = new List<EVVETIA.Win.Models.Patient>();
            // Route values travel as a dynamic object whose patientId member supplies the id for
            // GET_PATIENT_HISTORY_BY_ID. The request is made even when the id is Guid.Empty.
            dynamic _patientIdRoute = new ExpandoObject();
            _patientIdRoute.patientId = patientId;
            // The call hands back the list itself, not a task, so the method waits here for the
            // local source before counting the result.
            _patientHistory = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_HISTORY_BY_ID, SourceIdenfifier.LOCAL, _patientIdRoute);
            if (_patientHistory.Count > 0)
            {
                // The UserSetting entry is read once per call. Its IsPALBRSelected flag is one of
                // the conditions for showing the Excel button on unlocked dental charts.
                bool IsPALBRSelected = (Application.Current.Properties["UserSetting"] as UserSetting).IsPALBRSelected;
                #region Checking for Research Save
                // A ResearchDate equal to DateTime.MinValue means no research date is saved. This
                // block only ever sets ResearchDateExist to true and never clears it.
                if (currentUser.CurrentUser.ResearchDate != DateTime.MinValue)
                {
                    ResearchDateExist = true;
                }
                #endregion
                // With records present, the grid is shown and the count label is emptied and
                // collapsed before any rows are built.
                View.lblTotalCount.Content = "";
                View.rgvMedicalHistory.Visibility = System.Windows.Visibility.Visible;
                View.lblTotalCount.Visibility = System.Windows.Visibility.Collapsed;
                // TotalCount is an empty string on this path and null on the no-record path.
                TotalCount = "";
                // ShowandHide is set to true before the loop, so it stays true even if no note
                // passes the View check below.
                ShowandHide = true;
                // Rows are appended in the order the service returns notes. Derived rows for a
                // dental or bone chart follow right after their source row.
                foreach (PatientModel obj in _patientHistory)
                {
                    EVVETIA.Win.Models.Patient objEntity = new EVVETIA.Win.Models.Patient();
                    #region "MedicalHistory for Patient"
                    objEntity.IsLocked = obj.IsLocked;
                    // Every row starts unchecked, whatever its type or lock state.
                    objEntity.IsChecked = false;
                    // The note type picks the permission screen that drives the buttons. For most
                    // types a locked note keeps only View, and for chart types also Report, while
                    // Edit and Delete are hidden.
                    switch (obj.NoteType)
                    {
                        case "AnnotatedClientEducation":
                            {
                                objEntity.IsEdit = Visibility.Hidden;
                                // Permissions.Find returns the first permission whose ScreenName
                                // matches, and CommonMethod.IsShow turns its flag into the
                                // Visibility the button binds to. Annotated client education rows
                                // never show Edit or Excel, whatever their lock state.
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnotedClientEducation").ViewRecord);
                                objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnotedClientEducation").DeleteRecord);
                                objEntity.IsReport = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnotedClientEducation").ViewRecord);
                                objEntity.IsExcel = Visibility.Hidden;
                                // Notes is compared after ToUpper, so "Home Care" and "home care"
                                // both match, while Title must equal "Discharge Summary" exactly.
                                // Matching rows lose the Report button; other rows get Report
                                // whenever View is allowed.
                                if ((obj.NoteType == "AnnotatedClientEducation" && obj.Notes != null && obj.Notes.ToUpper() == "HOME CARE") || obj.Title == "Discharge Summary")
                                {
                                    objEntity.IsReport = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsReport = objEntity.IsView;
                                }

                            }
                            break;
                        case "DentalChart":
                            {
                                // For a locked dental chart, only View and Report can show, and
                                // Report is tied to View. Edit, Delete and Excel are hidden.
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    // Unlocked dental charts take Edit, View and Delete from the
                                    // _ListDentalChart screen, and Report mirrors View.
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart").DeleteRecord);
                                    objEntity.IsReport = objEntity.IsView;
                                    // Excel appears only when all six conditions hold: the user is
                                    // in research mode, a research date exists, that date is on or
                                    // before the note date, PALBR is selected, the dentition is
                                    // "Permanent", and SpeciesCode is 1. For example, a research
                                    // date one day after NoteDate keeps Excel hidden even if
                                    // everything else matches.
                                    if (currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= obj.NoteDate && IsPALBRSelected && obj.DentitionType == "Permanent" && obj.SpeciesCode == 1)
                                    {
                                        objEntity.IsExcel = Visibility.Visible;
                                    }
                                    else
                                    {
                                        objEntity.IsExcel = Visibility.Hidden;
                                    }
                                }
                            }
                            break;
                        case "BodyWeight":
                            {
                                // Body weight notes set the pattern shared by recheck,
                                // consultation, case summary, discharge summary, hospital
                                // flowsheet and master problem list notes. Locked notes show only
                                // View, unlocked notes add Edit and Delete, and Report and Excel
                                // stay hidden.
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_BodyWeight").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_BodyWeight").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_BodyWeight").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_BodyWeight").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "Recheck":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Recheck").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Recheck").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Recheck").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Recheck").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "Consultation":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Consultation").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Consultation").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Consultation").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Consultation").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        // Bone and soft tissue charts, like occlusal dental and anesthetic
                        // monitoring charts, keep Report equal to View in both lock states. A user
                        // who may view a locked chart can therefore still print it.
                        case "BoneSoftTissueChart":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart").DeleteRecord);
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "CaseSummary":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "DischargeSummary":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_DischargeSummary").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_DischargeSummary").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_DischargeSummary").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_DischargeSummary").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "HospitalFlowsheetandNotes":
                            {
                                if (obj.IsLocked)
                                {
                                    // Hospital flowsheet and notes records take their permissions
                                    // from the _ProgressNotes screen rather than a screen named
                                    // after the note type.
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ProgressNotes").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ProgressNotes").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ProgressNotes").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ProgressNotes").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        case "MasterProblemList":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MasterProblemList").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MasterProblemList").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MasterProblemList").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MasterProblemList").DeleteRecord);
                                    objEntity.IsReport = Visibility.Hidden;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        // Occlusal dental chart notes that come directly from the service use the
                        // same screen as the derived occlusal row built further down.
                        case "OcclusalDentalChart":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart").DeleteRecord);
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;
                        // Anesthetic monitoring charts behave like bone and soft tissue charts:
                        // Report is shown whenever View is.
                        case "AnestheticMonitoringChart":
                            {
                                if (obj.IsLocked)
                                {
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").ViewRecord);
                                    objEntity.IsEdit = Visibility.Hidden;
                                    objEntity.IsDelete = Visibility.Hidden;
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                                else
                                {
                                    objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").EditRecord);
                                    objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").ViewRecord);
                                    objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart").DeleteRecord);
                                    objEntity.IsReport = objEntity.IsView;
                                    objEntity.IsExcel = Visibility.Hidden;
                                }
                            }
                            break;

                        // Admission and consent forms hide Edit, Delete, Report and Excel. IsView
                        // is not assigned here, so whether the row passes the IsView check below
                        // depends on the value the Patient model starts with.
                        case "AdmissionAndConsentForm":
                            {
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsDelete = Visibility.Hidden;
                                objEntity.IsReport = Visibility.Hidden;
                                objEntity.IsExcel = Visibility.Hidden;

                            }
                            break;

                        // Any other note type, including MedicalHistory, takes Edit and Delete
                        // from the _MedicalHistory screen. IsView is left unassigned here as well.
                        default:
                            {
                                objEntity.IsEdit = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").EditRecord);
                                objEntity.IsDelete = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").DeleteRecord);
                                objEntity.IsReport = Visibility.Hidden;
                                objEntity.IsExcel = Visibility.Hidden;
                            }
                            break;
                    }//switch close
                    // A row is kept only when View is Visible after the switch, so a user who may
                    // not view a note type never sees rows of that type.
                    if (objEntity.IsView == Visibility.Visible)
                    {
                        // Once a row passes, View is replaced by the _MedicalHistory permission.
                        // The note-type permission therefore filters rows, while the View button
                        // follows the history screen. Report values set earlier from the note-type
                        // permission are not recomputed.
                        objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                        objEntity.ID = obj.ID;
                        objEntity.clientID = obj.ClientID;
                        objEntity.VetID = obj.VetID;
                        // BodyWeight is stored as text, using ToString on the source value.
                        objEntity.BodyWeight = obj.BodyWeight.ToString();
                        objEntity.RecordID = obj.RecordID;
                        objEntity.NoteID = obj.NoteID;
                        objEntity.NoteDate = obj.NoteDate;
                        objEntity.ModifiedDate = obj.ModifiedDate;
                        // RecordType starts as the service's display name and may be extended with
                        // the title below.
                        objEntity.RecordType = obj.NoteDisplayName;
                        objEntity.PatientName = obj.PatientName;
                        // Plain medical history notes show "display name - title", for example
                        // "History - Vaccination", and never offer Report or Excel.
                        if (obj.NoteType == "MedicalHistory")
                        {
                            objEntity.NoteType = obj.NoteType;
                            objEntity.RecordType = obj.NoteDisplayName + " - " + obj.Title;

                            objEntity.IsReport = Visibility.Hidden;
                            objEntity.IsExcel = Visibility.Hidden;
                        }
                        else if (obj.NoteType == "AnnotatedClientEducation")
                        {
                            objEntity.NoteType = obj.NoteType;
                            // The title is appended only when present, so untitled education notes
                            // show just the display name without a trailing " - ".
                            if (!string.IsNullOrEmpty(obj.Title))
                            {
                                objEntity.RecordType = obj.NoteDisplayName + " - " + obj.Title;
                            }
                            else
                            {
                                objEntity.RecordType = obj.NoteDisplayName;
                            }
                        }
                        else
                        {
                            objEntity.NoteType = obj.NoteType;
                            objEntity.RecordType = obj.NoteDisplayName;
                        }
                        objEntity.Notes = obj.Notes;
                        objEntity.clientName = obj.ClientName;
                        // The main row is added before any derived rows, so the derived rows
                        // appear beneath it.
                        _patientHistoryRecord.Add(objEntity);

                        // A dental chart also yields an "Occlusal Dental Chart" row with the same
                        // ID, RecordID and NoteID. It is added only when the user may view
                        // _ListOcclusalDentalChart. Its View comes from _MedicalHistory, Report
                        // follows View, and Edit and Delete are hidden only when the note is
                        // locked.
                        if (obj.NoteType == "DentalChart")
                        {
                            // objEntity now refers to a new row, so the assignments that follow do
                            // not alter the main row already in the list.
                            objEntity = new EVVETIA.Win.Models.Patient();
                            if (obj.IsLocked)
                            {
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsDelete = Visibility.Hidden;
                                objEntity.IsExcel = Visibility.Hidden;
                                objEntity.IsReport = objEntity.IsView;
                            }
                            else
                            {
                                objEntity.IsExcel = Visibility.Hidden;
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsReport = objEntity.IsView;
                            }
                            // The derived row copies identifiers and note data from the source
                            // note, but not ModifiedDate or the client name, so those keep the
                            // Patient model's starting values.
                            objEntity.ID = obj.ID;
                            objEntity.clientID = obj.ClientID;
                            objEntity.VetID = obj.VetID;
                            objEntity.BodyWeight = obj.BodyWeight.ToString();
                            objEntity.RecordID = obj.RecordID;
                            objEntity.NoteID = obj.NoteID;
                            objEntity.NoteDate = obj.NoteDate;
                            objEntity.Notes = obj.Notes;
                            objEntity.PatientName = obj.PatientName;
                            // NoteType and RecordType are fixed strings, so the row is treated as
                            // an occlusal chart even though its IDs point at the dental chart
                            // record.
                            objEntity.NoteType = "OcclusalDentalChart";
                            objEntity.RecordType = "Occlusal Dental Chart";
                            if (CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart").ViewRecord) == Visibility.Visible)
                            {
                                _patientHistoryRecord.Add(objEntity);
                            }
                        }

                        // A second derived "Dental Summary Chart" row is built from the same
                        // source values and added only with view permission on
                        // _ListDentalSummaryChart. An unlocked dental chart the user may fully
                        // view therefore appears as three rows. Edit is hidden in both lock
                        // states.
                        if (obj.NoteType == "DentalChart")
                        {
                            objEntity = new EVVETIA.Win.Models.Patient();

                            if (obj.IsLocked)
                            {
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsDelete = Visibility.Hidden;
                                objEntity.IsExcel = Visibility.Hidden;
                                objEntity.IsReport = objEntity.IsView;
                            }
                            else
                            {
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsExcel = Visibility.Hidden;
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsReport = objEntity.IsView;
                            }
                            objEntity.ID = obj.ID;
                            objEntity.clientID = obj.ClientID;
                            objEntity.VetID = obj.VetID;
                            objEntity.BodyWeight = obj.BodyWeight.ToString();
                            objEntity.RecordID = obj.RecordID;
                            objEntity.NoteID = obj.NoteID;
                            objEntity.NoteDate = obj.NoteDate;
                            objEntity.Notes = obj.Notes;
                            objEntity.PatientName = obj.PatientName;
                            objEntity.NoteType = "DentalSummaryChart";
                            objEntity.RecordType = "Dental Summary Chart";
                            if (CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalSummaryChart").ViewRecord) == Visibility.Visible)
                            {
                                _patientHistoryRecord.Add(objEntity);
                            }
                        }

                        // A bone and soft tissue chart adds one derived "Bone And Soft Tissue
                        // Summary Chart" row, gated by view permission on
                        // _ListBoneandSoftTissueSummaryChart. Edit is hidden in both lock states,
                        // and Report follows View.
                        if (obj.NoteType == "BoneSoftTissueChart")
                        {
                            objEntity = new EVVETIA.Win.Models.Patient();

                            if (obj.IsLocked)
                            {
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsDelete = Visibility.Hidden;
                                objEntity.IsReport = objEntity.IsView;
                                objEntity.IsExcel = Visibility.Hidden;
                            }
                            else
                            {
                                objEntity.IsEdit = Visibility.Hidden;
                                objEntity.IsView = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_MedicalHistory").ViewRecord);
                                objEntity.IsReport = objEntity.IsView;
                                objEntity.IsExcel = Visibility.Hidden;
                            }
                            objEntity.ID = obj.ID;
                            objEntity.clientID = obj.ClientID;
                            objEntity.VetID = obj.VetID;
                            objEntity.BodyWeight = obj.BodyWeight.ToString();
                            objEntity.RecordID = obj.RecordID;
                            objEntity.NoteID = obj.NoteID;
                            objEntity.NoteDate = obj.NoteDate;
                            objEntity.Notes = obj.Notes;
                            objEntity.PatientName = obj.PatientName;
                            objEntity.NoteType = "BoneAndSoftTissueSummaryChart";
                            objEntity.RecordType = "Bone And Soft Tissue Summary Chart";
                            if (CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart").ViewRecord) == Visibility.Visible)
                            {
                                _patientHistoryRecord.Add(objEntity);
                            }
                        }

                        // For Hide HomeCare and Discharge Summary Print button
                        if (obj.NoteType == "AnnotatedClientEducation" && obj.Notes != null && obj.Notes.ToUpper() == "HOME CARE")
                        {
                            objEntity.IsReport = Visibility.Hidden;
                            objEntity.IsExcel = Visibility.Hidden;
                        }
                        // The Title comparison is exact and case-sensitive, unlike the Notes check
                        // above.
                        if (obj.NoteType == "AnnotatedClientEducation" && obj.Title == "Discharge Summary")
                        {
                            objEntity.IsReport = Visibility.Hidden;
                            objEntity.IsExcel = Visibility.Hidden;
                        }
                    }
                    #endregion "MedicalHistory for Patient"
                }//foreach close
            }
            else
            {
                // When no notes are returned, TotalCount becomes null and the grid is collapsed.
                TotalCount = null;
                // The combo box selections are parsed as GUID strings, and an unselected combo
                // gives Guid.Empty.
                Guid rCBPatientselectId = View.rcbPatient.SelectedValue == null ? new Guid() : new Guid(View.rcbPatient.SelectedValue.ToString());
                Guid rCBClientselectId = View.rcbClient.SelectedValue == null ? new Guid() : new Guid(View.rcbClient.SelectedValue.ToString());
                View.rgvMedicalHistory.Visibility = System.Windows.Visibility.Collapsed;
                // In both branches, "No record was found." shows only when both a patient and a
                // client are selected in the combo boxes. Otherwise the label is emptied and
                // collapsed, so a screen with no selection stays blank.
                if (patientId == Guid.Empty)
                {
                    if (rCBPatientselectId != Guid.Empty && rCBClientselectId != Guid.Empty)
                    {
                        View.lblTotalCount.Content = "No record was found.";
                        View.lblTotalCount.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        View.lblTotalCount.Content = "";
                        View.lblTotalCount.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    if (rCBPatientselectId != Guid.Empty && rCBClientselectId != Guid.Empty)
                    {
                        View.lblTotalCount.Content = "No record was found.";
                        View.lblTotalCount.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        View.lblTotalCount.Content = "";
                        View.lblTotalCount.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                // ShowandHide false marks the empty state, the counterpart of the true value set
                // when records exist.
                ShowandHide = false;
            }
            // Restores the cursor that was switched to Wait at the start.
            CommonResource.RemoveCursor();
            // The Add and search buttons are made visible once both combos have a selection. This
            // method never hides them.
            if (View.rcbPatient.SelectedIndex != -1 && View.rcbClient.SelectedIndex != -1)
            {
                View.AddButton.Visibility = Visibility.Visible;
                View.btnSearchPatientMedicalHistory.Visibility = Visibility.Visible;
            }
            // The returned list is empty when the service has no notes or when every note fails
            // the View check.
            return _patientHistoryRecord;
        }

        #endregion Patient Medical history list Binding
    }

}
