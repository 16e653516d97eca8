/*
 * Exports a medical history entry to Excel, downloads a dental chart's occlusal image, opens
 * Consultation or Recheck report windows and prepares the view when it loads. Export_to_Excel and
 * ShowReport1 both show the child loader, do their work in the second callback of DoGenericWork
 * with an empty first callback, check the network first, hide the loader at the end and send
 * errors to OnError. Export_to_Excel gets an API message from Export_To_Excel and hands it to the
 * download helper. These methods and ViewLoaded share flags through
 * Application.Current.Properties, replacing each key so later readers see the new value.
 */
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.Properties;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using EVVETIA.Win.Views.Partial.Patient;
using EVVETIA.Win.Views.Partial.Reports;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region Private Method

        private void Export_to_Excel(Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            }, () =>
            {
                // With no network the loader is hidden before the message is shown and nothing
                // else runs. A null context skips the export and the cursor reset below, and the
                // loader is still hidden.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;

                }
               
                if (context != null)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The record ID goes in as the chart ID and the context ID as the patient ID.
                    string str = Export_To_Excel(context.RecordID, context.ID);
                    // Only a message containing ".xlsx" counts as success and is passed on as the
                    // file to download; any other text, including the empty string returned for a
                    // null response, shows the alert.
                    if (str.Contains(".xlsx"))
                    {
                        string fName = string.Empty;
                        // The name is the patient name, " WGPS ", then the note date as two-digit
                        // month, day and year separated by dots.
                        fName = context.PatientName + " WGPS " + context.NoteDate.ToString("MM.dd.yy");
                        CommonResource.DownloadResearchExcelFile(str, context.RecordID,context.ID, fName);
                    }
                    else
                        this.AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                    // Runs after either branch, so the wait cursor set above is cleared whether or
                    // not the download started.
                    CommonResource.RemoveCursor();
                }
                HideChildFormLoader();
            }, () => { OnError(); });
        }
        /// <summary>
        /// Sends the chart and patient IDs to the export route and returns the response's Message,
        /// or an empty string when the response is null.
        /// </summary>
        public string Export_To_Excel(Guid chartID, Guid patientID)
        {
            dynamic filter = new System.Dynamic.ExpandoObject();
            filter.dentalChartId = chartID;
            filter.patientId = patientID;

            var result = EVVETIA.Objects.Helpers.APIHelper<EVVETIA.Objects.Proxies.ResponseProxy>.GetJsonAsync(
            EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.EXPORT_TO_EXCEL,
              EVVETIA.Objects.Constants.SourceIdenfifier.ADCAPIConsumer, filter);
            string result1 = string.Empty;
            if (result != null)
            {
                result1 = result.Message;
            }
            return result1;
        }
       

       
        /// <summary>
        /// Finds the note for a record and downloads its occlusal image. When no note ID is given,
        /// the dental chart is fetched by pRecordID and its NoteID used if it is not empty;
        /// otherwise the empty ID is passed to the note lookup as is.
        /// </summary>
        public void GetFileDetailByNoteID(Guid pNotesID, Guid pPatientID, Guid pRecordID)
        {
            if (pNotesID == Guid.Empty)
            {
                dynamic filterDental = new System.Dynamic.ExpandoObject();
                filterDental.id = pRecordID;

                BusinessObjects.Model.Chart.DentalChart dResult = new BusinessObjects.Model.Chart.DentalChart();
                dResult = EVVETIA.Objects.Helpers.APIHelper<BusinessObjects.Model.Chart.DentalChart>.GetJsonAsync(
                    EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, EVVETIA.Objects.Constants.SourceIdenfifier.ADCAPIConsumer, filterDental);
                if (dResult != null && dResult.NoteID != Guid.Empty)
                {
                    pNotesID = dResult.NoteID;
                }
            }
            NotesModel objNotes = new EVVETIA.Objects.Models.Patient.NotesModel();
            objNotes = CommonResource.GetNoteById(pNotesID);
            if (objNotes.FileDetails != null)
            {
                List<Guid> attachmentIds = new List<Guid>();
                foreach (EVVETIA.Objects.Models.FileModel fileModel in objNotes.FileDetails)
                {
                    // The match is exact and case sensitive, and the break keeps at most one
                    // attachment ID, the first match.
                    if (fileModel.FileName == "Occlusal.Jpeg")
                    {
                        attachmentIds.Add(fileModel.ID);
                        break;
                    }
                }

                if (attachmentIds.Count > 0)
                {
                    // The download is filed under the DentalChart note type with the patient and
                    // record IDs as strings.
                    CommonResource.DownloadFiles(attachmentIds, EVVETIA.Objects.Constants.NoteType.DentalChart.ToString(), pPatientID.ToString(), pRecordID.ToString(), false, false);
                }
            }
        }
       
        
        
        /// <summary>
        /// Opens the printable report for a Consultation or Recheck entry. With network, it sets
        /// IsMedicalHistoryOpen and IsMedicalHistoryViewOnly to false, stores the record ID under
        /// HistoryRecordID and switches the medical panels before choosing a window by note type.
        /// Any other note type opens no window, but those flags and panel changes still apply.
        /// </summary>
        private void ShowReport1(Models.Patient context)
        {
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
                    // Properties rejects Add for a key that is already present, so the key is
                    // removed first; Remove on a missing key is allowed, which lets this pair run
                    // without a Contains check.
                    Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                    Application.Current.Properties.Add("IsMedicalHistoryOpen", false);
                    Mouse.OverrideCursor = Cursors.Wait;
                    string noteType = context.NoteType;
                    if (Application.Current.Properties.Contains("HistoryRecordID"))
                    {
                        Application.Current.Properties.Remove("HistoryRecordID");
                        Application.Current.Properties.Add("HistoryRecordID", context.RecordID);
                    }
                    else
                        Application.Current.Properties.Add("HistoryRecordID", context.RecordID);

                    // Marks a patient as selected, hides the record view and return button and
                    // shows the medical panel before the report window opens.
                    AppHelper.SetPatientSelected(true, "");
                    AppHelper.SetMedicalRecordVisible(false);
                    AppHelper.SetMedicalPanelVisible(true);
                    AppHelper.SetMedicalReturnButton(false);
                    if (Application.Current.Properties.Contains("IsMedicalHistoryViewOnly"))
                    {
                        Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                        Application.Current.Properties.Add("IsMedicalHistoryViewOnly", false);
                    }
                    else
                    {
                        Application.Current.Properties.Add("IsMedicalHistoryViewOnly", false);
                    }
                    // The report view model receives an Animal whose ID is the record ID, not the
                    // patient ID.
                    if (noteType == "Consultation")
                    {
                        Animal objAnimal = new Animal { ID = context.RecordID };
                        MedicalRecordsReportViewModel objReportfile = new MedicalRecordsReportViewModel(objAnimal);
                        Window wWindow = new Window();
                        wWindow.Title = "Consultation";
                        wWindow.Content = new _MedicalRecordsReport();


                        // PageName is set to the note type after the window content is created and
                        // before the window is shown.
                        if (Application.Current.Properties.Contains("PageName"))
                        {
                            Application.Current.Properties.Remove("PageName");
                            Application.Current.Properties.Add("PageName", "Consultation");
                        }
                        else
                            Application.Current.Properties.Add("PageName", "Consultation");
                        wWindow.Show();

                    }
                    // This is a separate check rather than an else, but a note type can match only
                    // one of the two strings.
                    if (noteType == "Recheck")
                    {
                        Recheck objrecheck = new Recheck { ID = context.RecordID };
                        MedicalRecordsReportViewModel objReportfile = new MedicalRecordsReportViewModel(objrecheck);

                        Window wWindow = new Window();
                        wWindow.Title = "Recheck";
                        wWindow.Content = new _MedicalRecordsReport();
                        if (Application.Current.Properties.Contains("PageName"))
                        {
                            Application.Current.Properties.Remove("PageName");
                            Application.Current.Properties.Add("PageName", "Recheck");
                        }
                        else
                            Application.Current.Properties.Add("PageName", "Recheck");
                        wWindow.Show();
                    }
                    // The cursor is cleared directly here, whichever note type ran.
                    Mouse.OverrideCursor = null;
                }
                HideChildFormLoader();
            }, () => { OnError(); });
        }

         /// <summary>
         /// Fetches one note by ID from the notes route. The new NotesModel is replaced by whatever
         /// the call returns, including null.
         /// </summary>
         private NotesModel GetNoteById(Guid noteId)
        {
            NotesModel noteResult = new NotesModel();
            dynamic filter = new System.Dynamic.ExpandoObject();
            filter.noteId = noteId;
            noteResult = EVVETIA.Objects.Helpers.APIHelper<NotesModel>.GetJsonAsync(
                EVVETIA.Objects.Constants.ServiceRouteData.App.Notes.GET_NOTE_BY_ID,EVVETIA.Objects.Constants.SourceIdenfifier.ADCAPIConsumer, filter);
            return noteResult;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Creates the command on first access and caches it in _loadedCommand, so every read
        /// returns the same instance bound to ViewLoaded.
        /// </summary>
        public DelegateCommand LoadedCommand
        {
            get
            {
                return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded));
                
            }
        }


        #endregion

        #region Method

        /// <summary>
        /// Runs when the view loads. With a view attached, it shows the current form data and
        /// resets IsClearSearchClick and IsSaveChanged to false. It then sets the button and
        /// return-button visibility from IsCalendarBack and ends with SaveCompleted.
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
            {
                View.Display(AppHelper.GetFormData());

                if (Application.Current.Properties.Contains("IsClearSearchClick"))
                {
                    Application.Current.Properties.Remove("IsClearSearchClick");
                    Application.Current.Properties.Add("IsClearSearchClick", false);
                }
                else
                    Application.Current.Properties.Add("IsClearSearchClick", false);

                if (Application.Current.Properties.Contains("IsSaveChanged"))
                {
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", false);
                }
                else
                    Application.Current.Properties.Add("IsSaveChanged", false);
            }
            // The flag is compared by its string form, so a stored 0 and a stored "0" both show
            // the normal buttons and hide the return button; any other value does the reverse.
            if (Application.Current.Properties["IsCalendarBack"].ToString() == "0")
            {
                AppHelper.SetButtonVisibility(true);
                AppHelper.SetMedicalReturnButton(false);
            }
            else
            {
                AppHelper.SetMedicalReturnButton(true);
                AppHelper.SetButtonVisibility(false);
            }

            SaveCompleted();
        }

        #endregion



        #region IGenericView Methods

        /// <summary>
        /// Display and ShowMessage fill the IGenericView contract and do nothing in this class.
        /// </summary>
        public void Display(object context)
        {
        }

        public void ShowMessage(string message)
        {
        }

        #endregion
    }
}
