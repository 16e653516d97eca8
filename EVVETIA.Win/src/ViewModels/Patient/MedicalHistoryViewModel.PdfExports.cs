/*
 * Extends the medical history view model with actions that open the add-history form, export the
 * checked history rows as an audited PDF report, merge them into one downloaded PDF, and build an
 * audited history report for a patient whose ID is held in application properties.
 * AddMedicalHistory, ExportSignPdfReport, MargePdfReport and AuditlogHistory each show a
 * child-form loader and run their body as the second delegate of DoGenericWork, leaving the first
 * delegate empty and passing OnError as the error handler. Every action checks
 * AppNetworkListUser.IsInternetAvailable first and shows a no-connection notice instead of doing
 * the work. The export paths share the field listExportPatientHistory, which they rebuild from the
 * checked rows of listPatientHistory on each call. DownloadMargePdfReport posts the selection to
 * the server, unpacks the returned zip into a per-call folder under the user's Temp path, copies
 * the PDF out and opens it.
 */
namespace EVVETIA.Win.ViewModels.Patient
{
    using EVVETIA.Objects.Constants;
    using EVVETIA.Objects.Helpers;
    using EVVETIA.Objects.Models.Admin;
    using EVVETIA.Objects.Models.AuditLog;
    using EVVETIA.Objects.Models.Patient;
    using EVVETIA.Objects.Proxies.Common.Files;
    using EVVETIA.Win.Commands;
    using EVVETIA.Win.Helpers;
    using EVVETIA.Win.Models;
    using EVVETIA.Win.ViewModels.Base;
    using EVVETIA.Win.ViewModels.Base.Interface;
    using EVVETIA.Win.ViewModels.Common;
    using EVVETIA.Win.Views.Partial;
    using Ionic.Zip;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region Properties


        #endregion

        #region Medical History

        /// <summary>
        /// Opens the add-history form after clearing the shared application properties that the
        /// history form reads, so no record ID from an earlier view is carried over.
        /// </summary>
        private void AddMedicalHistory()
        {
            // show progress laoder
            ShowChildFormLoader();

            // The work happens in the second delegate; the loader is hidden at its end on both
            // branches.
            DoGenericWork(() =>
            {
                
            }, () =>
            {
                // Network connection checking for appliation connected or not
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    // hide progress laoder
                    HideChildFormLoader();

                    // No internet connection
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    // Change mausor icon
                    Mouse.OverrideCursor = Cursors.Wait;

                    //## Dynamic view form for Readonly
                    if (Application.Current.Properties.Contains("IsMedicalHistoryViewOnly"))
                    {
                        //## Remove proerty which is not using now 
                        Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                    }
                    // The key is removed just above because IDictionary.Add throws when the key
                    // already exists, so this line would fail on a second visit to the form.
                    Application.Current.Properties.Add("IsMedicalHistoryViewOnly", true);
                    //## END


                    ////## Dynamic view form for Record ID 
                    if (Application.Current.Properties.Contains("HistoryRecordID"))
                    {
                        //## Remove proerty which is not using now 
                        Application.Current.Properties.Remove("HistoryRecordID");
                    }
                    ////## END

                    // NullForm
                    AppHelper.SetFormData(null);

                    // Load form data
                    AppHelper.LoadView(new AddMedicalHistoryViewModel());

                    // remove wait cursor
                    CommonResource.RemoveCursor();
                }
                // hide progress laoder
                HideChildFormLoader();
            }, OnError);

        }

        #endregion

        #region ExportPdfMedicalHistory

        /// <summary>
        /// Exports the rows the user has checked as an audited PDF report, or shows a notice when
        /// there is no history or nothing is checked.
        /// </summary>
        private void ExportSignPdfReport()
        {
            // show progress laoder
            ShowChildFormLoader();
            DoGenericWork(() =>
            {

            }, () =>
            {
                // Network connection checking for appliation connected or not
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    // hide progress laoder
                    HideChildFormLoader();

                    // No internet connection
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    // Change mausor icon
                    Mouse.OverrideCursor = Cursors.Wait;

                    ///## Delete EXISTING FILES IN THE TEMPPATH
                    string foldername = currentUser.BasePath + "\\Temp";
                    // The Temp folder is created when missing so that the GetFiles call below
                    // cannot fail on a first run.
                    if (!Directory.Exists(foldername))
                    {
                        Directory.CreateDirectory(foldername);
                    }
                    DirectoryInfo directory = new DirectoryInfo(foldername);
                    foreach (var file in directory.GetFiles())
                    {
                        // Only report files left by earlier audited exports are removed; other
                        // files in Temp are left alone.
                        if (file.Name.StartsWith("Audited Patient Medical History for"))
                        {
                            // A failed delete, for example of a report still open in a viewer, is
                            // ignored so the export can go on.
                            try
                            {
                                file.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                    ///## END

                    ///## CHECK LIST IS NULL 
                    if (listPatientHistory != null && listPatientHistory.Count != 0)
                    {

                        // Only the Where/ToList result on the next lines is kept; it builds a new
                        // list, so listPatientHistory and its IsChecked flags are not changed.
                        listExportPatientHistory = new List<Models.Patient>();
                        listExportPatientHistory = listPatientHistory;
                        listExportPatientHistory = listExportPatientHistory.Where(x => x.IsChecked == true).ToList();

                        if (listExportPatientHistory != null && listExportPatientHistory.Count != 0)
                        {
                            // The first argument is the ID of the first row of the full list, not
                            // of the first checked row.
                            PdfAuditedPatientHistoryReport(listPatientHistory[0].ID, listExportPatientHistory);
                        }
                        else
                        {
                            // ShowDialog blocks until the user closes the notice, so the cursor
                            // and loader are reset only after that.
                            frmAllertConfirmFor_OK frmalert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Select record(s) to export", false);
                            frmalert.ShowDialog();
                            // remove wait cursor
                            CommonResource.RemoveCursor();
                            // The loader is hidden here because returning skips the
                            // HideChildFormLoader call at the end.
                            HideChildFormLoader();
                            return;
                        }
                    }
                    else
                    {
                        // Reached when listPatientHistory is null or empty.
                        frmAllertConfirmFor_OK frmalert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Audited patient history record not found.", false);
                        frmalert.ShowDialog();

                        // remove wait cursor
                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                        return;
                    }

                    // remove wait cursor
                    CommonResource.RemoveCursor();
                }
                // hide progress laoder
                HideChildFormLoader();
            }, OnError);
        }

        #endregion

        #region ExportPdfReport
        /// <summary>
        /// Returns true only when the internet is available and at least one row of
        /// listPatientHistory is checked; unlike the export actions it shows no notice for an empty
        /// selection.
        /// </summary>
        private bool CheackBoxSelected()
        {
            // Stays false for no connection, a null or empty history list, or no checked rows.
            bool result = false;
            // Network connection checking for appliation connected or not
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                // No internet connection
                CommonResource.NoInternetConnection();
                result = false;
            }
            else
            {
                // Change mausor icon
                Mouse.OverrideCursor = Cursors.Wait;

                ///## CHECK LIST IS NULL 
                if (listPatientHistory != null && listPatientHistory.Count != 0)
                {

                    listExportPatientHistory = new List<Models.Patient>();
                    listExportPatientHistory = listPatientHistory;
                    // As a side effect the shared listExportPatientHistory is left holding the
                    // checked rows, for use by whichever export runs next.
                    listExportPatientHistory = listExportPatientHistory.Where(x => x.IsChecked == true).ToList();

                    if (listExportPatientHistory != null && listExportPatientHistory.Count != 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    //## Audited patient history record not found.
                    result = false;
                }

                // remove wait cursor
                CommonResource.RemoveCursor();
            }

            // No loader is shown or hidden here, and the wait cursor is set only on the connected
            // path.
            return result;
        }
        #endregion

        #region MargePdfReport

        /// <summary>
        /// Merges the checked history rows into one PDF: it gets the file details for the selection
        /// and hands them to DownloadMargePdfReport.
        /// </summary>
        private void MargePdfReport()
        {
            // show progress laoder
            ShowChildFormLoader();
            DoGenericWork(() =>
            {

            }, () =>
            {
                // Network connection checking for appliation connected or not
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    // hide progress laoder
                    HideChildFormLoader();

                    // No internet connection
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    // Change mausor icon
                    Mouse.OverrideCursor = Cursors.Wait;

                    ///## CHECK LIST IS NULL 
                    if (listPatientHistory != null && listPatientHistory.Count != 0)
                    {

                        // Same filtering as in ExportSignPdfReport: a new list of the checked
                        // rows, with the source list unchanged.
                        listExportPatientHistory = new List<Models.Patient>();
                        listExportPatientHistory = listPatientHistory;
                        listExportPatientHistory = listExportPatientHistory.Where(x => x.IsChecked == true).ToList();

                        if (listExportPatientHistory != null && listExportPatientHistory.Count != 0)
                        {
                            List<AuditlogModel> lstAuditlog = new List<AuditlogModel>();
                            // The patient ID passed is the ID of the first row of the full history
                            // list.
                            lstAuditlog = lstMargePdffilesDetails(listPatientHistory[0].ID, listExportPatientHistory);

                            // When no file details come back, nothing is downloaded and no notice
                            // is shown; the code falls through to reset the cursor and loader.
                            if (lstAuditlog != null && lstAuditlog.Count > 0)
                            {
                                string frmname = string.Empty;
                                // This name is always longer than ten characters, so
                                // DownloadMargePdfReport takes its named-file branch for it.
                                frmname = "Patient Medical History for " + listPatientHistory[0].PatientName;
                                DownloadMargePdfReport(lstAuditlog, listPatientHistory[0].ID, frmname);
                            }
                        }
                        else
                        {
                            frmAllertConfirmFor_OK frmalert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Select record(s) to export", false);
                            frmalert.ShowDialog();
                            // remove wait cursor
                            CommonResource.RemoveCursor();
                            HideChildFormLoader();
                            return;
                        }
                    }
                    else
                    {
                        frmAllertConfirmFor_OK frmalert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Audited patient history record not found.", false);
                        frmalert.ShowDialog();

                        // remove wait cursor
                        CommonResource.RemoveCursor();
                        HideChildFormLoader();
                        return;
                    }

                    // remove wait cursor
                    CommonResource.RemoveCursor();
                }
                // hide progress laoder
                HideChildFormLoader();
            }, OnError);

        }

        /// <summary>
        /// Downloads the merged PDF for the given audit logs, unpacks it from the returned zip and
        /// opens a copy named from pFileName under BasePath\Temp.
        /// </summary>
        public void DownloadMargePdfReport(List<AuditlogModel> lstAuditlog, Guid PatientId, string pFileName)
        {
            // Removing the existing Zip file which has downloaded in the application startup
            CommonResource.CleanFiles();

            string fileName = string.Empty;
            string pdfSignature = string.Empty;

            // The signature text is sent to the server with the audit logs in the proxy below.
            pdfSignature = "Created by " + currentUser.CurrentUser.FullName;
            DownloadFileProxy fileProxy = new DownloadFileProxy()
            {
                AuditlogModels = lstAuditlog,
                PdfSignatureBy = pdfSignature,
            };

            // A null stream leads to the "File does not exist" notice in the final else branch.
            var stream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_MARGE_PDF_REPORT, SourceIdenfifier.Admin, fileProxy);

            if (stream != null)
            {

                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }


                // Define downloads appData path
                string appPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "EVVETIA");

                // Validate change file paths
                if (!Directory.Exists(Path.Combine(appPath, "Temp")))
                {
                    Directory.CreateDirectory(Path.Combine(appPath, "Temp"));
                }

                // Download file storage path
                string _filePath = Path.Combine(currentUser.BasePath, "Temp\\MargePdf\\" + System.Guid.NewGuid().ToString());
                // The target folder ends in a new GUID, so each download gets its own empty folder
                // under Temp\MargePdf.
                if (!Directory.Exists(_filePath))
                {
                    Directory.CreateDirectory(_filePath);
                }

                // Define downloads path
                string downloadFile = Path.Combine(_filePath, "Download.zip");
                // The zip is written into the same folder it is extracted to, and is deleted after
                // extraction.
                string FolderName = _filePath;

                // Removing the existing file
                if (File.Exists(downloadFile))
                {
                    File.Delete(downloadFile);
                }

                // Create the file to the downloads path
                using (var fileStream = new FileStream(downloadFile, FileMode.Create))
                {
                    // The whole response is written to disk before the archive is opened, because
                    // ZipFile.Read takes a file path here.
                    stream.CopyTo(fileStream);
                }

                // Extract the downloaded zip into the download folder
                var file = downloadFile;
                var folerPath = FolderName;

                // Ionic.Zip reads the archive's entry list, which is walked entry by entry below.
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(file))
                {
                    if (!Directory.Exists(folerPath))
                    {
                        Directory.CreateDirectory(folerPath);
                    }

                    string extractRoot = Path.GetFullPath(folerPath);
                    // A trailing separator is added so the prefix test below matches whole folder
                    // names: with root C:\t\abc, an entry resolving to C:\t\abcd\x.pdf would pass
                    // a plain prefix test but fails against C:\t\abc\.
                    if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        extractRoot += Path.DirectorySeparatorChar;
                    }

                    foreach (ZipEntry zipEntry in zip)
                    {
                        // Only extract entries that resolve inside the download folder
                        string entryPath = Path.GetFullPath(Path.Combine(extractRoot, zipEntry.FileName));
                        // Entries whose names, such as ..\x.pdf, resolve outside the extract
                        // folder are skipped and are not recorded in fileName.
                        if (!entryPath.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // fileName ends up holding the name of the last extracted entry, and that
                        // entry is the file copied and opened below; with no extracted entry it
                        // stays empty and the existence check fails.
                        fileName = zipEntry.FileName;
                        zipEntry.Extract(folerPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                // The zip is removed once its contents are on disk, leaving only the extracted
                // files in the GUID folder.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                // Opening the merged PDF in the default PDF viewer
                if (File.Exists(FolderName + "\\" + fileName))
                {
                    // test receives the destination path of the copy that is opened.
                    string test = string.Empty;
                    string strDestinationServerPath = Path.Combine(currentUser.BasePath, "Temp");
                    // Short names get a bare GUID file name; longer names keep a readable name
                    // inside a GUID subfolder, which stops two downloads with the same name from
                    // clashing.
                    if (pFileName.Length > 10)
                    {
                        string repName = string.Empty;
                        // Slashes become dashes before RemoveSpecialChars runs, so a name with a
                        // date such as 1/2/2020 keeps its separators as dashes.
                        pFileName = pFileName.Replace("/", "-");
                        repName = CommonResource.RemoveSpecialChars(pFileName);
                        Guid reportToken = System.Guid.NewGuid();
                        // Check directory is exists or not
                        if (Directory.Exists(strDestinationServerPath))
                        {
                            // The GUID subfolder is created only when Temp itself exists.
                            Directory.CreateDirectory(Path.Combine(strDestinationServerPath, reportToken.ToString()));
                        }
                        // Example: pFileName "Patient Medical History for Rex" gives
                        // Temp\<guid>\<cleaned name>.pdf under BasePath.
                        test = Path.Combine(strDestinationServerPath + "\\" + reportToken.ToString() + "\\" + repName + ".pdf");
                    }
                    else
                    {
                        test = Path.Combine(strDestinationServerPath, System.Guid.NewGuid().ToString() + ".pdf");
                    }
                    // The copy overwrites any file already at the destination.
                    File.Copy(FolderName + "\\" + fileName, test, true);

                    // Opening in pdfViewer
                    if (File.Exists(test))
                    {
                        // Cleaning the Overwrite folder as we do not have option for the Marge Pdf as to show&print options are missing 
                        string fileOerwritePath = Path.Combine(currentUser.BasePath, "Temp\\MargePdf");
                        // The whole MargePdf folder, including this call's extraction folder, is
                        // deleted after the copy and before the viewer starts, since the opened
                        // file lives outside it.
                        if (Directory.Exists(fileOerwritePath))
                        {
                            // A failed delete, for example of a file still locked, is ignored and
                            // does not stop the PDF from opening.
                            try
                            {
                                // Removing the folder for cleaning the space
                                Directory.Delete(fileOerwritePath, true);
                            }
                            catch (Exception)
                            {

                            }
                        }

                        // The copied PDF's path is passed to Process.Start to open it.
                        Process.Start(new ProcessStartInfo(test));
                    }
                    else
                    {
                        // Show is non-modal, so the method returns right away with the notice
                        // still open.
                        frmAllertConfirmFor_OK frmprint = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                        frmprint.Show();
                        Mouse.OverrideCursor = null;
                    }
                }
                else
                {
                    frmAllertConfirmFor_OK frmprint = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                    frmprint.Show();
                    Mouse.OverrideCursor = null;
                }
            }
            else
            {
                // Reached when the server returns no stream.
                frmAllertConfirmFor_OK frmprint = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                frmprint.Show();
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region Patient medical history

        /// <summary>
        /// Audited patient history 
        /// </summary>
        /// <param name="context"></param>
        private void AuditlogHistory(Auditlog context)
        {
            // show progress laoder
            ShowChildFormProgressLoader();
            // The work happens in the second delegate; this method uses the progress loader
            // instead of the plain child-form loader.
            DoGenericWork(() =>
            {
                // Not Used

            }, () =>
            {
                // Network connection checking for appliation connected or not
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    // hide progress laoder
                    HideChildFormProgressLoader();

                    // No internet connection
                    CommonResource.NoInternetConnection();
                }
                else
                {

                    ///## Delete EXISTING FILES IN THE TEMPPATH
                    string foldername = currentUser.BasePath + "\\Temp";
                    // Same Temp cleanup as in ExportSignPdfReport, so earlier audited report files
                    // are removed before a new one is made.
                    if (!Directory.Exists(foldername))
                    {
                        Directory.CreateDirectory(foldername);
                    }
                    DirectoryInfo directory = new DirectoryInfo(foldername);
                    // Files that cannot be deleted are skipped by the empty catch below.
                    foreach (var file in directory.GetFiles())
                    {
                        if (file.Name.StartsWith("Audited Patient Medical History for"))
                        {
                            try
                            {
                                file.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                    ///## END

                    Guid patientID = Application.Current.Properties["AuditlogPatientID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["AuditlogPatientID"].ToString());
                    // Change mausor icon
                    Mouse.OverrideCursor = Cursors.Wait;

                    ///## GET PATIENT HISTORY BASED ON PATIENT ID 

                    List<AuditlogModel> auditLogList = new List<AuditlogModel>();
                    // The patient ID read just above comes from the AuditlogPatientID application
                    // property; a missing value becomes Guid.Empty, while a string not in GUID
                    // format makes the Guid constructor throw a FormatException.
                    dynamic queryParam1 = new ExpandoObject();
                    queryParam1.pPatientID = patientID;
                    // The returned list is only checked for entries; its contents are not passed
                    // on to the report.
                    auditLogList = APIHelper<List<AuditlogModel>>.GetJsonAsync(ServiceRouteData.App.AuditLog.GET_AUDIT_LOG_BY_PATIENTID, SourceIdenfifier.Admin, queryParam1);

                    if (auditLogList != null && auditLogList.Count != 0)
                    {
                        // This local list shadows the listPatientHistory field and is always empty
                        // here, so the report is built from the patient ID alone.
                        List<Models.Patient> listPatientHistory = new List<Models.Patient>();
                        PdfAuditedPatientHistoryReport(patientID, listPatientHistory);
                    }
                    else
                    {
                        // hide progress laoder
                        this.HideChildFormProgressLoader();

                        //## Audited patient history record not found.
                        frmAllertConfirmFor_OK frmalert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Audited patient history record not found.", false);
                        // The modal notice blocks until closed; return then skips the final loader
                        // call, which was already made above.
                        frmalert.ShowDialog();

                        // remove wait cursor
                        CommonResource.RemoveCursor();
                        return;
                    }

                    // remove wait cursor
                    CommonResource.RemoveCursor();
                }
                // hide progress laoder
                HideChildFormProgressLoader();
            }, OnError);
        }

        #endregion

    }
}
