/*
 * Opens a record picked from the medical history grid in one of three ways: PatientHistory loads
 * the record's editor into the main panel, PatientViewHistory downloads its signed PDF, and
 * ShowReport opens a read-only report in its own window. Each runs its work inside DoGenericWork
 * with the child form loader shown, stops with a notice when there is no network, and otherwise
 * shows the wait cursor. They then store the record id and flags such as "HistoryRecordID",
 * "IsMedicalHistoryOpen" and "IsMedicalHistoryViewOnly" in Application.Current.Properties and set
 * the shared panel state through AppHelper. The record type is chosen by comparing
 * context.NoteType with fixed strings. GetBodyWeightById fetches a body weight entry from the
 * admin API so that PatientViewHistory can use that entry's NoteID.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.Views.Partial.Patient;
using EVVETIA.Win.Views.Partial.Reports;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// Clicked on edit button on Grid and open the medical record with editable fields loaded
        /// </summary>
        /// <param name="context"></param>
        private void PatientHistory(Models.Patient context)
        {
            // The loader is shown before the background work starts, and every exit path of the
            // work delegate hides it again.
            ShowChildFormLoader();
            // The first delegate is empty, so all of the work is in the second one; OnError is
            // passed as the third argument.
            DoGenericWork(() => {}, () =>
            {
                // When offline, no property or view is changed. The loader is hidden here and
                // again by the HideChildFormLoader call after the else block.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    // Application.Current.Properties is a dictionary whose Add throws when the key
                    // already exists, so each key is removed before it is added. This flag is
                    // reset to false on every open, and only the AnestheticMonitoringChart branch
                    // sets it back to true.
                    Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                    Application.Current.Properties.Add("IsMedicalHistoryOpen", false);

                    // The wait cursor is cleared by CommonResource.RemoveCursor on each path out
                    // of this block: both early returns and the end of the dispatch.
                    Mouse.OverrideCursor = Cursors.Wait;

                    List<Objects.Models.Master.RecordModified_UserDetailModel> lst = new List<Objects.Models.Master.RecordModified_UserDetailModel>();

                    // The list created just above is replaced by this lookup. A non-empty result
                    // means the record is in use, and the first entry's UserName is shown in the
                    // notice.
                    lst = CommonResource.GetUserDetailByUserIDandRecordID(context.RecordID, currentUser.CurrentUser.ID);
                    if (lst != null && lst.Count > 0)
                    {
                        var AddUserToList = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently" + "\n in use by " + lst[0].UserName + ".", false);
                        AddUserToList.ShowDialog();

                        // A return inside the lambda skips the HideChildFormLoader call at the
                        // end, so the cursor and the loader are cleared here first.
                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                        return;
                    }
                    // The permission check uses the patient selected in the view's rcbPatient
                    // combo box, not a field of context. A null SelectedValue throws before the
                    // check runs, and text that is not a GUID makes the Guid constructor throw.
                    if (!CommonResource.IsValidPatients(new Guid(((_MedicalHistory)View).rcbPatient.SelectedValue.ToString())))
                    {
                        var AddUserToList = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to change the " + context.RecordType + " for this Patient.", false);
                        AddUserToList.ShowDialog();

                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                        return;
                    }
                    // The blocks below are separate if statements, not else-if. A NoteType that
                    // matches none of them loads no view, but the panel state set below stays in
                    // place and the cursor is still cleared.
                    string type = context.NoteType;
                    Application.Current.Properties.Remove("HistoryRecordID");
                    // The record id is stored before any view model below is built, so it is
                    // already in place while they are constructed.
                    Application.Current.Properties.Add("HistoryRecordID", context.RecordID);
                    AppHelper.SetPatientSelected(true, "");
                    AppHelper.SetMedicalRecordVisible(false);
                    AppHelper.SetMedicalPanelVisible(true);
                    AppHelper.SetMedicalReturnButton(false);
                    Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                    // This method stores true for the view-only flag, while PatientViewHistory and
                    // ShowReport both store false.
                    Application.Current.Properties.Add("IsMedicalHistoryViewOnly", true);
                    Animal animalContext = new Animal();
                    // Form data is cleared before dispatch, so a view loaded below never gets data
                    // left over from an earlier screen. Only the PatientImagesViewing branch sets
                    // new form data.
                    AppHelper.SetFormData(null);

                    if (type == "BodyWeight")
                    {
                        AppHelper.SetPageHeader("Body Weight");
                        AppHelper.LoadView(new AddBodyWeightViewModel(null));
                    }
                    if (type == "DentalChart")
                    {
                        AppHelper.SetPageHeader("Dental Chart");
                        // The chart is downloaded before the Temp folder cleanup below runs.
                        CommonResource.DownloadDentalChart(context.RecordID, context.ID);
                        Application.Current.Properties.Remove("IsCopy");
                        Application.Current.Properties.Add("IsCopy", false);
                        //Deletes the final and edited chart images and the Jpeg files left in the Temp folder
                        string varPatientImageFolderPath = currentUser.BasePath + @"\Temp\";
                        // The Temp folder sits under the user's BasePath. The first pass deletes
                        // files whose names contain "Final" (this test also covers "_Final") or
                        // "Edit". The second pass deletes files whose extension is exactly
                        // ".Jpeg"; that comparison is case-sensitive, so ".jpeg" or ".jpg" files
                        // stay.
                        if (System.IO.Directory.Exists(varPatientImageFolderPath))
                        {
                            System.IO.DirectoryInfo diFACfolder = new System.IO.DirectoryInfo(varPatientImageFolderPath);
                            // Each delete has its own empty catch, so a file that cannot be
                            // deleted does not stop the loop. The outer catch covers failures
                            // while listing the folder; it only clears the cursor and lets the
                            // chart load anyway.
                            try
                            {
                                foreach (System.IO.FileInfo myfileinfo in diFACfolder.GetFiles())
                                {
                                    if ((myfileinfo.Name.Contains("_Final")) || myfileinfo.Name.Contains("Final") || myfileinfo.Name.Contains("Edit"))
                                    {
                                        try
                                        {
                                            myfileinfo.Delete();
                                        }
                                        catch { }
                                    }
                                }
                                foreach (System.IO.FileInfo myfileinfo in diFACfolder.GetFiles())
                                {
                                    if ((myfileinfo.Extension == ".Jpeg"))
                                    {
                                        try
                                        {
                                            myfileinfo.Delete();
                                        }
                                        catch { }
                                    }
                                }
                            }
                            catch
                            {
                                CommonResource.RemoveCursor();
                            }
                        }
                        // Both branches store "1", so pIsAutoSave is "1" whether or not the record
                        // id is empty.
                        if (context.RecordID != Guid.Empty)
                        {
                            Application.Current.Properties.Remove("pIsAutoSave");
                            Application.Current.Properties.Add("pIsAutoSave", "1");
                        }
                        else
                        {
                            Application.Current.Properties.Remove("pIsAutoSave");
                            Application.Current.Properties.Add("pIsAutoSave", "1");
                        }
                        // The dental chart view model takes no arguments here. The record is known
                        // only through the properties set above and the chart downloaded at the
                        // start of this branch.
                        AppHelper.LoadView(new ViewModels.Chart.AddDentalChartViewModel());
                    }
                    if (type == "Recheck")
                    {
                        AppHelper.SetPageHeader("Recheck");
                        AppHelper.SetFormData(null);
                        AppHelper.LoadView(new AddRecheckViewModel(null));
                    }
                    if (type == "Consultation")
                    {
                        AppHelper.SetPageHeader("Consultation");
                        AppHelper.SetFormData(null);
                        AppHelper.LoadView(new AddConsultationViewModel(null));
                    }
                    if (type == "BoneSoftTissueChart")
                    {
                        AppHelper.SetPageHeader("Bone And Soft Tissue Chart");
                        // The bone and soft tissue chart is the only editor here that is given the
                        // record id directly, as a string.
                        AppHelper.LoadView(new ViewModels.Chart.AddBoneandSoftTissueChartViewModel(context.RecordID.ToString()));
                    }
                    if (type == "CaseSummary")
                    {
                        AppHelper.SetPageHeader("Case Summary");
                        AppHelper.LoadView(new AddCaseSummaryViewModel(null));
                    }
                    if (type == "DischargeSummary")
                    {
                        AppHelper.SetPageHeader("Discharge Summary");

                        AppHelper.LoadView(new AddDischargeSummaryViewModel(null));
                    }
                    if (type == "HospitalFlowsheetandNotes")
                    {
                        AppHelper.SetPageHeader("Hospital Flowsheet and Notes");
                        AppHelper.LoadView(new AddProgressNotesViewModel(null));
                    }
                    if (type == "MasterProblemList")
                    {
                        AppHelper.SetPageHeader("Master Problem List");
                        AppHelper.LoadView(new AddMasterProblemListViewModel(null));
                    }
                    if (type == "OcclusalDentalChart")
                    {
                        AppHelper.SetPageHeader("Occlusal Dental Chart");
                        AppHelper.LoadView(new ViewModels.Chart.EditOcclusalDentalChartViewModel());
                    }                    
                    // Unlike the other types, this one is matched with Contains, so any NoteType
                    // that has "MedicalHistory" anywhere in it loads the medical history editor.
                    if (type.Contains("MedicalHistory"))
                    {
                        AppHelper.SetPageHeader("Patient Medical History");
                        AppHelper.LoadView(new AddMedicalHistoryViewModel(null));
                    }
                    // The anesthetic chart opens in its own window instead of the main panel, and
                    // it sets IsMedicalHistoryOpen to true.
                    if (type == "AnestheticMonitoringChart")
                    {
                        Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                        Application.Current.Properties.Add("IsMedicalHistoryOpen", true);

                        //Done to restrict User from opening AnesThesia Chart In Two Windows at onec.
                        Window waindow = null;
                        // Windows are scanned for either anesthetic chart title. If several match,
                        // the last one found is kept, but only whether any was found matters.
                        foreach (Window window in Application.Current.Windows)
                        {
                            if (window.Title == "Anesthetic Monitoring Chart" || window.Title == "Anesthetic Monitoring Chart Detail")
                            {
                                waindow = window;
                            }
                        }

                        // pIsAutoSaveForAnesthetic is "1" on every path here, whether or not the
                        // record id is empty.
                        if (waindow == null)
                        {
                            Application.Current.Properties.Remove("pIsAutoSaveForAnesthetic");
                            Application.Current.Properties.Add("pIsAutoSaveForAnesthetic", "1");
                            if (context.RecordID != Guid.Empty)
                            {
                                Application.Current.Properties.Remove("pIsAutoSaveForAnesthetic");
                                Application.Current.Properties.Add("pIsAutoSaveForAnesthetic", "1");
                            }
                            else
                            {
                                Application.Current.Properties.Remove("pIsAutoSaveForAnesthetic");
                                Application.Current.Properties.Add("pIsAutoSaveForAnesthetic", "1");
                            }
                            var chartViewModelPopulate = new AddAnestheticMonitoringChartViewModel(null);
                            // The window Title must stay equal to the string checked in the scan
                            // above, or a second chart window could be opened. The record id is
                            // carried in Uid.
                            Window objAnestheticMonitoringChart = new Window
                            {
                                Title = "Anesthetic Monitoring Chart",
                                Content = new _AddAnesthesiaMonitoringChart(),
                                Uid = context.RecordID.ToString(),
                                WindowState = WindowState.Maximized
                            };
                            objAnestheticMonitoringChart.Show();
                        }
                        else
                        {
                            // When a chart window is already open, no new window is created and
                            // the user is told to use the open one.
                            this.AlertConfirm("An Anesthetic Monitoring Chart is already open.\n Please use the Chart that is currently open.", string.Empty, false);
                        }
                    }
                    // This summary branch downloads the chart like DentalChart does, but it does
                    // not clear the Temp folder and does not set IsCopy or pIsAutoSave.
                    if (type == "DentalSummaryChart")
                    {
                        CommonResource.DownloadDentalChart(context.RecordID, context.ID);
                        AppHelper.SetPageHeader("Dental Chart");
                        AppHelper.LoadView(new ViewModels.Chart.AddDentalChartViewModel());
                    }
                    if (type == "BoneAndSoftTissueSummaryChart")
                    {
                        AppHelper.SetPageHeader("Bone And Soft Tissue Chart");
                        AppHelper.LoadView(new ViewModels.Chart.AddBoneandSoftTissueChartViewModel(context.RecordID.ToString()));
                    }
                    if (type == "AnnotatedClientEducation")
                    {
                        AppHelper.SetPageHeader("Annotated Client Education");
                        AppHelper.LoadView(new AddAnotedClientEducationViewModel(null));
                    }
                    // A patient's file is downloaded and shown in the file viewer, whose Back
                    // returns to the medical history.
                    if (type == "PatientImagesViewing")
                    {
                        AppHelper.SetPageHeader("Patient Images Viewing");
                        AppHelper.SetFormData(new Base.Args.ViewFileEventArgs { File = CommonResource.DownloadFile(context.RecordID, false), Sender = "MedicalHistory" });
                        AppHelper.LoadView(new Views.Partial.Common._ViewFile());
                    }

                    // This runs for every NoteType, including one that matched no branch.
                    CommonResource.RemoveCursor();
                }                
                // Reached on both the offline path and the normal path, but not after the early
                // returns above.
                HideChildFormLoader();

            }, OnError);

        }

        /// <summary>
        /// Downloads the signed PDF report of the medical record clicked on the Grid
        /// </summary>
        /// <param name="context"></param>
        private void PatientViewHistory(Models.Patient context)
        {
            // Same loader, network check and cursor handling as PatientHistory, but the result is
            // a signed PDF download instead of a loaded editor.
            ShowChildFormLoader();
            DoGenericWork(() =>
            {                
            }, () =>
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                    Application.Current.Properties.Add("IsMedicalHistoryOpen", false);

                    Mouse.OverrideCursor = Cursors.Wait;
                    // The enum starts at its default value. A NoteType that matches no branch
                    // below keeps that value, and it is still passed to DownloadSignPdfReport.
                    Objects.Constants.ChartType chartID = default(Objects.Constants.ChartType);

                    string type = context.NoteType;
                    string downloadfile = string.Empty;
                    // The download name is the record type, the word "for", the patient name and
                    // the formatted note date, joined by spaces.
                    downloadfile = context.RecordType + " for " + context.PatientName + " " + context.CommonFormatedNoteDate;                    
                    // Body weight is downloaded here under the NoteID read from the body weight
                    // entry, not under the record id. It is excluded from the shared download
                    // below so it is not fetched twice.
                    if (type == "BodyWeight")
                    {
                        BodyWeightModel notesModel = new BodyWeightModel();
                        //Get Note because we need NoteID For Body weight
                        notesModel = GetBodyWeightById(context.RecordID);
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                        CommonResource.DownloadSignPdfReport(notesModel.NoteID, context.ID, chartID.ToString(), downloadfile);
                    }
                    else if (type == "DentalChart")
                    {
                        chartID = Objects.Constants.ChartType.ToothChart;
                    }
                    else if (type == "DentalSummaryChart")
                    {
                        chartID = Objects.Constants.ChartType.ToothChartSummary;
                    }
                    else if (type == "Recheck")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "Consultation")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "AnnotatedClientEducation")
                    {
                        // Annotated client education uses CaseSummaryReport when Notes is "Home
                        // Care", when RecordType contains "Discharge Summary", or when RecordType
                        // equals "Annotated Client Education " with its trailing space exactly.
                        // Every other record of this type uses PlanOfCareForm.
                        if (context.Notes == "Home Care"
                            || context.RecordType.Contains("Discharge Summary")
                            || context.RecordType == "Annotated Client Education ")
                        {
                            chartID = Objects.Constants.ChartType.CaseSummaryReport;
                        }
                        else
                        { chartID = Objects.Constants.ChartType.PlanOfCareForm; }
                    }
                    else if (type == "BoneSoftTissueChart")
                    {
                        chartID = Objects.Constants.ChartType.BoneTissueChart;
                    }
                    else if (type == "BoneAndSoftTissueSummaryChart")
                    {
                        chartID = Objects.Constants.ChartType.BoneandSoftTissueChartSummary;
                    }
                    else if (type == "CaseSummary")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "DischargeSummary")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "HospitalFlowsheetandNotes")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "MasterProblemList")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "OcclusalDentalChart")
                    {
                        chartID = Objects.Constants.ChartType.OcclusalDentalChart;
                    }
                    else if (type == "MedicalHistory")
                    {
                        chartID = Objects.Constants.ChartType.CaseSummaryReport;
                    }
                    else if (type == "AnestheticMonitoringChart")
                    {
                        chartID = Objects.Constants.ChartType.AnestheticMonitoringChart;
                    }
                    else if (type == "AdmissionAndConsentForm")
                    {
                        // The consent form is not a rendered report. Every file attached to the
                        // note whose name contains "AdmissionandConsentForm" is downloaded, so
                        // zero, one or several downloads can happen.
                        NotesModel notesModel = new NotesModel();
                        //Get Note because we need NoteID For AdmissionAndConsent Form
                        notesModel = GetNoteById(context.RecordID);
                        //Download That File.

                        foreach (var item in notesModel.FileDetails)
                        {
                            if (item.FileName.Contains("AdmissionandConsentForm"))
                            {
                                CommonResource.DownloadFile(item.ID);
                            }
                        }
                    }
                    // The two types that download on their own above are excluded. Every other
                    // NoteType, matched or not, gets one signed PDF download for the record id.
                    if (type != "AdmissionAndConsentForm" && type != "BodyWeight")
                    {
                        CommonResource.DownloadSignPdfReport(context.RecordID, context.ID, chartID.ToString(), downloadfile);
                    }

                    // The record id and panel state are set after the download, and view-only is
                    // stored as false. Unlike ShowReport, form data is not cleared here.
                    Application.Current.Properties.Remove("HistoryRecordID");
                    Application.Current.Properties.Add("HistoryRecordID", context.RecordID);
                    AppHelper.SetPatientSelected(true, "");
                    AppHelper.SetMedicalRecordVisible(false);
                    AppHelper.SetMedicalPanelVisible(true);
                    AppHelper.SetMedicalReturnButton(false);
                    Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                    Application.Current.Properties.Add("IsMedicalHistoryViewOnly", false);
                    CommonResource.RemoveCursor();
                }

                HideChildFormLoader();
            }, OnError);
        }

        /// <summary>
        /// Get body wieght for its id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        internal static BodyWeightModel GetBodyWeightById(Guid Id)
        {
            // The model created here is replaced by the API result. The id goes into an
            // ExpandoObject as bodyWeightId, and that object is passed to GetJsonAsync with the
            // GET_BODYWEIGHT route on the AdminApi source. The returned object is cast to
            // BodyWeightModel.
            var bodyWeightModel = new BodyWeightModel();
            dynamic obj = new ExpandoObject();
            obj.bodyWeightId = Id;
            bodyWeightModel = (BodyWeightModel)APIHelper<BodyWeightModel>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Patient.GET_BODYWEIGHT, SourceIdenfifier.AdminApi, obj);
            return bodyWeightModel;
        }

        /// <summary>
        /// Shows the record as a read-only report in a new window chosen by NoteType. It uses the
        /// same network check, cursor handling and panel state as the other two handlers. Most
        /// branches also store a PageName string in the application properties.
        /// </summary>
        private void ShowReport(Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {},
            () =>
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                    Application.Current.Properties.Add("IsMedicalHistoryOpen", false);

                    Mouse.OverrideCursor = Cursors.Wait;

                    string type = context.NoteType;
                    // The record id is stored before any report view model below is built.
                    Application.Current.Properties.Remove("HistoryRecordID");
                    Application.Current.Properties.Add("HistoryRecordID", context.RecordID);
                    // The chart reports show the form data they are handed, else the HistoryRecordID
                    // record: none is handed here, so a chart an earlier screen left is not shown.
                    AppHelper.SetFormData(null);
                    AppHelper.SetPatientSelected(true, "");
                    AppHelper.SetMedicalRecordVisible(false);
                    AppHelper.SetMedicalPanelVisible(true);
                    AppHelper.SetMedicalReturnButton(false);
                    Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                    // Like PatientViewHistory, this stores false for the view-only flag.
                    Application.Current.Properties.Add("IsMedicalHistoryViewOnly", false);
                    
                    if (type == "Consultation")
                    {
                        // The Consultation report model is given an Animal whose ID is the record
                        // id, while the Recheck branch below gives it a Recheck object with that
                        // id.
                        var viewModelS = new MedicalRecordsReportViewModel(new Animal { ID = context.RecordID });
                        Window WindowReportViewConsultation = new Window
                        {
                            Title = "Consultation",
                            Content = new _MedicalRecordsReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "Consultation");
                        WindowReportViewConsultation.Show();
                    }
                    if (type == "Recheck")
                    {
                        var viewModelS = new MedicalRecordsReportViewModel(new Recheck { ID = context.RecordID });
                        Window WindowReportViewRecheck = new Window
                        {
                            Title = "Recheck",
                            Content = new _MedicalRecordsReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "Recheck");
                        WindowReportViewRecheck.Show();
                    }
                    if (type == "DentalChart")
                    {
                        CommonResource.DownloadDentalChart(context.RecordID, context.ID);
                        var viewModelS = new DentalChartReportViewModel(null);
                        Window WindowReportView = new Window
                        {
                            Title = "Dental Chart",
                            Content = new _DentalChartReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "DentalChart");
                        WindowReportView.Show();
                    }
                    if (type == "DentalSummaryChart")
                    {
                        // The summary chart is fetched with GetFileDetailByNoteID, which is given
                        // the note id, the context ID and the record id, instead of
                        // DownloadDentalChart.
                        GetFileDetailByNoteID(context.NoteID, context.ID, context.RecordID);
                        var viewModelS = new DentalChartReportViewModel(null);
                        Window WindowReportView = new Window
                        {
                            Title = "Dental Summary Chart",
                            Content = new _DentalChartReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "DentalSummaryChart");
                        WindowReportView.Show();
                    }
                    if (type == "AnnotatedClientEducation")
                    {
                        // A report opens only when RecordType starts with "Annotated Client
                        // Education" and Notes is null. Any other record of this type opens
                        // nothing, but the state set above still applies.
                        if (context.RecordType.StartsWith("Annotated Client Education") && context.Notes == null)
                        {
                            var viewModelS = new AnotedClientEducationReportViewModel(null);
                            Window windowAnnotedClientEducationReportView = new Window
                            {
                                Title = " Annotated Client Education  ",
                                Content = new _AnotedClientEducationChartReport(),
                            };
                            // This branch, the occlusal and the anesthetic branches do not set
                            // PageName, so the value from an earlier report stays.
                            windowAnnotedClientEducationReportView.Show();
                        }
                    }
                    if (type == "BoneSoftTissueChart")
                    {
                        var viewModelS = new BoneandSoftTissueChartReportViewModel(null);
                        Window WindowReportView = new Window
                        {
                            Title = "Bone And Soft Tissue Chart",
                            Content = new _BoneandSoftTissueChartReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "BoneandSoftTissueChartReport");
                        WindowReportView.Show();
                    }
                    if (type == "BoneAndSoftTissueSummaryChart")
                    {
                        var viewModelS = new BoneandSoftTissueChartReportViewModel(null);
                        Window WindowReportView = new Window
                        {
                            Title = "Bone And Soft Tissue Summary Chart",
                            Content = new _BoneandSoftTissueChartReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "BoneandSoftTissueSummaryChartReport");
                        WindowReportView.Show();
                    }
                    if (type == "CaseSummary")
                    {
                        var viewModelS = new MedicalRecordsReportViewModel(new Animal { ID = context.RecordID });
                        Window windowReportViewCaseSummary = new Window
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            Title = "Case Summary",
                            Content = new _MedicalRecordsReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "Case Summary");

                        //Case SUmmary is Now Open in Child Window . Parent Window is Main Window only.
                        //Owner should be provided for child window in order to avoid Child lying inside the Parent
                        //Window's Child Window.
                        windowReportViewCaseSummary.Owner = Application.Current.MainWindow;
                        //Also Setting Height and With here.In order to avoid Windows Form's Height and with Accessing

                        //Using 90 percent of the Main Window's Height
                        double MainWindowHeight = Convert.ToInt32(Application.Current.MainWindow.ActualHeight);
                        // The height is 90 percent of the main window's height after
                        // Convert.ToInt32 rounds it to a whole number, with halves going to the
                        // even number. For example, 1000.5 rounds to 1000, which gives 900; 1001.5
                        // rounds to 1002, which gives 901.8.
                        MainWindowHeight = (MainWindowHeight * 90) / 100;
                        windowReportViewCaseSummary.Top = 52;
                        windowReportViewCaseSummary.Height = MainWindowHeight;
                        windowReportViewCaseSummary.Width = 810;
                        windowReportViewCaseSummary.Show();
                    }
                    if (type == "DischargeSummary")
                    {
                        var viewModelS = new MedicalRecordsReportViewModel(new Animal { ID = context.RecordID });
                        Window windowReportViewDischargeSummary = new Window
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            Title = "Discharge Summary",
                            Content = new _MedicalRecordsReport(),
                        };

                        Application.Current.Properties.Remove("PageName");
                        // Discharge Summary stores the same PageName, "Case Summary", as the Case
                        // Summary branch. It also uses the same owner, top, 90 percent height and
                        // 810 width.
                        Application.Current.Properties.Add("PageName", "Case Summary");

                        //Case SUmmary is Now Open in Child Window . Parent Window is Main Window only.
                        //Owner should be provided for child window in order to avoid Child lying inside the Parent
                        //Window's Child Window.
                        windowReportViewDischargeSummary.Owner = Application.Current.MainWindow;
                        //Also Setting Height and With here.In order to avoid Windows Form's Height and with Accessing

                        //Using 90 percent of the Main Window's Height
                        double MainWindowHeight = Convert.ToInt32(Application.Current.MainWindow.ActualHeight);
                        MainWindowHeight = (MainWindowHeight * 90) / 100;
                        windowReportViewDischargeSummary.Top = 52;
                        windowReportViewDischargeSummary.Height = MainWindowHeight;
                        windowReportViewDischargeSummary.Width = 810;

                        windowReportViewDischargeSummary.Show();
                    }
                    if (type == "HospitalFlowsheetandNotes")
                    {
                        var viewModelS = new MedicalRecordsReportViewModel(new Animal { ID = context.RecordID });
                        Window WindowReportView = new Window
                        {
                            Title = "Hospital Flowsheet and Notes",
                            Content = new _MedicalRecordsReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "Hospital Flowsheet and Notes");
                        WindowReportView.Show();
                    }
                    if (type == "MasterProblemList")
                    {
                        var viewModelS = new MedicalRecordsReportViewModel(new Animal { ID = context.RecordID });
                        Window WindowReportView = new Window
                        {
                            Title = "Master Problem List",
                            Content = new _MedicalRecordsReport(),
                        };
                        Application.Current.Properties.Remove("PageName");
                        Application.Current.Properties.Add("PageName", "Master Problem List");
                        WindowReportView.Show();
                    }
                    if (type == "OcclusalDentalChart")
                    {
                        // Like the dental summary, the occlusal chart is fetched by note id before
                        // its report window opens.
                        GetFileDetailByNoteID(context.NoteID, context.ID, context.RecordID);
                        var viewModelS = new OcclusalDentalChartReportViewModel(null);
                        Window WindowReportView = new Window
                        {
                            Title = "Occlusal Dental Chart",
                            Content = new _OcclusalDentalChartReport(),
                        };
                        WindowReportView.Show();
                    }
                    if (type == "AnestheticMonitoringChart")
                    {
                        // Unlike PatientHistory, there is no check here for an anesthetic window
                        // that is already open, so each call opens another report window.
                        Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                        Application.Current.Properties.Add("IsMedicalHistoryOpen", true);
                        // The report model gets the record id and this view model's pClientName
                        // and pPatientName values.
                        var viewModelS = new AnestheticMonitoringChartReportViewModel(context.RecordID, pClientName,pPatientName);
                        Window WindowReportView = new Window
                        {
                            Title = "Anesthetic Monitoring Chart",
                            Content = new _AnestheticMonitoringChartReport(),
                        };

                        WindowReportView.Show();
                    }
                    // Same consent-form download as in PatientViewHistory: the note is fetched and
                    // each attached file whose name contains "AdmissionandConsentForm" is
                    // downloaded. No window is opened for this type.
                    if (type == "AdmissionAndConsentForm")
                    {
                        NotesModel notesModel = new NotesModel();
                        //Get Note because we need NoteID For AdmissionAndConsent Form
                        notesModel = GetNoteById(context.RecordID);
                        //Download That File.
                        foreach (var item in notesModel.FileDetails)
                        {
                            if (item.FileName.Contains("AdmissionandConsentForm"))
                            {
                                CommonResource.DownloadFile(item.ID);
                            }
                        }
                    }
                    // Runs for every NoteType once its branch is done, including types that opened
                    // nothing.
                    CommonResource.RemoveCursor();
                }
                // As in the other handlers, this also runs on the offline path, after the
                // HideChildFormLoader call there.
                HideChildFormLoader();
            }, OnError);
        }
    }
}
