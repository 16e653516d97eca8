/*
 * Builds a case summary note from the form, saves it through the notes service, then refreshes the
 * form's file grids and downloads the signed PDF report. PrintPreview_PDF checks connectivity and
 * checks the record date against the patient's date of birth. It then gathers the form values,
 * attachments and report images into a NotesModel flagged as print preview and posts it. After a
 * successful insert or update it calls FillFileData, which reloads the note by ID and rebinds both
 * grids. After five seconds on a DispatcherTimer, FillFileData calls OpenSignPdfReport to fetch
 * the report. The pending-removal lists are nulled once copied, so each list of removals goes out
 * with at most one save.
 */
using EVVETIA.Objects;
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
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Telerik.Windows.Controls;
using System.Dynamic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;


namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddCaseSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        private void PrintPreview_PDF()
        {
            // A null View casts to null and is stopped by the null check below, after the
            // connectivity check.
            var view = (_AddCaseSummary)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                CommonResource.NoInternetConnection();
                return;
            }


            if (view == null)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            // Each rejection path below resets the cursor to null before returning. The insert and
            // update paths leave it set here.
            Mouse.OverrideCursor = Cursors.Wait;

            // The date-of-birth check runs only when the patient combo's SelectedIndex is above 0.
            // At index 0 or with nothing selected it is skipped, and the required-field checks
            // further down decide.
            if (view.rcbPatient.SelectedIndex > 0)
            {
                dynamic ExModel = new ExpandoObject();
                ExModel.patientId = new Guid(view.rcbPatient.SelectedValue.ToString());
                // The patient record is fetched only to read DOB, which Convert.ToDateTime turns
                // into a DateTime for the comparison.
                var d = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.APP, ExModel);

                DateTime dt = Convert.ToDateTime(d.DOB);

                DateTime dateColumn = CommonResource.ParseRdrDateTime(view.txtDate.DateTimeText);
                // A record dated before birth is rejected. For example, a DOB one day after the
                // entered date makes dt greater than dateColumn, so the alert is shown and nothing
                // is saved. The method returns whichever way the user answers; a true result also
                // puts focus back on the date box.
                if (dt > dateColumn)
                {
                    bool result = AlertConfirm("The record date cannot be earlier than the Patient's Date of Birth.", string.Empty, false);

                    if (result == true)
                    {
                        view.txtDate.Focus();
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

            IsChecked();

            // When the form is not valid, the else branch at the end only resets the wait cursor,
            // and nothing is posted.
            if (AllPropertiesValid == true)
            {
                var model = FormData;
                NotesModel SaveNotes = new NotesModel();
                // An empty txtID means the form has not been saved yet. ID stays Guid.Empty, which
                // selects the "Created by" signature below. Unset combos also map to Guid.Empty,
                // and the guard before the post catches those.
                SaveNotes.ID = string.IsNullOrEmpty(view.txtID.Text) ? Guid.Empty : new Guid(view.txtID.Text);
                SaveNotes.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                SaveNotes.PatientID = view.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbPatient.SelectedValue.ToString());
                SaveNotes.ClientID = view.rcbClient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbClient.SelectedValue.ToString());
                SaveNotes.VetID = view.rcbVet.SelectedValue == null ? Guid.Empty : new Guid(view.rcbVet.SelectedValue.ToString());
                // When the date picker's SelectedDate gives empty text, today's date is used
                // instead of parsing txtDate.
                if (view.txtDate.SelectedDate.ToString() != "")
                {
                    SaveNotes.Date = CommonResource.ParseRdrDateTime(view.txtDate.DateTimeText);
                }

                else { SaveNotes.Date = DateTime.Now.Date; }
                SaveNotes.Title = view.txtTitle.Text;
                if (SaveNotes.ID == Guid.Empty)
                {
                    SaveNotes.PdfSignatureBy = "Created by " + currentUser.CurrentUser.FullName;
                }
                else
                {
                    SaveNotes.PdfSignatureBy = "Edited by " + currentUser.CurrentUser.FullName;
                }
                // Empty editor text and text that is only a line break both store Notes as null.
                // Any other text is saved as RTF, not plain text.
                if (!string.IsNullOrEmpty(view.txtNotes.text))
                {
                    if (view.txtNotes.text.ToString() == Environment.NewLine)
                    {
                        SaveNotes.Notes = null;
                    }
                    else
                    {
                        // Before each paragraph mark, the RTF line-spacing control words (sl135,
                        // slmult0) are stripped. Each bracketed placeholder token is then replaced
                        // with the text of the matching referring-vet or patient box. A token not
                        // present in the RTF leaves it unchanged, and the order of the
                        // replacements does not matter because the tokens are distinct.
                        SaveNotes.Notes = view.txtNotes.GetRTF().ToString();
                        SaveNotes.Notes = SaveNotes.Notes.Replace("sl135\\slmult0\\par", "par");
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Referring_Vet_Title]", view.txtReferringVetTitle.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Referring_Vet_First_Name]", view.txtReferringVetFirstName.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Referring_Vet_Last_Name]", view.txtReferringVetLastName.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Referring_Vet_Practice_Name]", view.txtReferringVetPracticeName.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Referring_Vet_Practice_Address]", view.txtReferringVetPracticeAddress.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Patient_First_Name]", view.txtPatientFirstName.Text);
                        SaveNotes.Notes = SaveNotes.Notes.Replace("[Patient_Last_Name]", view.txtPatientLastName.Text);
                    }
                }
                else
                {
                    SaveNotes.Notes = null;
                }
                SaveNotes.NoteType = (int)NoteType.CaseSummary;
                SaveNotes.IsPrintPreview = true;

                SaveNotes.FileDetails = new List<FileModel>();
                SaveNotes.RemoveFiles = new List<Guid>();

                // Current attachments are copied one entry per item. FilePath comes from item.Name
                // and FileType is its extension, so a Name ending in ".pdf" gives ".pdf". Every
                // entry is stamped with today's date.
                if (FileList != null)
                {
                    if (FileList.Count > 0)
                    {
                        FileModel FileDetails;
                        foreach (var item in FileList)
                        {
                            FileDetails = new FileModel();
                            FileDetails.FilePath = item.Name;
                            FileDetails.FileName = item.FileName;
                            FileDetails.FileType = Path.GetExtension(FileDetails.FilePath);
                            FileDetails.ID = item.FileId;
                            FileDetails.ModifiedDate = DateTime.Now.Date;
                            SaveNotes.FileDetails.Add(FileDetails);
                        }
                    }
                }
                if (RemoveFileList != null)
                {
                    if (RemoveFileList.Count > 0)
                    {
                        foreach (var remove in RemoveFileList)
                        {
                            SaveNotes.RemoveFiles.Add(remove);
                        }
                    }
                }
                // The removals are nulled right after being copied, before the post, so a retry
                // does not resend them even if this save fails.
                RemoveFileList = null;

                SaveNotes.ImagesShownOnReportDetails = new List<FileModel>();
                SaveNotes.RemoveImagesShownOnReport = new List<Guid>();

                if (ImagesShownOnReportFileList != null)
                {
                    if (ImagesShownOnReportFileList.Count > 0)
                    {
                        // DisplayPriority is incremented before it is assigned, so the images get
                        // 1, 2, 3 and so on in list order.
                        Int32 DisplayPriority = 0;
                        FileModel FileDetails;
                        foreach (var item in ImagesShownOnReportFileList)
                        {
                            FileDetails = new FileModel();
                            DisplayPriority++;
                            FileDetails.FileName = item.FileName;
                            FileDetails.ImageTitle = item.ImageTitle;
                            FileDetails.FileName2 = item.FileName2;
                            FileDetails.ImageTitle2 = item.ImageTitle2;
                            FileDetails.ImageStatus = item.ImageStatus;
                            FileDetails.ImageStatus2 = item.ImageStatus2;

                            // Each of the two image slots prefers the Name value (Name or Name2)
                            // and falls back to filePath or filePath2. FileType is the extension
                            // of whichever path was chosen.
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                FileDetails.FilePath = item.Name;
                            }
                            else
                            {
                                FileDetails.FilePath = item.filePath;
                            }


                            if (!string.IsNullOrEmpty(FileDetails.FilePath))
                            {
                                FileDetails.FileType = Path.GetExtension(FileDetails.FilePath);
                            }
                            else
                            {
                                FileDetails.FileType = Path.GetExtension(item.filePath);
                            }

                            if (!string.IsNullOrEmpty(item.Name2))
                            {
                                FileDetails.FilePath2 = item.Name2;
                            }
                            else
                            {
                                FileDetails.FilePath2 = item.filePath2;
                            }


                            if (!string.IsNullOrEmpty(FileDetails.FilePath2))
                            {
                                FileDetails.FileType2 = Path.GetExtension(FileDetails.FilePath2);
                            }
                            else
                            {
                                FileDetails.FileType2 = Path.GetExtension(item.filePath2);
                            }
                            FileDetails.ID = item.FileId;
                            FileDetails.ModifiedDate = DateTime.Now.Date;
                            FileDetails.DisplayPriority = DisplayPriority;
                            // Each report image is stamped with the current user's ID as creator.
                            FileDetails.CreatedBy = currentUser.CurrentUser.ID;
                            SaveNotes.ImagesShownOnReportDetails.Add(FileDetails);
                        }
                    }
                }
                if (RemoveImagesShownOnReportFileList != null)
                {
                    if (RemoveImagesShownOnReportFileList.Count > 0)
                    {
                        foreach (var remove in RemoveImagesShownOnReportFileList)
                        {
                            SaveNotes.RemoveImagesShownOnReport.Add(remove);
                        }
                    }
                }
                // Nulled after copying, for the same reason as RemoveFileList.
                RemoveImagesShownOnReportFileList = null;

                // IsPatientImageViewing is true exactly when at least one report image entry was
                // built above.
                if (SaveNotes.ImagesShownOnReportDetails != null && SaveNotes.ImagesShownOnReportDetails.Count > 0)
                {
                    SaveNotes.IsPatientImageViewing = true;
                }
                else
                {
                    SaveNotes.IsPatientImageViewing = false;
                }


                // VetId is read from the client combo. The guard below therefore needs a patient,
                // a client and a vet (SaveNotes.VetID) before posting.
                Guid VetId = view.rcbClient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbClient.SelectedValue.ToString());


                if (SaveNotes.PatientID != Guid.Empty && VetId != Guid.Empty && SaveNotes.VetID != Guid.Empty)
                {
                    int fileCount = 0;
                    if (SaveNotes.FileDetails != null)
                    {
                        fileCount = SaveNotes.FileDetails.Count;
                    }
                    SaveNotes.CreatedBy = currentUser.CurrentUser.ID;
                    SaveNotes.ModifiedBy = currentUser.CurrentUser.ID;
                    // The reply's Message is parsed as a ResponseProxyStatus. On an insert, the
                    // reply's Data carries the new note's ID.
                    var post = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Notes.SAVE_NOTES, SaveNotes, SourceIdenfifier.APP, null, SourceIdenfifier.DOWNLOAD, null);
                    ResponseProxyStatus status;
                    // If the reply message does not parse, status keeps its default value. In that
                    // case the save is reported as failed and nothing is refreshed.
                    Enum.TryParse(post.Message, out status);

                    switch (status)
                    {
                        case ResponseProxyStatus.UPDATE_SUCCESS:
                            // The files are refreshed and the report queued as after an insert.
                            FillFileData(view, SaveNotes.ID);
                            // The saved summary's PDF is made and uploaded for its PDF button.
                            ExportChart.PdfMedicalRecordsReportbyAuditlog(SaveNotes.ID, SaveNotes.Title, NoteType.CaseSummary, ActionType.Changed);
                            break;

                        case ResponseProxyStatus.INSERT_SUCCESS:
                            // On an insert, post.Data holds the new record's ID. It is written
                            // back to txtID, with or without a patient search context, so a later
                            // save of the same form takes the "Edited by" path and updates the
                            // record instead of inserting it again.
                            Guid searchId = Application.Current.Properties["SearchPatientID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["SearchPatientID"].ToString());
                            // post.Data must hold a GUID string here. Both branches on searchId
                            // write it to txtID and reload the files the same way.
                            Guid patientID = new Guid(post.Data.ToString());

                            if (searchId == Guid.Empty)
                            {
                                view.txtID.Text = patientID.ToString();
                                FillFileData(view, patientID);
                            }
                            else
                            {
                                view.txtID.Text = patientID.ToString();
                                FillFileData(view, patientID);
                            }
                            // Added is passed for an insert and Changed for an update. Otherwise
                            // both paths call the same report export with the note's ID and title.
                            ExportChart.PdfMedicalRecordsReportbyAuditlog(patientID, SaveNotes.Title, NoteType.CaseSummary, ActionType.Added);
                            break;

                        // These statuses are handled as a failed save, the same as ERROR: an alert
                        // is shown, the cursor is reset and nothing is refreshed.
                        case ResponseProxyStatus.ERROR:
                        case ResponseProxyStatus.DELETE_SUCCESS:
                        case ResponseProxyStatus.RESTORE_SUCCESS:
                            bool res = AlertConfirm("Save failed.", string.Empty, false);
                            Mouse.OverrideCursor = null;
                            break;

                        default:
                            AlertConfirm("Save failed.", string.Empty, false);
                            Mouse.OverrideCursor = null;
                            break;
                    }
                }
                else
                {
                    // One message is picked in priority order: both client and patient, then
                    // patient, then client, then vet. A combo counts as empty when its value is
                    // null (or Guid.Empty for the client) or its text is empty.
                    var alertMessage = "";
                    Mouse.OverrideCursor = null;

                    Guid ClientId = view.rcbClient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbClient.SelectedValue.ToString());

                    if ((ClientId == Guid.Empty || view.rcbClient.Text == "") && (view.rcbPatient.SelectedValue == null || view.rcbPatient.Text == ""))
                    {
                        alertMessage = "Client and Patient are required.";
                    }
                    else if (view.rcbPatient.SelectedValue == null || view.rcbPatient.Text == "")
                    {
                        alertMessage = ("A Patient is required.");
                    }
                    else if (ClientId == Guid.Empty || view.rcbClient.Text == "")
                    {
                        alertMessage = ("Client is required.");
                    }
                    else if (view.rcbVet.SelectedValue == null)
                    {
                        alertMessage = ("Please Insert Appropriate Records.");
                    }
                    // The dialog is shown even when none of the conditions matched, and then it
                    // carries an empty message.
                    frmAllertConfirmFor_OK newWindow = new frmAllertConfirmFor_OK("EVVETIA Notice", alertMessage, false);
                    newWindow.ShowDialog();
                    // Focus moves to the control named by the message. The vet message and an
                    // empty message both send focus to the notes editor.
                    if (alertMessage == "Client and Patient are required.")
                    {
                        view.rcbClient.Focus();
                    }
                    else if (alertMessage == "A Patient is required.")
                    {
                        view.rcbPatient.Focus();
                    }
                    else if (alertMessage == "Client is required.")
                    {
                        view.rcbClient.Focus();
                    }
                    else
                    {
                        view.txtNotes.Focus();
                    }
                }
            }
            else
            {
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Refreshes the form after a save and schedules the signed PDF download for the note with
        /// pRecordID.
        /// </summary>
        private void FillFileData(_AddCaseSummary view, Guid pRecordID)
        {
            NotesModel _notes = new NotesModel();
            _notes = GetNoteById(pRecordID);
            List<BaseFileModel> _list = new List<BaseFileModel>();
            // The attachment grid is filled by CommonMethod.listFilesNotes, and the report-image
            // grid by the local method below.
            _list = CommonMethod.listFilesNotes(_notes, currentUser);
            view.rgvFiles.ItemsSource = _list;
            view.rgvCaseSummaryFiles.ItemsSource = listMedicalRecordImagesShownOnReportFiles(_notes);
            // The first tick stops the timer before calling OpenSignPdfReport, so each call to
            // FillFileData requests the report at most once. Ticks run on the dispatcher thread,
            // so the handler attached after Start is in place before the first tick.
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(5) };
            timer.Start();
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                OpenSignPdfReport(pRecordID, _notes.ClientLastName, _notes.PatientName, _notes.PatientID);
            };
        }
        /// <summary>
        /// Sends noteId in a dynamic parameter object to GET_NOTE_BY_ID and returns the NotesModel
        /// that comes back.
        /// </summary>
        private NotesModel GetNoteById(Guid noteId)
        {
            NotesModel _notes = new NotesModel();
            dynamic ExModel = new ExpandoObject();
            ExModel.noteId = noteId;
            return APIHelper<NotesModel>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_BY_ID, SourceIdenfifier.APP, ExModel);
        }
        /// <summary>
        /// Builds one grid row per report image entry. Each row holds two image slots, each with
        /// its own file, title, type and path.
        /// </summary>
        private List<BaseFileModel> listMedicalRecordImagesShownOnReportFiles(NotesModel animal)
        {
            List<BaseFileModel> imageList = new List<BaseFileModel>();
            // Blank placeholder image under the user's base path, used for any slot whose image
            // could not be loaded.
            var noImageFilePath = Path.Combine(currentUser.BasePath, "System\\Reports", "BlankImageForRadGridview.png");

            // The note's image list is replaced by what CommonResource returns for its ID. When
            // that is empty, the method returns an empty list.
            animal.ImagesShownOnReportDetails = CommonResource.GetImagesShownOnReportByNoteId(animal.ID);

            if (animal.ImagesShownOnReportDetails.Count > 0)
            {
                foreach (FileModel item in animal.ImagesShownOnReportDetails)
                {
                    BaseFileModel image = new BaseFileModel();
                    image.FileId = item.ID;
                    image.FileName = item.FileName;
                    image.FileName2 = item.FileName2;
                    image.ImageTitle = item.ImageTitle;
                    image.ImageTitle2 = item.ImageTitle2;
                    image.FileType = item.FileType;
                    image.FileType2 = item.FileType2;
                    image.filePath = item.FilePath;
                    image.filePath2 = item.FilePath2;
                    image.DisplayPriority = item.DisplayPriority;
                    image.CreatedDate = item.CreatedDate;
                    // Both status fields start empty on every row, whatever the stored values
                    // were.
                    image.ImageStatus = "";
                    image.ImageStatus2 = "";

                    //------File 1---------
                    if (!string.IsNullOrEmpty(item.FileName))
                    {
                        // A slot shows an image only if the file exists at the path
                        // GetDownloadFileImagesPath returns. The fourth argument is false for the
                        // first slot and true for the second.
                        string itemSource = CommonResource.GetDownloadFileImagesPath(item.ID, false, true, false, item.FileName);
                        if (File.Exists(itemSource))
                        {
                            image.UrifilePath = CreateImage(itemSource);
                        }
                    }
                    else
                    {
                        image.filePath = item.FilePath;
                    }
                    //------End File 1---------

                    //------File 2---------
                    if (!string.IsNullOrEmpty(item.FileName2))
                    {
                        string itemSource2 = CommonResource.GetDownloadFileImagesPath(item.ID, false, true, true, item.FileName2);
                        if (File.Exists(itemSource2))
                        {
                            image.UrifilePath2 = CreateImage(itemSource2);
                        }
                    }
                    else
                    {
                        image.filePath2 = item.FilePath2;
                    }
                    //------End File 2---------

                    if (image.UrifilePath != null)
                    {
                        image.IsDeleteView = Visibility.Visible;
                    }
                    else
                    {
                        image.IsDeleteView = Visibility.Collapsed;
                        image.UrifilePath = CreateImage(noImageFilePath);
                    }

                    if (image.UrifilePath2 != null)
                    {
                        image.IsDeleteView2 = Visibility.Visible;
                    }
                    else
                    {
                        image.IsDeleteView2 = Visibility.Collapsed;
                        image.UrifilePath2 = CreateImage(noImageFilePath);
                    }

                    imageList.Add(image);
                }
            }
            return imageList;
        }
        /// <summary>
        /// Called from the FillFileData timer tick, five seconds after the save, so connectivity is
        /// checked again here.
        /// </summary>
        private void OpenSignPdfReport(Guid pID, string ClientLastName, string PatientName, Guid PatientID)
        {
            var reportView = (_AddCaseSummary)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                CommonResource.NoInternetConnection();
                return;
            }

            string ReportFileName = string.Empty;

            // For PatientName "P" and ClientLastName "C" the name is "Case Summary for P C "
            // followed by a new GUID. The GUID makes each download's name distinct.
            ReportFileName = "Case Summary for" + " " + PatientName + " " + ClientLastName + " " + Guid.NewGuid().ToString();
            // The chart type is passed as the enum's name string, together with the note ID and
            // patient ID.
            CommonResource.DownloadSignPdfReport(pID, PatientID, ChartType.CASE_SUMMARY.ToString(), ReportFileName);
            CommonResource.RemoveCursor();
        }

        /// <summary>
        /// Created on first access and cached in _CancelCommand, so bindings get one command
        /// instance that runs CancelView.
        /// </summary>
        public EVVETIA.Win.Commands.DelegateCommand CancelCommand => _CancelCommand ?? (_CancelCommand = new EVVETIA.Win.Commands.DelegateCommand(CancelView));
    }
}
