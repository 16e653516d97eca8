/*
 * Saves the discharge summary form as a print-preview note and then shows its signed PDF.
 * PrintPreview_PDF checks the network and the patient's birth date, builds a NotesModel from the
 * view's controls and the pending file lists, and posts it to the notes save route. On a
 * successful insert or update it writes the returned ID into the form, asks ExportChart to produce
 * the report, and calls FillFileData. FillFileData reloads the saved note, rebinds both file
 * grids, and after five seconds calls OpenSignPdfReport to download the signed PDF. The wait
 * cursor is set before the checks and cleared on most exit paths.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Client;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Dynamic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddDischargeSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Returns at once, with the cursor reset, when there is no network or View is null. It
        /// sends nothing when the record date is before the patient's birth date, when IsChecked
        /// leaves AllPropertiesValid false, or when patient, client or vet is missing. In that last
        /// case it shows a message naming what is missing.
        /// </summary>
        private void PrintPreview_PDF()
        {
            EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary associatesView = (EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                CommonResource.NoInternetConnection();
                return;
            }
            if (associatesView == null)
            {
                Mouse.OverrideCursor = null;
                return;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            // The birth-date check runs only when the patient combo's SelectedIndex is above 0, so
            // an index of 0 or -1 skips the server lookup.
            if (associatesView.rcbPatient.SelectedIndex > 0)
            {
                dynamic pData = new System.Dynamic.ExpandoObject();
                pData.patientId = new Guid(associatesView.rcbPatient.SelectedValue.ToString());
                // The patient comes back as dynamic and its DOB is converted at run time. For
                // example, DOB 2020-05-01 with a record date of 2020-04-30 gives patDOB >
                // currentDate, so the alert is shown and the method ends.
                dynamic patient = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.UnAuth, pData);
                DateTime patDOB = Convert.ToDateTime(patient.DOB);
                DateTime currentDate = CommonResource.ParseRdrDateTime(associatesView.txtDate.DateTimeText);
                if (patDOB > currentDate)
                {
                    // Both answers to the alert end the method; only a confirming answer also
                    // moves focus to the date box.
                    var resultm = AlertConfirm("The record date cannot be earlier than the Patient's Date of Birth.", "", false);
                    if (resultm)
                    {
                        associatesView.txtDate.Focus();
                        Mouse.OverrideCursor = null;
                        return;
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }
                }
            }
            // IsChecked is called first so that AllPropertiesValid reflects the current field
            // values when it is read below.
            IsChecked();
            if (AllPropertiesValid)
            {
                NotesModel animal = new NotesModel();
                // An empty ID box means a new note, so ID is Guid.Empty. That value also selects
                // "Created by" rather than "Edited by" below and ActionType.Added rather than
                // Changed for the report. Text that is not a GUID makes new Guid throw.
                animal.ID = (string.IsNullOrEmpty(associatesView.txtID.Text)) ? Guid.Empty : new Guid(associatesView.txtID.Text);
                // PracticeID must already be stored in the application properties; if it is
                // absent, ToString on the null entry throws.
                animal.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                animal.PatientID = (associatesView.rcbPatient.SelectedValue == null) ? Guid.Empty : new Guid(associatesView.rcbPatient.SelectedValue.ToString());
                animal.ClientID = (associatesView.rcbClient.SelectedValue == null) ? Guid.Empty : new Guid(associatesView.rcbClient.SelectedValue.ToString());
                animal.VetID = (associatesView.rcbVet.SelectedValue == null) ? Guid.Empty : new Guid(associatesView.rcbVet.SelectedValue.ToString());
                // For a nullable date, an empty selection gives an empty string, so a missing date
                // falls back to today's date with no time part.
                if (associatesView.txtDate.SelectedDate.ToString() != "")
                {
                    animal.Date = CommonResource.ParseRdrDateTime(associatesView.txtDate.DateTimeText);
                }
                else
                {
                    animal.Date = DateTime.Now.Date;
                }
                animal.Title = associatesView.txtTitle.Text;
                if (animal.ID == System.Guid.Empty)
                {
                    animal.PdfSignatureBy = "Created by " + currentUser.CurrentUser.FullName;
                }
                else
                {
                    animal.PdfSignatureBy = "Edited by " + currentUser.CurrentUser.FullName;
                }
                if (!string.IsNullOrEmpty(associatesView.txtNotes.text))
                {
                    // A notes box holding only a line break counts as empty and is sent as null,
                    // the same as a box with no text.
                    if ((associatesView.txtNotes.text).ToString() == "\r\n")
                    {
                        animal.Notes = null;
                    }
                    else
                    {
                        animal.Notes = (associatesView.txtNotes.GetRTF()).ToString();
                        // Each occurrence of the exact sequence "sl135\slmult0\par" is shortened
                        // to "par", which drops the sl and slmult line-spacing control words in
                        // front of those paragraph marks.
                        animal.Notes = animal.Notes.Replace("sl135\\slmult0\\par", "par");
                        // Each Replace swaps every case-sensitive occurrence of a bracketed
                        // placeholder for the matching text box's text. For example,
                        // "[Patient_First_Name]" becomes whatever txtPatientFirstName holds. A
                        // null replacement removes the placeholder.
                        animal.Notes = animal.Notes.Replace("[Referring_Vet_Title]", associatesView.txtReferringVetTitle.Text);
                        animal.Notes = animal.Notes.Replace("[Referring_Vet_First_Name]", associatesView.txtReferringVetFirstName.Text);
                        animal.Notes = animal.Notes.Replace("[Referring_Vet_Last_Name]", associatesView.txtReferringVetLastName.Text);
                        animal.Notes = animal.Notes.Replace("[Referring_Vet_Practice_Name]", associatesView.txtReferringVetPracticeName.Text);
                        animal.Notes = animal.Notes.Replace("[Referring_Vet_Practice_Address]", associatesView.txtReferringVetPracticeAddress.Text);
                        animal.Notes = animal.Notes.Replace("[Patient_First_Name]", associatesView.txtPatientFirstName.Text);
                        animal.Notes = animal.Notes.Replace("[Patient_Last_Name]", associatesView.txtPatientLastName.Text);
                    }
                }
                else
                {
                    animal.Notes = null;
                }
                animal.NoteType = 1004;
                animal.IsPrintPreview = true;
                animal.FileDetails = new List<FileModel>();
                animal.RemoveFiles = new List<Guid>();
                // Each attached file is copied with its type taken from the extension of
                // item.Name. ModifiedDate is today's date, so every file in one request gets the
                // same value.
                if (FileList != null && FileList.Count > 0)
                {
                    foreach (var item in FileList)
                    {
                        FileModel fileInfo = new FileModel();
                        fileInfo.FilePath = item.Name;
                        fileInfo.FileName = item.FileName;
                        fileInfo.FileType = Path.GetExtension(fileInfo.FilePath);
                        fileInfo.ID = item.FileId;
                        fileInfo.ModifiedDate = DateTime.Now.Date;
                        animal.FileDetails.Add(fileInfo);
                    }
                }
                // These file IDs are sent as removals; the list itself is cleared further down,
                // once the save is about to be posted.
                if (RemoveFileList != null && RemoveFileList.Count > 0)
                {
                    foreach (var item in RemoveFileList)
                    {
                        animal.RemoveFiles.Add(item);
                    }
                }
                //Images Shown On Report
                animal.ImagesShownOnReportDetails = new List<FileModel>();
                animal.RemoveImagesShownOnReport = new List<Guid>();
                if (ImagesShownOnReportFileList != null && ImagesShownOnReportFileList.Count > 0)
                {
                    // The counter is incremented before it is assigned, so display priorities
                    // start at 1 and follow list order: three images get 1, 2 and 3.
                    int imagesDisplayOrder = 0;
                    foreach (var item in ImagesShownOnReportFileList)
                    {
                        FileModel fileInfo = new FileModel();
                        imagesDisplayOrder++;
                        fileInfo.FileName = item.FileName;
                        fileInfo.ImageTitle = item.ImageTitle;
                        fileInfo.FileName2 = item.FileName2;
                        fileInfo.ImageTitle2 = item.ImageTitle2;
                        fileInfo.ImageStatus = item.ImageStatus;
                        fileInfo.ImageStatus2 = item.ImageStatus2;
                        // The first image path prefers Name and falls back to filePath. The
                        // extension is then taken from that path; Path.GetExtension returns null
                        // for a null path and an empty string for a path with no extension.
                        if (!string.IsNullOrEmpty(((BaseFileModel)item).Name))
                        {
                            fileInfo.FilePath = item.Name;
                        }
                        else
                        {
                            fileInfo.FilePath = ((BaseFileModel)item).filePath;
                        }
                        if (!string.IsNullOrEmpty(fileInfo.FilePath))
                        {
                            fileInfo.FileType = Path.GetExtension(fileInfo.FilePath);
                        }
                        else
                        {
                            fileInfo.FileType = Path.GetExtension(item.filePath);
                        }
                        // The second image slot follows the same rule as the first: Name2 is
                        // preferred, otherwise filePath2 is used, and the type comes from the
                        // chosen path.
                        if (!string.IsNullOrEmpty(item.Name2))
                        {
                            fileInfo.FilePath2 = item.Name2;
                        }
                        else
                        {
                            fileInfo.FilePath2 = ((BaseFileModel)item).filePath2;
                        }
                        if (!string.IsNullOrEmpty(fileInfo.FilePath2))
                        {
                            fileInfo.FileType2 = Path.GetExtension(fileInfo.FilePath2);
                        }
                        else
                        {
                            fileInfo.FileType2 = Path.GetExtension(item.filePath2);
                        }
                        fileInfo.ID = item.FileId;
                        fileInfo.ModifiedDate = DateTime.Now.Date;
                        fileInfo.DisplayPriority = imagesDisplayOrder;
                        fileInfo.CreatedBy = currentUser.CurrentUser.ID;
                        animal.ImagesShownOnReportDetails.Add(fileInfo);
                    }
                }
                if (RemoveImagesShownOnReportFileList != null && RemoveImagesShownOnReportFileList.Count > 0)
                {
                    foreach (var item in RemoveImagesShownOnReportFileList)
                    {
                        animal.RemoveImagesShownOnReport.Add(item);
                    }
                }
                // The flag is true as soon as one image row is being sent, even if both of its
                // slots are empty.
                if (animal.ImagesShownOnReportDetails != null && animal.ImagesShownOnReportDetails.Count > 0)
                {
                    animal.IsPatientImageViewing = true;
                }
                else
                {
                    animal.IsPatientImageViewing = false;
                }
                // A save is posted only when the patient, client and vet IDs are all non-empty;
                // otherwise the branch below explains what is missing.
                Guid ClientIDFrCondition = (associatesView.rcbClient.SelectedValue == null) ? Guid.Empty : new Guid(associatesView.rcbClient.SelectedValue.ToString());
                if (animal.PatientID != System.Guid.Empty && ClientIDFrCondition != System.Guid.Empty && animal.VetID != System.Guid.Empty)
                {
                    animal.CreatedBy = currentUser.CurrentUser.ID;
                    animal.ModifiedBy = currentUser.CurrentUser.ID;
                    // The pending-removal lists are cleared once they have been copied into the
                    // request, so a later save does not send the same removals again. They are
                    // cleared even if this save fails.
                    RemoveFileList = null;
                    RemoveImagesShownOnReportFileList = null;
                    // The Message of the returned ResponseProxy is read at once, so the switch
                    // below sees the outcome of this save.
                    ResponseProxy response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Notes.SAVE_NOTES, animal, SourceIdenfifier.UnAuth, null, SourceIdenfifier.AppAuth, null);
                    ResponseProxyStatus status = 0;
                    // The response message is parsed into the status enum. If parsing fails,
                    // status stays 0 and falls into the default case, which reports a failed save.
                    Enum.TryParse(response.Message, out status);
                    switch (status)
                    {
                        // Validation errors are reported as a failed save.
                        case ResponseProxyStatus.ValidationErrors:
                        case ResponseProxyStatus.Failed:
                        case ResponseProxyStatus.NoRecordsFound:
                        case ResponseProxyStatus.ServerError:
                            AlertConfirm("Save failed.", string.Empty, false);
                            Mouse.OverrideCursor = null;
                            break;
                        case ResponseProxyStatus.INSERT_SUCCESS:
                        case ResponseProxyStatus.UPDATE_SUCCESS:
                            Guid searchPatientId = Application.Current.Properties["SearchPatientID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["SearchPatientID"].ToString());
                            // Data must hold the new or existing note's GUID as text; any other
                            // value makes new Guid throw before the form is updated.
                            Guid returnedId = new Guid(response.Data.ToString());
                            // With or without a search patient, the new ID is written back to the
                            // form so that a later save edits this note instead of creating
                            // another one.
                            if (searchPatientId == Guid.Empty)
                            {
                                associatesView.txtID.Text = returnedId.ToString();
                                // FillFileData also starts the timer that downloads the signed
                                // PDF, so the report appears about five seconds after a successful
                                // save.
                                FillFileData(associatesView, returnedId);
                            }
                            else
                            {
                                associatesView.txtID.Text = returnedId.ToString();
                                FillFileData(associatesView, returnedId);
                            }
                            // The saved summary's PDF is made and uploaded for its PDF button.
                            ExportChart.PdfMedicalRecordsReportbyAuditlog(returnedId, animal.Title, NoteType.DischargeSummary, animal.ID == System.Guid.Empty ? ActionType.Added : ActionType.Changed);
                            break;
                        default:
                            AlertConfirm("Save failed.", string.Empty, false);
                            Mouse.OverrideCursor = null;
                            break;
                    }
                }
                else
                {
                    // The message order is: both client and patient missing, then patient only,
                    // then client only, then vet. For example, a client that is set with no
                    // patient gives "A Patient is required.", and both set with no vet gives
                    // "Please Insert Appropriate Records."
                    Mouse.OverrideCursor = null;
                    string MsgText = "";
                    Guid ClientIDForCondition = (associatesView.rcbClient.SelectedValue == null) ? Guid.Empty : new Guid(associatesView.rcbClient.SelectedValue.ToString());
                    if (ClientIDForCondition == Guid.Empty || associatesView.rcbClient.Text == "")
                    {
                        if (associatesView.rcbPatient.SelectedValue == null || associatesView.rcbPatient.Text == "")
                        {
                            MsgText = "Client and Patient are required.";
                        }
                        else if (ClientIDForCondition == Guid.Empty || associatesView.rcbClient.Text == "")
                        {
                            MsgText = "Client is required.";
                        }
                        else if (associatesView.rcbVet.SelectedValue == null)
                        {
                            MsgText = "Please Insert Appropriate Records.";
                        }
                    }
                    else if (associatesView.rcbPatient.SelectedValue == null || associatesView.rcbPatient.Text == "")
                    {
                        MsgText = "A Patient is required.";
                    }
                    else if (ClientIDForCondition == Guid.Empty || associatesView.rcbClient.Text == "")
                    {
                        MsgText = "Client is required.";
                    }
                    else if (associatesView.rcbVet.SelectedValue == null)
                    {
                        MsgText = "Please Insert Appropriate Records.";
                    }
                    // The dialog is modal, so the focus change below happens only after the user
                    // closes it.
                    frmAllertConfirmFor_OK cnf = new frmAllertConfirmFor_OK("EVVETIA Notice", MsgText, false);
                    cnf.ShowDialog();
                    // Focus is chosen by comparing the message text, so any change to a message
                    // string must be made in the matching comparison too. Any other message,
                    // including the vet message, moves focus to the notes box.
                    if (MsgText == "Client and Patient are required.")
                    {
                        associatesView.rcbClient.Focus();
                    }
                    else if (MsgText == "Client and Patient are required.")
                    {
                        associatesView.rcbPatient.Focus();
                    }
                    else if (MsgText == "A Patient is required.")
                    {
                        associatesView.rcbPatient.Focus();
                    }
                    else if (MsgText == "Client is required.")
                    {
                        associatesView.rcbClient.Focus();
                    }
                    else
                    {
                        associatesView.txtNotes.Focus();
                    }
                    return;
                }
            }
            else
            {
                // When validation fails, only the cursor is reset and nothing is sent.
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Loads the saved note again by ID so that both grids show what the server stored.
        /// rgvFiles gets the list built by listFilesNotes, and rgvCaseSummaryFiles gets the image
        /// rows. A one-shot timer then opens the signed PDF, and the handler uses the reloaded
        /// note's client, patient and patient ID values.
        /// </summary>
        private void FillFileData(EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary view, Guid pRecordID)
        {
            NotesModel _notes = new NotesModel();

            #region Child Entities
            _notes = GetNoteById(pRecordID);
            List<BaseFileModel> modules = new List<BaseFileModel>();
            modules = CommonMethod.listFilesNotes(_notes, currentUser);
            view.rgvFiles.ItemsSource = modules;
            view.rgvCaseSummaryFiles.ItemsSource = listMedicalRecordImagesShownOnReportFiles(_notes);
            // DispatcherTimer ticks on the UI thread, so attaching Tick after Start still catches
            // the first tick. Stopping the timer inside the handler makes it fire only once.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(5);
            timer.Start();
            timer.Tick += delegate (object s, EventArgs args)
            {
                timer.Stop();
                OpenSignPdfReport(pRecordID, _notes.ClientLastName, _notes.PatientName, _notes.PatientID);
            };

            #endregion
        }
        /// <summary>
        /// Sends the ID as the noteId parameter to the get-note route and returns whatever that
        /// call produces; the NotesModel created first is replaced by that result.
        /// </summary>
        private NotesModel GetNoteById(Guid noteId)
        {
            NotesModel animal = new NotesModel();
            dynamic pData = new System.Dynamic.ExpandoObject();
            pData.noteId = noteId;
            animal = APIHelper<NotesModel>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_BY_ID, SourceIdenfifier.UnAuth, pData);
            return animal;
        }
        /// <summary>
        /// Builds one grid row per image entry fetched for the note's ID, and writes that fetched
        /// list back onto the passed note. Each row has two image slots. A slot whose file name is
        /// set and whose downloaded file exists on disk shows that image with its delete button
        /// visible. Any other slot shows the blank image with its delete button collapsed. For
        /// example, a row with FileName set and present on disk and FileName2 empty shows image one
        /// and a blank second slot.
        /// </summary>
        private List<BaseFileModel> listMedicalRecordImagesShownOnReportFiles(NotesModel animal)
        {
            List<BaseFileModel> modules = new List<BaseFileModel>();
            // The blank placeholder is read from System\Reports under the user's base path and is
            // shown in every empty image slot.
            string blankImagePath = Path.Combine(currentUser.BasePath, "System\\Reports", "BlankImageForRadGridview.png");
            animal.ImagesShownOnReportDetails = CommonResource.GetImagesShownOnReportByNoteId(animal.ID);
            if (animal.ImagesShownOnReportDetails.Count > 0)
            {
                foreach (var item in animal.ImagesShownOnReportDetails)
                {
                    BaseFileModel file = new BaseFileModel();
                    file.FileId = item.ID;
                    file.FileName = item.FileName;
                    file.FileName2 = item.FileName2;
                    file.ImageTitle = item.ImageTitle;
                    file.ImageTitle2 = item.ImageTitle2;
                    file.FileType = item.FileType;
                    file.FileType2 = item.FileType2;
                    file.filePath = item.FilePath;
                    file.filePath2 = item.FilePath2;
                    file.DisplayPriority = item.DisplayPriority;
                    file.CreatedDate = item.CreatedDate;
                    // Status fields start empty for rows loaded from the server; PrintPreview_PDF
                    // later copies ImageStatus and ImageStatus2 back into the request.
                    file.ImageStatus = "";
                    file.ImageStatus2 = "";
                    if (!string.IsNullOrEmpty(item.FileName))
                    {
                        // The fourth argument is false for the first slot and true for the second,
                        // and the same item ID is used for both, so each slot gets its own file
                        // location.
                        var filepath = CommonResource.GetDownloadFileImagesPath(item.ID, false, true, false, item.FileName);
                        if (File.Exists(filepath))
                        {
                            file.UrifilePath = CreateImage(filepath);
                        }
                    }
                    else
                    {
                        file.filePath = item.FilePath;
                    }
                    if (!string.IsNullOrEmpty(item.FileName2))
                    {
                        var filepath = CommonResource.GetDownloadFileImagesPath(item.ID, false, true, true, item.FileName2);
                        if (File.Exists(filepath))
                        {
                            file.UrifilePath2 = CreateImage(filepath);
                        }
                    }
                    else
                    {
                        file.filePath2 = item.FilePath2;
                    }
                    // A slot that got no image, because it has no file name or its file is not on
                    // disk, is given the blank image so the grid never binds a null image.
                    if (file.UrifilePath != null)
                    {
                        file.IsDeleteView = Visibility.Visible;
                    }
                    else
                    {
                        file.IsDeleteView = Visibility.Collapsed;
                        file.UrifilePath = CreateImage(blankImagePath);
                    }
                    if (file.UrifilePath2 != null)
                    {
                        file.IsDeleteView2 = Visibility.Visible;
                    }
                    else
                    {
                        file.IsDeleteView2 = Visibility.Collapsed;
                        file.UrifilePath2 = CreateImage(blankImagePath);
                    }
                    modules.Add(file);
                }
            }
            return modules;
        }
        /// <summary>
        /// Returns with the cursor reset when there is no network. Otherwise it downloads the
        /// signed discharge summary PDF for the note and patient, and then calls RemoveCursor.
        /// </summary>
        private void OpenSignPdfReport(Guid pID, string ClientLastName, string PatientName, Guid PatientID)
        {

            EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary associatesView = (EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                CommonResource.NoInternetConnection();
                return;
            }
            string fname = string.Empty;
            // The name joins the patient name, the client's last name and a new GUID, so repeated
            // downloads of the same summary get different file names.
            fname = "Discharge Summary for " + PatientName + " " + ClientLastName + " " + Guid.NewGuid().ToString();
            CommonResource.DownloadSignPdfReport(pID, PatientID, ChartType.DischargeSummary.ToString(), fname);
            CommonResource.RemoveCursor();

        }

        #region  Button Commands
        /// <summary>
        /// The command is created on the first read and cached in _CancelCommand, so every binding
        /// shares one DelegateCommand that runs CancelView.
        /// </summary>
        public EVVETIA.Win.Commands.DelegateCommand CancelCommand
        {
            get
            {
                return _CancelCommand ?? (_CancelCommand = new EVVETIA.Win.Commands.DelegateCommand(CancelView));
            }
        }
        #endregion
    }
}
