/*
 * Static helpers for the shared resource class, covering downloads, file paths, dialogs, cursor
 * resets and logging. The download methods share one path: request a zip stream from the API,
 * write it to Download.zip under a local folder, extract its entries, delete the zip, and for
 * report-style files copy the result into BasePath\Temp and start it with Process.Start.
 * CleanFiles runs first in those download methods and removes earlier GUID folders under
 * BasePath\Temp whose files are not held open. Most methods share the static currentUser and load
 * it from AppHelper when it is null. The remaining helpers build file URLs and local paths, check
 * role flags, show alert forms and send exceptions or log lines to the API.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Views.Partial;
using BusinessObjects;
using Ionic.Zip;
using QuickZip.IO.PIDL;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Newtonsoft.Json;
using System.Windows.Forms;
using WpfAppControl;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        /// <summary>
        /// Precondition: pFileName must not be null, because its Length is read (the default is
        /// empty). Trace with pFileName "Dose plan a/b": the name is longer than 10 characters, so
        /// '/' becomes '-' and the extracted file is copied to BasePath\Temp\&lt;new guid&gt;\Dose
        /// plan a-b plus the extracted file's extension. A name of 10 characters or fewer is
        /// ignored and the copy becomes BasePath\Temp\&lt;guid&gt;&lt;ext&gt;. The fixed .xls under
        /// BasePath\System is started instead when the extracted or copied file is missing.
        /// </summary>
        public static void DownloadAnestheticDrugQuickCalculator(string pFilePath, Guid pPatientID, Guid pRecordID, string pFileName = "")
        {
            // Removes previous GUID folders first, so each download adds at most one new temp
            // copy.
            CleanFiles();

            string filename = string.Empty;
            var downloadFile = new DownloadFileProxy()
            {
                FilePath = pFilePath,
                PatientID = pPatientID,
                RecordID = pRecordID
            };

            // Fallback copy that is started when the downloaded file cannot be found.
            string filepath = currentUser.BasePath + "\\System\\Anesthetic Drug Quick Calculator.xls";

            // Request API service
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_ANESTHETIC_DRUG_QUICK_CALCULATOR, SourceIdenfifier.SErpApp, downloadFile);
            // A null stream means nothing came back, and the method returns without any message.
            if (resultStream != null)
            {
                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }
                // The archive is saved and extracted per record under BasePath\Temp\<recordId>, so
                // downloads for different records do not overwrite each other.
                var sourcePath = Path.Combine(currentUser.BasePath + "\\Temp\\" + pRecordID.ToString());

                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }

                // Save file stream
                string zipFile = Path.Combine(sourcePath, "Download.zip");
                // Removes any zip left by an earlier download so the new stream is written to an
                // empty file.
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                using (var fileStream = new FileStream(zipFile, FileMode.Create))
                {
                    // The whole response is written to disk before ZipFile.Read opens it.
                    resultStream.CopyTo(fileStream);
                }
                string filePath = zipFile;
                var path = sourcePath;
                using (var zip = ZipFile.Read(filePath))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    foreach (ZipEntry zFile in zip)
                    {
                        // filename ends as the name of the last entry, which is the file that is
                        // opened below. Archives are expected to hold a single file.
                        filename = zFile.FileName;
                        zFile.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                // Remove zip temp file
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // The extracted path is joined with a literal backslash, so entry names that
                // contain sub-folders resolve beneath sourcePath.
                if (File.Exists(sourcePath + "\\" + filename))
                {
                    String filePathTemp = string.Empty;

                    string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA");

                    if (!Directory.Exists(Path.Combine(tempFolder, "Temp")))
                    {
                        Directory.CreateDirectory(Path.Combine(tempFolder, "Temp"));
                    }
                    var filePathOption1 = Path.Combine(currentUser.BasePath, "Temp");

                    if (pFileName.Length > 10)
                    {
                        string filename2 = string.Empty;
                        //Date cannot contain '/' bug system cannot open the exclude file
                        pFileName = pFileName.Replace("/", "-");

                        filename2 = pFileName;
                        Guid uniqueId = Guid.NewGuid();
                        if (Directory.Exists(filePathOption1))
                        {
                            // The GUID sub-folder lets the readable name be reused without
                            // clashing with a copy that is still open from an earlier download.
                            Directory.CreateDirectory(Path.Combine(filePathOption1, uniqueId.ToString()));
                        }
                        filePathTemp = Path.Combine(filePathOption1, uniqueId.ToString() + "\\" + filename2 + Path.GetExtension(filename));
                    }
                    else
                    {
                        filePathTemp = Path.Combine(filePathOption1, Guid.NewGuid().ToString() + Path.GetExtension(filename));
                    }

                    // The file is opened from a copy in Temp rather than from the extraction
                    // folder, so the next extraction can overwrite the source even while the copy
                    // is open.
                    File.Copy(sourcePath + "\\" + filename, filePathTemp, true);
                    if (File.Exists(filePathTemp))
                    {
                        Process.Start(new ProcessStartInfo(filePathTemp));
                    }
                    else if(new FileInfo(filepath).Exists) {
                        Process.Start(filepath);
                    }
                    else
                    {
                        var alert = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                        alert.Show();
                        Mouse.OverrideCursor = null;
                    }
                }
                else if(new FileInfo(filepath).Exists) {
                    Process.Start(filepath);
                }
                else
                {
                     var alert1 = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                    alert1.Show();
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Same download flow as the calculator, but the archive is extracted under
        /// BasePath\PracticeID\PatientId\type\RecordId and the copy always gets a .pdf extension.
        /// With pFileName "Report a/b" the copy is Temp\&lt;guid&gt;\ followed by the name after
        /// '/' becomes '-' and RemoveSpecialChars runs, plus .pdf. pFileName must not be null. When
        /// the file is missing, only the notice form is shown; there is no fallback file.
        /// </summary>
        public static void DownloadSignPdfReport(Guid RecordId, Guid PatientId, string type, string pFileName = "")
        {
            CleanFiles();

            string filename = string.Empty;
            var downloadFile = new DownloadFileProxy()
            {
                RecordID = RecordId,
                PatientID = PatientId,
                RecordType = type
            };

            // Request API service
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_SIGN_PDF_REPORT, SourceIdenfifier.SErpApp, downloadFile);
            if (resultStream != null)
            {
                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }
                // type is joined with a backslash before RecordId, so the folder nesting is
                // practice, patient, record type, record.
                var sourcePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), PatientId.ToString(), type + "\\" + RecordId.ToString());

                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }

                // Save file stream
                string zipFile = Path.Combine(sourcePath, "Download.zip");
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                using (var fileStream = new FileStream(zipFile, FileMode.Create))
                {
                    resultStream.CopyTo(fileStream);
                }
                string filePath = zipFile;
                var path = sourcePath;
                using (var zip = ZipFile.Read(filePath))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    foreach (ZipEntry zFile in zip)
                    {
                        filename = zFile.FileName;
                        zFile.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                // Remove zip temp file
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                if (File.Exists(sourcePath + "\\" + filename))
                {
                    String filePathTemp = string.Empty;

                    string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA");

                    if (!Directory.Exists(Path.Combine(tempFolder, "Temp")))
                    {
                        Directory.CreateDirectory(Path.Combine(tempFolder, "Temp"));
                    }
                    var filePathOption1 = Path.Combine(currentUser.BasePath, "Temp");

                    if (pFileName.Length > 10)
                    {
                        string filename2 = string.Empty;
                        //Date cannot contain '/' bug system cannot open the exclude file
                        pFileName = pFileName.Replace("/", "-");

                        // Unlike the calculator download, the readable name also goes through
                        // RemoveSpecialChars before it is used as a file name.
                        filename2 = RemoveSpecialChars(pFileName);
                        Guid uniqueId = Guid.NewGuid();
                        if (Directory.Exists(filePathOption1))
                        {
                            Directory.CreateDirectory(Path.Combine(filePathOption1, uniqueId.ToString()));
                        }
                        filePathTemp = Path.Combine(filePathOption1, uniqueId.ToString() + "\\" + filename2 + ".pdf");
                    }
                    else
                    {
                        filePathTemp = Path.Combine(filePathOption1, Guid.NewGuid().ToString() + ".pdf");
                    }

                    File.Copy(sourcePath + "\\" + filename, filePathTemp, true);
                    if (File.Exists(filePathTemp))
                    {
                        // Starts a process for the temp copy only after File.Copy has produced it.
                        Process.Start(new ProcessStartInfo(filePathTemp));
                    }
                    else
                    {
                        var alert = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                        alert.Show();
                        Mouse.OverrideCursor = null;
                    }
                }
                else
                {
                    // This branch runs when the archive held no entry matching filename, including
                    // an empty archive where filename stays empty.
                    var alert1 = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                    alert1.Show();
                    Mouse.OverrideCursor = null;
                }
            }
        }
        /// <summary>
        /// Checks whether a file can be opened for reading with no sharing. An IOException, which
        /// occurs for example when another process holds the file, is reported as locked. Other
        /// exception types are not caught and reach the caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                // Closes the probe handle in every case so the check itself never leaves the file
                // locked.
                if (stream != null) stream.Close();
            }

            return false;
        }
        /// <summary>
        /// Clears the per-download GUID folders under BasePath\Temp. A subfolder is deleted
        /// recursively as soon as one of its files opens without sharing, so a folder is kept only
        /// while its files are locked. Files lying directly in Temp, and subfolders with no files,
        /// are left alone. currentUser must already be set, because its BasePath is read without a
        /// null check.
        /// </summary>
        public static void CleanFiles()
        {
            var filePathOption1 = Path.Combine(currentUser.BasePath, "Temp");
            if (Directory.Exists(filePathOption1))
            {
                DirectoryInfo di = new DirectoryInfo(filePathOption1);
                foreach (DirectoryInfo directory in di.GetDirectories())
                {
                    DirectoryInfo dir = new DirectoryInfo(directory.FullName);
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        if (!IsFileLocked(file))
                        {
                            file.Delete();
                            directory.Delete(true);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Fetches one file by id as a zip and extracts it to basepath\PracticeId when both
        /// arguments are non-empty, or to the current user's BasePath\PracticeID otherwise. Entries
        /// whose target file already exists are skipped, so a logo already on disk is kept and
        /// never refreshed. Nothing is opened, and a null stream makes the method return without
        /// doing anything.
        /// </summary>
        public static void DownloadLogoFile(Guid fileId, string PracticeId = null, string basepath = null)
        {
            var fileIds = new List<Guid>();
            fileIds.Add(fileId);

            string filename = string.Empty;
            var downloadFile = new DownloadFileProxy()
            {
                FileIDs = fileIds
            };

            // Request API service
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, downloadFile);
            if(currentUser==null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            if (resultStream != null)
            {
                var sourcePath = String.Empty;
                // Both overrides must be non-empty. Passing only one of them falls back to the
                // current user's folder.
                if(!String.IsNullOrEmpty(PracticeId) && !String.IsNullOrEmpty(basepath))
                {
                    sourcePath = Path.Combine(basepath, PracticeId);
                }
                else
                {
                    sourcePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString());
                }                

                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }

                // Save file stream
                string zipFile = Path.Combine(sourcePath, "Download.zip");
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                using (var fileStream = new FileStream(zipFile, FileMode.Create))
                {
                    resultStream.CopyTo(fileStream);
                }
                string filePath = zipFile;
                var path = sourcePath;
                using (var zip = ZipFile.Read(filePath))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    foreach (ZipEntry zFile in zip)
                    {
                        // The existence check makes the OverwriteSilently option matter only if
                        // the file appears between this check and the extraction.
                        if(!File.Exists(Path.Combine(sourcePath, zFile.FileName)))
                        {
                            filename = zFile.FileName;
                            zFile.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
                // Remove zip temp file
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Same fetch and target folder as DownloadLogoFile, except that every entry is extracted
        /// and overwrites any existing file. An exception on one entry is swallowed, so the
        /// remaining entries are still extracted and no error reaches the caller.
        /// </summary>
        public static void DownloadLogoFile121(Guid fileId, string PracticeId = null, string basepath = null)
        {
            var fileIds = new List<Guid>();
            fileIds.Add(fileId);

            string filename = string.Empty;
            var downloadFile = new DownloadFileProxy()
            {
                FileIDs = fileIds
            };

            // Request API service
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, downloadFile);
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            if (resultStream != null)
            {
                var sourcePath = String.Empty;
                if (!String.IsNullOrEmpty(PracticeId) && !String.IsNullOrEmpty(basepath))
                {
                    sourcePath = Path.Combine(basepath, PracticeId);
                }
                else
                {
                    sourcePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString());
                }

                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }

                // Save file stream
                string zipFile = Path.Combine(sourcePath, "Download.zip");
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                using (var fileStream = new FileStream(zipFile, FileMode.Create))
                {
                    resultStream.CopyTo(fileStream);
                }
                string filePath = zipFile;
                var path = sourcePath;
                using (var zip = ZipFile.Read(filePath))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    foreach (ZipEntry zFile in zip)
                    {
                        filename = zFile.FileName;
                        try
                        {
                            zFile.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                // Remove zip temp file
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }
        /// <summary>
        /// Builds the download URL for a stored file. With FileUploadedPath B, the default form is
        /// B{fileId}/0/{InstallationID}/0. When the application property under the key shown holds
        /// a PracticeKeyTypeModel with KeyType RemoteServerKey, the form is B{fileId}/0/0/{Value}.
        /// So the installation id and the key value sit in different segments.
        /// </summary>
        public static string GetFileUrl(Guid fileId)
        {
            int previewIsUsed = 0;

            var URL = string.Format("{0}{1}/{2}/{3}/0", CommonMethod.FileUploadedPath,
                                                            fileId, previewIsUsed,
                                                            CommonMethod.InstallationID);

           
            // Each level is null-checked, so the method also runs without a WPF Application and
            // then keeps the default form.
            if (System.Windows.Application.Current != null)
            {
                if (System.Windows.Application.Current.Properties != null)
                {
                    if (System.Windows.Application.Current.Properties["skAppPrKey"] != null)
                    {
                        var appPrac = System.Windows.Application.Current.Properties["skAppPrKey"] as PracticeKeyTypeModel;
                        if (appPrac != null)
                        {
                            if (appPrac.KeyType == PracticeKeyType.RemoteServerKey)
                            {
                                URL = string.Format("{0}{1}/{2}/0/{3}", CommonMethod.FileUploadedPath,
                                                            fileId, previewIsUsed, appPrac.Value);
                            }
                        }
                    }
                }

            }
            return URL;
        }

        /// <summary>
        /// Joins the parts with backslashes in the order BasePath, practice, patient, chart type,
        /// chart id and file name. For example, P, Q, f.jpg, C and R give BasePath\P\Q\C\R\f.jpg.
        /// The file is not checked for existence.
        /// </summary>
        public static string GetFileFullPath(string practiceID, string patientID, string fileName, string chartType, string chartId)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            return currentUser.BasePath + "\\" + practiceID + "\\" + patientID + "\\" + chartType + "\\" + chartId + "\\" + fileName;
        }

        /// <summary>
        /// Returns true when at least one of the four permission fields equals 2, and false when
        /// none does.
        /// </summary>
        public static bool IsChkAllRole(ScreenRolePermissionModel Rolepermission)
        {
            if (Rolepermission.AddRecord == 2 || Rolepermission.EditRecord == 2 || Rolepermission.DeleteRecord == 2 || Rolepermission.ViewRecord == 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies a dental chart image into BasePath\Temp and returns the copy's path. The copy is
        /// made only if a source exists, so the returned path may point to no file and callers must
        /// check.
        /// </summary>
        public static string ImagePathForDentalChart(string PatientID, string chartID, string name)
        {
            string sourcePath = string.Empty;

            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }

            var path = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + PatientID + "\\" + ChartType.DentalChart.ToString() + "\\" + chartID;
            var newFilePath = Path.Combine(currentUser.BasePath, "Temp");

            // The "out" test is a case-sensitive substring match, so any name containing those
            // letters takes the second branch.
            if (!name.Contains("out"))
            {
                //First search in user's directory
                sourcePath = Path.Combine(path, name + "_Edit.Jpeg");
                if (!File.Exists(sourcePath))
                {
                    sourcePath = Path.Combine(path, name + ".Jpeg");
                    if (!File.Exists(sourcePath))
                        sourcePath = currentUser.BasePath + "\\System\\Image\\DentalChart\\" + name + ".Jpeg";
                }
                // A fresh GUID prefix gives each call its own copy, so a copy that is still open
                // does not block the next one.
                newFilePath = Path.Combine(newFilePath, Guid.NewGuid().ToString() + "_" + name + ".Jpeg");
            }
            else
            {
                // Names with "out" use only the chart folder. Their copy is named
                // chartID_name.Jpeg, so repeat calls overwrite the same temp file.
                sourcePath = Path.Combine(path, name + ".Jpeg");
                newFilePath = Path.Combine(newFilePath, chartID + "_" + name + ".Jpeg");
            }

            if (File.Exists(sourcePath))
            {
                File.Copy(sourcePath, newFilePath, true);
            }
            return newFilePath;
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Any other text is loaded into an RTFBox with
        /// SetRTF, and the method returns the control's text field.
        /// </summary>
        public static string FullPlainTextToRtf(string plainText)
        {
            if (!String.IsNullOrEmpty(plainText))
            {
                var rtfView = new RTFEditor.RTFBox();
                rtfView.SetRTF(plainText);
                return rtfView.text;
            }
            else
            {
                return plainText;
            }
        }
        /// <summary>
        /// Clears the override cursor after two seconds. A DispatcherTimer ticks on the dispatcher
        /// of the thread that creates it, so the call must come from the UI thread. The handler
        /// stops the timer on its first tick, so it runs once.
        /// </summary>
        public static void RemoveCursor()
        {
            var timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Start();
            // The handler is attached after Start, which is still early enough, because ticks are
            // raised on this same thread only after the method returns.
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                Mouse.OverrideCursor = null;
            };
        }

        /// <summary>
        /// Resets the busy cursor first so the UI is usable again, then posts the exception as JSON
        /// to the public exception-log route and returns the server's response.
        /// </summary>
        public static ResponseProxy LogException(Exception ex)
        {
            Mouse.OverrideCursor = null;
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Public.LOG_EXCEPTION, ex, SourceIdenfifier.SErpPublic, null, SourceIdenfifier.SErpApp);
            return result;
        }
        /// <summary>
        /// Shows the no-connection notice without blocking. TopMost is off, so other windows can
        /// cover it.
        /// </summary>
        public static void NoInternetConnection()
        {
            var alert = new frmAllertConfirmFor_OK("EVVETIA Notice", "Unable to access the EVVETIA database because there is no internet connection.\n Please connect to the internet.", false);
            alert.TopMost = false;
            alert.Show();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Resolves a fixed public host name through DNS and treats a successful lookup as being
        /// online. The lookup blocks the calling thread. Only SocketException maps to false, so
        /// other exceptions propagate.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            try
            {
                Dns.GetHostEntry("www.google.com");
                return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts to the GUI exception route. Unlike LogException, it leaves the override cursor
        /// unchanged.
        /// </summary>
        public static ResponseProxy LogGuiException(Exception ex)
        {
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Public.LOG_GUI_EXCEPTION, ex, SourceIdenfifier.SErpPublic, null, SourceIdenfifier.SErpApp);
            return result;
        }
        /// <summary>
        /// Shows the alert form modally and returns its DialogResult. A null or blank title becomes
        /// the default notice title.
        /// </summary>
        public static System.Windows.Forms.DialogResult DisplayMessage(string message, string title = null)
        {
            if (string.IsNullOrWhiteSpace(title))
            {
                title = "EVVETIA Notice";
            }
            var alert = new frmAllertConfirmFor_OK(title, message, false);
            alert.TopMost = false;
            return alert.ShowDialog();
        }

        /// <summary>
        /// Builds the confirm form on the calling thread, then shows it modally through
        /// Dispatcher.Invoke from a worker task. The dialog therefore runs on the WPF UI thread
        /// while this method's caller awaits. A caller on the UI thread must await the task rather
        /// than block on Result, or Invoke can never run. The value from ShowDialog is carried out
        /// through the captured result variable.
        /// </summary>
        public async static System.Threading.Tasks.Task<System.Windows.Forms.DialogResult> ShowConfirm(string message, bool showCancelButton = false, string title = null)
        {
            if (string.IsNullOrWhiteSpace(title))
            {
                title = "EVVETIA Notice";
            }
            var AllertConfirm = new frmAutosaveAllertConfirm(title, message, showCancelButton);
            AllertConfirm.TopMost = false;
            return await System.Threading.Tasks.Task.Run(() =>
            {
                var result = System.Windows.Forms.DialogResult.None;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    result = AllertConfirm.ShowDialog();
                });
                return result;
            });
        }

        /// <summary>
        /// Appends a line with the message, the current time and the method name to Errors.txt in
        /// the EVVETIA folder under LocalApplicationData. An empty message writes "\n" through
        /// WriteLine, which adds blank lines. Afterwards the message is also sent to the app log
        /// route.
        /// </summary>
        public static void logResponsetime(string message, string pMethodName)
        {
            // The append is not inside the try, so a missing folder or a locked file throws to the
            // caller before the API call is made.
            using (StreamWriter writer = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA").Trim() + "\\Errors.txt", true))
            {
                if (string.IsNullOrEmpty(message)) { writer.WriteLine("\n"); }
                else
                {
                    writer.WriteLine(message + "   Time:" + DateTime.Now.ToString() + "   " + pMethodName);
                }
            }

            // Failures of the remote log call are swallowed, so logging never interrupts the
            // caller.
            try
            {
                dynamic log2 = new System.Dynamic.ExpandoObject();
                log2.Message = message;
                var result = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Common.ADDED_LOG_APP, SourceIdenfifier.SErpApp, log2);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Same test as IsChkAllRole: true when any of the four permission fields equals 2.
        /// </summary>
        public static bool IsAllRole(ScreenRolePermissionModel Rolepermission)
        {
            if (Rolepermission.AddRecord == 2 || Rolepermission.EditRecord == 2 || Rolepermission.DeleteRecord == 2 || Rolepermission.ViewRecord == 2)
            {
                return true;
            }
            return false;
        }

    }
}
