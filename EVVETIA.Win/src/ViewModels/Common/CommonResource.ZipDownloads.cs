/*
 * Helpers that fetch files and build file locations for the Windows client. The two download
 * methods request a zip stream from the service API and save it under a random name in a folder
 * below LocalApplicationData. They then extract its entries into that same folder, using
 * IsEntryInsideFolder to skip entries that would land outside it, and delete the saved zip.
 * OpenPdfReport and getFilePath build document locations from a practice code taken from the
 * cached user setting.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using BusinessObjects.Model.Chart;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.IO;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Common
{
	public static partial class CommonResource
    {
        static int[] monthDay = { 31, -1, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        /// <summary>
        /// Set once when the class is first initialized; OpenPdfReport and getFilePath read its
        /// CurrentUser.PracticeSubDomain.
        /// </summary>
        static EVVETIA.Objects.Models.Admin.UserSetting currentUser = EVVETIA.Win.Helpers.AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Downloads the audit log archive for the given id and extracts it into
        /// LocalApplicationData\EVVETIA\AuditLog, overwriting same-named files.
        /// </summary>
        public static string DownloadAuditlogFile(Guid fileId)
        {
            // A fresh GUID name keeps the saved archive from colliding with files already
            // extracted into the same folder.
            string auditLogFile = string.Format("{0}.zip", Guid.NewGuid());
            dynamic dyn = new ExpandoObject();
            dyn.id = fileId;
            Stream fileStream = APIHelper<Stream>.GetFileAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.AUDIT_LOG_CONTENT_DOWNLOAD, SourceIdenfifier.EVVETIA_Win_App, dyn);
            // A null stream means nothing was downloaded, and the caller gets string.Empty instead
            // of a folder path.
            if (fileStream != null)
            {
                string tempFilePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog", "Temp");
                string filePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog").Trim(); ;
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                if (!Directory.Exists(tempFilePath))
                {
                    Directory.CreateDirectory(tempFilePath);
                }

                // FileMode.Create truncates any existing file, and the using block closes the file
                // before ZipFile.Read opens it.
                using (FileStream target = new FileStream(filePath + "\\" + auditLogFile, System.IO.FileMode.Create))
                {
                    fileStream.CopyTo(target);
                }
				string zipFile = filePath + "\\" + auditLogFile;
                using (ZipFile zip1 = ZipFile.Read(zipFile))
                {
                    if (!Directory.Exists(tempFilePath))
                    {
                        Directory.CreateDirectory(tempFilePath);
                    }
                    foreach (ZipEntry e in zip1)
                    {
                        // Entries whose resolved path falls outside filePath, such as names
                        // containing ..\ segments, are skipped rather than extracted.
                        if (!IsEntryInsideFolder(filePath, e.FileName))
                        {
                            continue;
                        }
                        e.Extract(filePath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
                // The archive sits in the extraction folder, so it is removed once extraction
                // finishes, leaving only the extracted files.
                if (File.Exists(zipFile))
                    File.Delete(zipFile);
                return filePath;
            }
            else
            {
                return string.Empty;
            }
        }

		/// <summary>
		/// Sends vetId as the request parameter and returns the deserialized VetModel; the empty
		/// model created first is always replaced by the API result.
		/// </summary>
		public static VetModel GetTagsDetailsById(Guid vetId)
        {
            VetModel objVetModel = new VetModel();
            dynamic dyn = new ExpandoObject();
            dyn.vetId = vetId;
            objVetModel = (VetModel)APIHelper<VetModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_TAGSDETAILS_BY_REFERRINGVETID,
                                            SourceIdenfifier.EVVETIA_Win_App, dyn);
            return objVetModel;
        }

        /// <summary>
        /// Same flow as the audit log download, but extracts into
        /// LocalApplicationData\EVVETIA\System\Image\DentalChart.
        /// </summary>
        public static string DownloadSystemFolderFile(string filepath, string filename)
        {
            string auditLogFile = string.Format("{0}.zip", Guid.NewGuid());
            dynamic dyn = new ExpandoObject();
            dyn.filepath = filepath;
            dyn.filename = filename;
            // Both filepath and filename go to the service as request parameters; the local file
            // name is still the random GUID zip.
            Stream fileStream = APIHelper<Stream>.GetFileAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.SYSTEM_FILE_CONTENT_DOWNLOAD, SourceIdenfifier.EVVETIA_Win_App, dyn);

            if (fileStream != null)
            {
                string FilePath1 = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog", "Temp");
                // Verbatim relative path; Path.Combine appends it under
                // LocalApplicationData\EVVETIA.
                string LocalDirectory = @"System\Image\DentalChart";
                string filePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", LocalDirectory).Trim();
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                if (!Directory.Exists(FilePath1))
                {
                    Directory.CreateDirectory(FilePath1);
                }

                using (FileStream target = new FileStream(filePath + "\\" + auditLogFile, System.IO.FileMode.Create))
                {
                    fileStream.CopyTo(target);
                }
                string zipFile = filePath + "\\" + auditLogFile;
                using (ZipFile zip1 = ZipFile.Read(zipFile))
                {
                    if (!Directory.Exists(FilePath1))
                    {
                        Directory.CreateDirectory(FilePath1);
                    }
                    foreach (ZipEntry e in zip1)
                    {
                        if (!IsEntryInsideFolder(filePath, e.FileName))
                        {
                            continue;
                        }
                        e.Extract(filePath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
                if (File.Exists(zipFile))
                    File.Delete(zipFile);
                return filePath;
            }
            else
            {
                return string.Empty;
            }
        }


		public static string OpenPdfReport(string pFilePath)
        {
            // A missing IsProduction setting converts to false, and a value that is not a boolean
            // string throws FormatException.
            bool isProduction = Convert.ToBoolean(ConfigurationManager.AppSettings["IsProduction"]);
            string practiceCode = currentUser.CurrentUser.PracticeSubDomain;
            practiceCode = practiceCode.Replace("http://", "");
            practiceCode = practiceCode.Replace(":", "");
            pFilePath = practiceCode + "\\" + pFilePath;
            if (isProduction)
            {
                pFilePath = "http://docs-live.example/Documents/" + pFilePath;
            }
            else
            {
                if (practiceCode == "localhost34304")
                {
                    pFilePath = @"C:\Projects\EVVETIA\Services\Web\ServiceAPI\App_Data\Documents\" + pFilePath;
                }
                else
                {
                    pFilePath = "http://docs-test.example/Documents/" + pFilePath;
                }
            }
            return pFilePath;
        }
	public static string getFilePath(Guid pPatientID, string pRecordType)
        {
            string FilePath = ConfigurationManager.AppSettings["FileDownloadPath"];

			string practiceCode = currentUser.CurrentUser.PracticeSubDomain;
			practiceCode = practiceCode.Replace("http://", "");
			practiceCode = practiceCode.Replace(":", "");

            // Plain concatenation adds no separator after the configured path, so the setting
            // itself must end with a backslash.
            FilePath += practiceCode + "\\" + pPatientID.ToString() + "\\" + pRecordType;
            return FilePath;
        }

        /// <summary>
        /// Resolves both paths to full form before comparing them. Appending a separator to the
        /// base keeps a sibling such as "...\AuditLogX\a.txt" from matching base "...\AuditLog\".
        /// The comparison ignores case.
        /// </summary>
        private static bool IsEntryInsideFolder(string folder, string entryName)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(baseFull, entryName));
            return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

    }
}
