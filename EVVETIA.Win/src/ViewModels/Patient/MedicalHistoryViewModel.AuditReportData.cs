/*
 * Builds the data behind the medical-record audit report and the merged-PDF file list for one
 * patient, and deletes a single medical-history record while logging the removal. The two builders
 * walk the patient-history rows and map each row's NoteType string to a ChartType. From that they
 * derive a folder path and a file name, then copy the client, date and record-type fields into
 * AuditlogModel entries. The report builder turns to the server's stored audit log when no history
 * rows are passed, and adds a second table of patient details. It sets the shared
 * _isAuditLogReport flag to show which source was used. The delete routine runs its work inside
 * DoGenericWork: it checks connectivity, record locks and patient permission in that order, calls
 * a type-specific delete, and then posts a Removed audit entry.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Views.Partial.Patient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// Audit Log - generate audit log record report that will give the detail list of medical record files removed and added 
        ///      timeframe, user removed or added the report, and medical record information.
        /// </summary>
        private DataSet AuditlogRecordsReportData(Guid pPatientID, List<EVVETIA.Win.Models.Patient> lstPatientHistory)
        {
            // Filled either from the history rows below or, when none are given, from the server's
            // audit log; either way it becomes the first table of the result.
            List<AuditlogModel> listofAudit = new List<AuditlogModel>();
            DataSet dataSet = new DataSet();

            // Used as a bag of query parameters for APIHelper calls. It is replaced with a fresh
            // object before each request, so the patient-details call sends only patientId and not
            // the pPatientID set for the audit-log call.
            dynamic oPatientDetail = new ExpandoObject();

            #region List of Patient History Data 
            // A null or empty list skips the mapping entirely and falls to the else branch, which
            // loads the already-recorded audit log for the patient.
            if (lstPatientHistory != null && lstPatientHistory.Count != 0)
            {
                // False marks the report as built from the history rows the caller passed in,
                // rather than from the server log.
                _isAuditLogReport = false;
                AuditlogModel auditlogModel = new AuditlogModel();
                foreach (EVVETIA.Win.Models.Patient data in lstPatientHistory)
                {
                    // A new model per row is needed because each one is added to the list; reusing
                    // one instance would make every entry point at the same object.
                    auditlogModel = new AuditlogModel();
                    // Any NoteType string not matched below leaves chartType at the enum's default
                    // value. noteType stays 0 unless the row is an admission or consent form.
                    ChartType chartType = new ChartType(); int noteType = 0;
                    Guid noteID = Guid.Empty; string fileName = string.Empty;
                    // Body-weight rows are stored under their note, so the record is fetched only
                    // to read its NoteID, which later names the PDF.
                    if (data.NoteType == "BodyWeight")
                    {
                        BodyWeightModel bodyWeight = new BodyWeightModel();
                        bodyWeight = GetBodyWeightById(data.RecordID);
                        chartType = ChartType.Note;
                        noteID = bodyWeight.NoteID;
                    }
                    else if (data.NoteType == "DentalChart")
                    {
                        chartType = ChartType.Tooth;
                    }
                    else if (data.NoteType == "DentalSummaryChart")
                    {
                        chartType = ChartType.DentalSummary;
                    }
                    else if (data.NoteType == "Recheck")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "Consultation")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "AnnotatedClientEducation")
                    {
                        // The last comparison is exact and includes the trailing space. Home-care,
                        // discharge-summary and that exact record type are filed under Note; every
                        // other annotated client education row is filed under ClientEducation.
                        if (data.Notes == "Home Care" || data.RecordType.Contains("Discharge Summary") || data.RecordType == "Annotated Client Education ")
                        {
                            chartType = ChartType.Note;
                        }
                        else
                        {
                            chartType = ChartType.ClientEducation;
                        }
                    }
                    else if (data.NoteType == "BoneSoftTissueChart")
                    {
                        chartType = ChartType.Surgical;
                    }
                    else if (data.NoteType == "BoneAndSoftTissueSummaryChart")
                    {
                        chartType = ChartType.BSTSummary;
                    }
                    else if (data.NoteType == "CaseSummary")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "DischargeSummary")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "HospitalFlowsheetandNotes")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "MasterProblemList")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "OcclusalDentalChart")
                    {
                        chartType = ChartType.OcclusalTooth;
                    }
                    else if (data.NoteType == "MedicalHistory")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "AnestheticMonitoringChart")
                    {
                        chartType = ChartType.Anesthetic;
                    }
                    else if (data.NoteType == "AdmissionAndConsentForm")
                    {
                        //Get Notes
                        NotesModel notes = new NotesModel();
                        // Admission and consent forms keep their real file name. The note is
                        // loaded to read its numeric type and its file list, and if several files
                        // match the name test, the last one wins.
                        notes = GetNoteById(data.RecordID);

                        noteType = notes.NoteType;
                        foreach (FileModel notesFileModel in notes.FileDetails)
                        {
                            if (notesFileModel.FileName.Contains("AdmissionandConsentForm"))
                            {
                                // Only the bare file name is kept; the directory part of FilePath
                                // is dropped.
                                fileName = Path.GetFileName(notesFileModel.FilePath);
                            }
                        }
                    }
                    // The folder comes from the row's ID and the chart type name. For admission
                    // and consent rows, chartType was never set, so the default enum value is used
                    // here.
                    auditlogModel.FilePath = CommonResource.getFilePath(data.ID, chartType.ToString());
                    // Only a body-weight row can have a non-empty noteID. A body-weight row whose
                    // NoteID is empty therefore falls through to the final else and is named after
                    // its RecordID instead.
                    if (noteID != Guid.Empty)
                    {
                        if (data.NoteType == "BodyWeight")
                        {
                            // "[$]" joins the file name to the chart type name. For example, a
                            // note GUID with ChartType.Note gives "<guid>.pdf[$]Note".
                            auditlogModel.Filename = noteID.ToString() + ".pdf" + "[$]" + chartType.ToString();
                        }
                        else
                        {
                            auditlogModel.Filename = noteID.ToString() + ".pdf";
                        }
                    }
                    else if (data.NoteType == "AdmissionAndConsentForm")
                    {
                        // If no matching file was found, or the note type is neither admission nor
                        // consent, Filename is left unset for this entry.
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            if (noteType == (int)NoteType.Admission_Form)
                            {
                                auditlogModel.Filename = fileName + "[$]" + (NoteType.Admission_Form).ToString();
                            }
                            if (noteType == (int)NoteType.Consent_Form)
                            {
                                auditlogModel.Filename = fileName + "[$]" + (NoteType.Consent_Form).ToString();
                            }
                        }
                    }
                    else
                    {
                        // Default naming for chart records. For example, a DentalChart row gives
                        // "<RecordID>.pdf[$]Tooth".
                        auditlogModel.Filename = data.RecordID.ToString() + ".pdf" + "[$]" + chartType.ToString();
                    }
                    auditlogModel.ClientID = data.clientID;
                    auditlogModel.MedicalRecordDate = data.NoteDate;
                    // The report's created date is taken from the row's last modification time.
                    auditlogModel.CreatedDate = data.ModifiedDate;
                    if (data.NoteType == "AnnotatedClientEducation")
                    {
                        // Annotated client education keeps its whole record type. Other types keep
                        // only the text before the first hyphen, trimmed, so "Recheck - 2" becomes
                        // "Recheck"; a value with no hyphen is kept whole after trimming.
                        auditlogModel.MedicalRecordType = data.RecordType;
                    }
                    else
                    {
                        auditlogModel.MedicalRecordType = data.RecordType.Split('-')[0].Trim();
                    }
                    listofAudit.Add(auditlogModel);
                }
            }
            #endregion
            #region Audit Log Report Data
            else
            {
                // True marks the report as built from the server's stored audit log instead of the
                // caller's rows.
                _isAuditLogReport = true;
                oPatientDetail = new ExpandoObject();
                oPatientDetail.pPatientID = pPatientID;
                // Fetches the recorded audit entries for the patient through the Admin service
                // source.
                listofAudit = APIHelper<List<AuditlogModel>>.GetJsonAsync(ServiceRouteData.App.AuditLog.GET_AUDIT_LOG_BY_PATIENTID, SourceIdenfifier.Admin, oPatientDetail);
                    
            }
            #endregion
            // Whichever list was built is converted to a table. The names set here are how each
            // table is identified inside the returned DataSet.
            DataTable tableAuditLog = ExportChart.ToDataTableForAuditlog(listofAudit);
            tableAuditLog.TableName = "Audit_Log_Record_Report";
            dataSet.Tables.Add(tableAuditLog);
            #region Patient Details Data
            List<PatientModel> lstPatientDetails = new List<PatientModel>();
            oPatientDetail = new ExpandoObject();
            oPatientDetail.patientId = pPatientID;
            // Patient details are fetched on every call, whichever branch filled the audit list.
            List<PatientModel> oPatient = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_AUDIT_LOG_PATIENT_DETAILS, SourceIdenfifier.Admin, oPatientDetail);
            DataTable tablePatientDetails = ExportChart.ToDataTable(oPatient);
            tablePatientDetails.TableName = "Audit_Log_Patient_Details";
            dataSet.Tables.Add(tablePatientDetails);
            #endregion
            // The DataSet holds two tables, in order: the audit-log records, then the patient
            // details.
            return dataSet;
        }

        /// <summary>
        /// Uses the same row-to-chart mapping as the report builder but returns the list itself.
        /// File names carry no "[$]" suffix, and admission and consent forms get a folder built
        /// from the form type. A null or empty list returns an empty list without any server call.
        /// </summary>
        private List<AuditlogModel> lstMargePdffilesDetails(Guid pPatientID, List<EVVETIA.Win.Models.Patient> lstPatientHistory)
        {
            List<AuditlogModel> listofAudit = new List<AuditlogModel>();

            DataSet dataSet = new DataSet();
            dynamic oPatientDetail = new ExpandoObject();

            #region List of Patient History Data 
            if (lstPatientHistory != null && lstPatientHistory.Count != 0)
            {
                // Set only when rows are present; with no rows the flag keeps whatever value it
                // had before.
                _isAuditLogReport = false;
                AuditlogModel auditlogModel = new AuditlogModel();
                foreach (EVVETIA.Win.Models.Patient data in lstPatientHistory)
                {
                    auditlogModel = new AuditlogModel();
                    ChartType chartType = new ChartType(); int noteType = 0;
                    Guid noteID = Guid.Empty; string fileName = string.Empty;
                    if (data.NoteType == "BodyWeight")
                    {
                        BodyWeightModel bodyWeight = new BodyWeightModel();
                        bodyWeight = GetBodyWeightById(data.RecordID);
                        chartType = ChartType.Note;
                        noteID = bodyWeight.NoteID;
                    }
                    else if (data.NoteType == "DentalChart")
                    {
                        chartType = ChartType.Tooth;
                    }
                    else if (data.NoteType == "DentalSummaryChart")
                    {
                        chartType = ChartType.DentalSummary;
                    }
                    else if (data.NoteType == "Recheck")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "Consultation")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "AnnotatedClientEducation")
                    {
                        if (data.Notes == "Home Care" || data.RecordType.Contains("Discharge Summary") || data.RecordType == "Annotated Client Education ")
                        {
                            chartType = ChartType.Note;
                        }
                        else
                        {
                            chartType = ChartType.ClientEducation;
                        }
                    }
                    else if (data.NoteType == "BoneSoftTissueChart")
                    {
                        chartType = ChartType.Surgical;
                    }
                    else if (data.NoteType == "BoneAndSoftTissueSummaryChart")
                    {
                        chartType = ChartType.BSTSummary;
                    }
                    else if (data.NoteType == "CaseSummary")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "DischargeSummary")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "HospitalFlowsheetandNotes")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "MasterProblemList")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "OcclusalDentalChart")
                    {
                        chartType = ChartType.OcclusalTooth;
                    }
                    else if (data.NoteType == "MedicalHistory")
                    {
                        chartType = ChartType.Note;
                    }
                    else if (data.NoteType == "AnestheticMonitoringChart")
                    {
                        chartType = ChartType.Anesthetic;
                    }
                    else if (data.NoteType == "AdmissionAndConsentForm")
                    {
                        //Get Notes
                        NotesModel notes = new NotesModel();
                        notes = GetNoteById(data.RecordID);

                        noteType = notes.NoteType;
                        foreach (FileModel notesFileModel in notes.FileDetails)
                        {
                            if (notesFileModel.FileName.Contains("AdmissionandConsentForm"))
                            {
                                fileName = Path.GetFileName(notesFileModel.FilePath);
                            }
                        }
                    }
                    auditlogModel.FilePath = CommonResource.getFilePath(data.ID, chartType.ToString());
                    if (noteID != Guid.Empty)
                    {
                        // Unlike the report builder, body-weight files here are named only
                        // "<NoteID>.pdf", with no chart type suffix.
                        auditlogModel.Filename = noteID.ToString() + ".pdf";
                    }
                    else if (data.NoteType == "AdmissionAndConsentForm")
                    {
                        // Holds the form type name that replaces the chart type when building this
                        // entry's folder.
                        string type = string.Empty;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            if (noteType == (int)NoteType.Admission_Form)
                            {
                                auditlogModel.Filename = fileName;
                                type = (NoteType.Admission_Form).ToString();
                            }
                            if (noteType == (int)NoteType.Consent_Form)
                            {
                                auditlogModel.Filename = fileName;
                                type = (NoteType.Consent_Form).ToString();
                            }
                            // The FilePath set before this branch is overwritten, so the form's
                            // folder is chosen by Admission_Form or Consent_Form rather than by
                            // chartType.
                            auditlogModel.FilePath = CommonResource.getFilePath(data.ID, type);
                        }
                    }
                    else
                    {
                        // Plain "<RecordID>.pdf", the name without the "[$]" suffix.
                        auditlogModel.Filename = data.RecordID.ToString() + ".pdf";
                    }
                    auditlogModel.ClientID = data.clientID;
                    auditlogModel.MedicalRecordDate = data.NoteDate;
                    auditlogModel.CreatedDate = data.ModifiedDate;
                    // Here every type, annotated client education included, is cut at the first
                    // hyphen.
                    auditlogModel.MedicalRecordType = data.RecordType.Split('-')[0].Trim();
                    listofAudit.Add(auditlogModel);
                }
            }
            #endregion

            return listofAudit;
        }
        /// <summary>
        /// Deletes one history record. Every early return hides the loader first, and the audit
        /// entry is posted only when a delete branch reports success through isDelete.
        /// </summary>
        private void PatientHistoryDelete(EVVETIA.Win.Models.Patient context)
        {
            // The loader is shown before the work starts and hidden on each exit path inside the
            // second delegate.
            ShowChildFormLoader();
            // The first delegate is empty; all checks and deletes run in the second, and OnError
            // receives failures.
            DoGenericWork(() =>
            {
            },
            () =>
            {
                // The connectivity check comes before the wait cursor is set, so this exit has no
                // cursor to reset.
                if (AppNetworkListUser.IsInternetAvailable() == false)
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    HideChildFormLoader();
                    return;
                }

                bool isDelete = false;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                List<RecordModified_UserDetailModel> objUser = new List<RecordModified_UserDetailModel>();
                // Lock check: if any other user has this record open, the notice names the first
                // such user and nothing is deleted.
                objUser = CommonResource.GetUserDetailByUserIDandRecordID(context.RecordID, currentUser.CurrentUser.ID);
                if (objUser != null && objUser.Count > 0)
                {
                    Views.Partial.frmAllertConfirmFor_OK frmAllert = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + objUser[0].UserName + ".", false);
                    frmAllert.ShowDialog();
                    CommonResource.RemoveCursor();
                    HideChildFormLoader();
                    return;
                }

                // Permission is checked against the patient currently selected in the view's
                // patient combo box, not against the record's own patient.
                if (CommonResource.IsValidPatients(new Guid((View as _MedicalHistory).rcbPatient.SelectedValue.ToString())) == false)
                {
                    Views.Partial.frmAllertConfirmFor_OK frmAllert = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to change the " + context.RecordType + " for this Patient.", false);
                    frmAllert.ShowDialog();
                    CommonResource.RemoveCursor();
                    HideChildFormLoader();
                    return;
                }

                // The branches below are separate ifs rather than else-ifs, and each one that runs
                // sets isDelete. A note type matched by none of them leaves isDelete false, so no
                // audit entry is posted.
                string noteType = context.NoteType;

                /* Body Weight,  Delete.*/
                if (noteType == "BodyWeight")
                {
                    // The delete runs first, but a removal is logged only when the record's weight
                    // converts to a decimal above zero; a weight of 0 deletes without an audit
                    // entry.
                    DeleteBodyWeight(context);
                    if (Convert.ToDecimal(context.BodyWeight) > 0)
                    {
                        isDelete = true;
                    }
                    else
                    {
                        isDelete = false;
                    }
                }


                /* Dental Chart, Delete.*/
                if (noteType == "DentalChart" || noteType == "OcclusalDentalChart" || noteType == "DentalSummaryChart")
                {
                    DeleteDentalChart(context);
                    isDelete = true;
                }


                /* Notes (Recheck,Consultation,Case,Master Problem,...), Delete.*/
                if (noteType == "Recheck" || noteType == "Consultation" || noteType == "CaseSummary" || noteType == "DischargeSummary"
                    || noteType == "HospitalFlowsheetandNotes" || noteType == "MasterProblemList" || noteType.Contains("MedicalHistory")
                    || noteType == "AnnotatedClientEducation")
                {
                    DeleteNotes(context);
                    isDelete = true;

                }

                /* Bone Soft-Tissue, Delete.*/
                if (noteType == "BoneSoftTissueChart" || noteType == "BoneAndSoftTissueSummaryChart")
                {
                    DeleteBoneSoftTissueChart(context);
                    isDelete = true;
                }

                /* Anesthetic Monitoring Chart, Delete.*/
                if (noteType == "AnestheticMonitoringChart")
                {
                    Window theWindow = null;

                    // Anesthetic charts cannot be deleted while a chart window is open. The open
                    // windows are scanned by title, and the last match found is kept.
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.Title == "Anesthetic Monitoring Chart" || window.Title == "Anesthetic Monitoring Chart Detail")
                        {
                            theWindow = window;
                        }
                    }
                    if (theWindow == null)
                    {
                        new Window();
                        DeleteAnestheticMonitoringChart(context);
                        isDelete = true;
                    }
                    else
                    {
                        isDelete = false;
                        // With a chart window open nothing is deleted, and the user is told to use
                        // the open chart.
                        AlertConfirm("An Anesthetic Monitoring Chart is already open.\n Please use the Chart that is currently open.", string.Empty, false);
                    }
                }
                if (isDelete)
                {
                    try
                    {
                        // Maps the note type string to the audit record type. Dental variants
                        // share ToothDentalChart and both bone and soft-tissue variants share
                        // Bone_Soft_Tissue_Chart.
                        NoteType rt = new NoteType();
                        if (noteType == "BodyWeight")
                        {
                            rt = NoteType.BodyWeight;
                        }
                        else if (noteType == "DentalChart" || noteType == "OcclusalDentalChart" || noteType == "DentalSummaryChart")
                        {
                            rt = NoteType.ToothDentalChart;
                        }
                        else if (noteType == "Recheck")
                        {
                            rt = NoteType.Recheck;
                        }
                        else if (noteType == "Consultation")
                        {
                            rt = NoteType.Consultation;
                        }
                        else if (noteType == "CaseSummary")
                        {
                            rt = NoteType.CaseSummary;
                        }
                        else if (noteType == "DischargeSummary")
                        {
                            rt = NoteType.Discharge_Summary;
                        }
                        else if (noteType == "HospitalFlowsheetandNotes")
                        {
                            rt = NoteType.Hospital_Flowsheet_and_Notes;
                        }
                        else if (noteType == "MasterProblemList")
                        {
                            rt = NoteType.Master_Problem_List;
                        }
                        else if (noteType == "BoneSoftTissueChart" || noteType == "BoneAndSoftTissueSummaryChart")
                        {
                            rt = NoteType.Bone_Soft_Tissue_Chart;
                        }
                        else if (noteType == "AnestheticMonitoringChart")
                        {
                            rt = NoteType.Anesthetic_Monitoring_Chart;
                        }
                        else if (noteType == "MedicalHistory")
                        {
                            rt = NoteType.MedicalHistory;
                        }
                        else if(noteType == "AnnotatedClientEducation")
                        {
                            // Home-care and discharge-summary education records are logged as
                            // HomeCare; all other annotated client education is logged as
                            // AnnotatedClientEducation.
                            if(context.RecordType=="Home Care" || context.RecordType == "Discharge Summary")
                            {
                                rt= NoteType.HomeCare;
                            }
                            else
                            {
                                rt = NoteType.AnnotatedClientEducation;
                            }
                        }
                        // The practice comes from the application-wide PracticeID property. The
                        // acting user is the record's vet, except for annotated client education
                        // and medical history, which use the signed-in user.
                        AuditlogModel objAudit = new AuditlogModel
                        {
                            PracticeID = new Guid(System.Windows.Application.Current.Properties["PracticeID"].ToString()),
                            ClientID = context.clientID,
                            PatientID = context.ID,
                            EVVETIAUserID = !(noteType == "AnnotatedClientEducation" || noteType == "MedicalHistory") ? context.VetID : currentUser.CurrentUser.ID,
                            RecordType = (int)rt,
                            ActionType = (int)ActionType.Removed,//Delete
                            MedicalRecordDate = context.NoteDate,
                            IsFile = false,
                            IsPdfUpload = true,
                            RecordID = context.RecordID
                        };
                        // The response is not inspected. Any exception while building or posting
                        // the entry is caught and discarded, so the cursor and loader are still
                        // reset below.
                        var responce = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, objAudit, SourceIdenfifier.Admin);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Runs after every path that reaches the delete logic, whether or not anything was
                // deleted.
                CommonResource.RemoveCursor();
                HideChildFormLoader();
            },
            OnError);
        }
    }
}
