using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Dynamic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Views.Partial;
using Ionic.Zip;

namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// Members of CommonResource that the other pieces and the screens use but none of the pieces
    /// declares: the vet lists BindVetDropdown caches, the working fields of DateDifference, file
    /// downloads, the record lock, two dropdowns and the external window's minimizing (with the
    /// WINDOWPLACEMENT structs of the last piece).
    /// </summary>
    public static partial class CommonResource
    {
        /// <summary>
        /// Active (non-referring) vets as last fetched by BindVetDropdown(true).
        /// </summary>
        public static ListCommonModel ActiveVetList { get; private set; }

        /// <summary>
        /// All (non-referring) vets as last fetched by BindVetDropdown(false).
        /// </summary>
        public static ListCommonModel AllVetList { get; private set; }

        /// <summary>
        /// Working values of DateDifference: the earlier and later date and the whole years,
        /// months and days between them.
        /// </summary>
        private static DateTime fromDate;
        private static DateTime toDate;
        private static int year;
        private static int month;
        private static int day;

        /// <summary>
        /// Downloads the files (one zip from the service) into
        /// BasePath\PracticeID\patientId\recordType\recordId and unpacks them there. Files already
        /// on disk are kept unless overwrite; entries that would land outside that folder are
        /// skipped. With openFile the last file unpacked is opened. Nothing happens for an empty
        /// list or when the service sends nothing.
        /// </summary>
        public static void DownloadFiles(List<Guid> fileIds, string recordType, string patientId, string recordId, bool openFile = false, bool overwrite = false)
        {
            if (fileIds == null || fileIds.Count == 0)
            {
                return;
            }
            var downloadFile = new DownloadFileProxy()
            {
                FileIDs = fileIds
            };
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, downloadFile);
            if (resultStream == null)
            {
                return;
            }
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            string folder = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), patientId, recordType, recordId);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string zipFile = Path.Combine(folder, "Download.zip");
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            using (var fileStream = new FileStream(zipFile, FileMode.Create))
            {
                resultStream.CopyTo(fileStream);
            }
            string lastFile = null;
            using (var zip = ZipFile.Read(zipFile))
            {
                foreach (ZipEntry entry in zip)
                {
                    if (!IsEntryInsideFolder(folder, entry.FileName))
                    {
                        continue;
                    }
                    string target = Path.Combine(folder, entry.FileName);
                    if (!overwrite && File.Exists(target))
                    {
                        continue;
                    }
                    entry.Extract(folder, ExtractExistingFileAction.OverwriteSilently);
                    lastFile = target;
                }
            }
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            if (openFile && lastFile != null && File.Exists(lastFile))
            {
                Process.Start(new ProcessStartInfo(lastFile));
            }
        }

        /// <summary>
        /// Status sent when a screen opens a record (takes its lock) and when it leaves it.
        /// </summary>
        private const string RecordViewLoaded = "ViewLoaded";
        private const string RecordViewUnLoaded = "ViewUnLoaded";

        /// <summary>
        /// Application property holding the ID of the lock the open screen holds.
        /// </summary>
        private const string UserDetailsIdProperty = "UserDetailsID";

        private const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// Records that the signed-in user opened ("ViewLoaded") or left ("ViewUnLoaded") a record
        /// on a screen, so others see it as in use. On "ViewLoaded" the lock's ID the service
        /// answers with (Data) is kept in the application property "UserDetailsID", which the
        /// screen sends back as id when it leaves; on "ViewUnLoaded" that property is removed.
        /// </summary>
        public static ResponseProxy SaveRecordModifiedUserDetails(Guid recordID, int screenID, Guid id, string status)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            var model = new RecordModified_UserDetailModel
            {
                ID = id,
                RecordID = recordID,
                ScreenID = screenID,
                UserID = currentUser != null && currentUser.CurrentUser != null ? currentUser.CurrentUser.ID : Guid.Empty,
                Status = status
            };
            var result = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.SAVE_RECORDMODIFIED_USERDETAIL, model, SourceIdenfifier.WINFORM);
            if (status == RecordViewLoaded)
            {
                Guid lockId;
                if (result != null && result.Status && result.Data != null && Guid.TryParse(result.Data.ToString(), out lockId))
                {
                    ApplicationStorage.Set(UserDetailsIdProperty, lockId);
                }
            }
            else if (status == RecordViewUnLoaded)
            {
                ApplicationStorage.Remove(UserDetailsIdProperty);
            }
            return result;
        }

        /// <summary>
        /// The role permission levels for the role permission screen's dropdown.
        /// </summary>
        public static ListCommonIdModel BindRolePermissionDropDown()
        {
            return APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_ROLE_PERMISSION_DROPDOWN, SourceIdenfifier.WINFORM);
        }

        /// <summary>
        /// Users who can act as anesthetist: those whose role is one of the comma-separated role
        /// bit values, optionally only the active ones; vetId narrows to one vet (Guid.Empty: all).
        /// </summary>
        public static ListCommonModel BindAnesthetistDropdown(Guid vetId, string roleBitValues, bool isActive)
        {
            dynamic param = new ExpandoObject();
            param.vetId = vetId;
            param.roleBitValues = roleBitValues;
            param.isActive = isActive;
            return APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_ANESTHETIST_DROPDOWN, SourceIdenfifier.WINFORM, param);
        }

        /// <summary>
        /// Downloads one stored file into its own folder under BasePath\Temp and opens it with its
        /// program; when nothing arrives the user is told the file does not exist. Without open it
        /// is only downloaded. Gives the file's path (null when nothing arrived).
        /// </summary>
        public static string DownloadFile(Guid fileId, bool open = true)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            var downloadFile = new DownloadFileProxy()
            {
                FileIDs = new List<Guid> { fileId }
            };
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_FILES, SourceIdenfifier.SErpApp, downloadFile);
            string folder = Path.Combine(currentUser.BasePath, "Temp", Guid.NewGuid().ToString());
            string file = resultStream != null ? ExtractZipStream(resultStream, folder) : null;
            if (open)
            {
                OpenOrTellMissing(file);
            }
            return file;
        }

        /// <summary>
        /// Downloads the research export (filePath as the service named it) of a record and opens
        /// it from BasePath\Temp under the given file name ("/" becomes "-"), keeping its extension.
        /// </summary>
        public static void DownloadResearchExcelFile(string filePath, Guid recordID, Guid patientID, string fileName)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            var downloadFile = new DownloadFileProxy()
            {
                FilePath = filePath,
                RecordID = recordID,
                PatientID = patientID
            };
            var resultStream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD_RESEARCH_EXCEL_FILE, SourceIdenfifier.SErpApp, downloadFile);
            string folder = Path.Combine(currentUser.BasePath, "Temp", Guid.NewGuid().ToString());
            string file = resultStream != null ? ExtractZipStream(resultStream, folder) : null;
            if (file != null && !string.IsNullOrWhiteSpace(fileName))
            {
                string named = Path.Combine(folder, fileName.Replace("/", "-") + Path.GetExtension(file));
                if (!string.Equals(named, file, StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(file, named, true);
                    file = named;
                }
            }
            OpenOrTellMissing(file);
        }

        /// <summary>
        /// Writes the zip stream to the folder, unpacks it there (entries that would land outside
        /// are skipped), removes the zip and gives the path of the last file unpacked, or null.
        /// </summary>
        private static string ExtractZipStream(Stream zipStream, string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string zipFile = Path.Combine(folder, "Download.zip");
            using (var fileStream = new FileStream(zipFile, FileMode.Create))
            {
                zipStream.CopyTo(fileStream);
            }
            string lastFile = null;
            using (var zip = ZipFile.Read(zipFile))
            {
                foreach (ZipEntry entry in zip)
                {
                    if (entry.IsDirectory || !IsEntryInsideFolder(folder, entry.FileName))
                    {
                        continue;
                    }
                    entry.Extract(folder, ExtractExistingFileAction.OverwriteSilently);
                    lastFile = Path.Combine(folder, entry.FileName);
                }
            }
            File.Delete(zipFile);
            return lastFile;
        }

        private static void OpenOrTellMissing(string file)
        {
            if (file != null && File.Exists(file))
            {
                Process.Start(new ProcessStartInfo(file));
            }
            else
            {
                var alert = new frmAllertConfirmFor_OK("EVVETIA Notice", "File does not exist", false);
                alert.Show();
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Resizes the image file in place to width x height (same format); a missing file is left
        /// alone.
        /// </summary>
        public static void resizeImage(string path, int width, int height)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path) || width <= 0 || height <= 0)
            {
                return;
            }
            System.Drawing.Imaging.ImageFormat format;
            Bitmap resized = new Bitmap(width, height);
            // The source is read from memory so the file is not locked while it is rewritten.
            using (var source = new MemoryStream(File.ReadAllBytes(path)))
            using (var image = System.Drawing.Image.FromStream(source))
            {
                format = image.RawFormat;
                resized.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (var graphics = Graphics.FromImage(resized))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(image, 0, 0, width, height);
                }
            }
            using (resized)
            {
                resized.Save(path, format);
            }
        }

        /// <summary>
        /// Minimizes the window in front when it belongs to another program (a browser or viewer
        /// the program opened), so that activating one of EVVETIA's windows brings it forward.
        /// </summary>
        public static void MinimizeExternalWindow()
        {
            IntPtr handle = GetForegroundWindow();
            if (handle == IntPtr.Zero)
            {
                return;
            }
            uint processId;
            GetWindowThreadProcessId(handle, out processId);
            if (processId == (uint)Process.GetCurrentProcess().Id)
            {
                return;
            }
            var placement = new WINDOWPLACEMENT();
            placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            if (GetWindowPlacement(handle, ref placement))
            {
                placement.showCmd = SW_SHOWMINIMIZED;
                SetWindowPlacement(handle, ref placement);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT placement);
    }
}
