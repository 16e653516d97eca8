/*
 * Static helpers shared by the view models. One routine downloads a zip of system files from the
 * service and unpacks it under the local application data folder. Thin wrappers fetch a client, a
 * vet or a dental chart's note files through APIHelper, and the rest format strings and dates for
 * display. Each service call builds an ExpandoObject of named parameters and passes it with a
 * route constant and the Application source identifier. The date helpers read DateFormat from the
 * UserSetting stored in Application.Current.Properties, so that entry must be set before they run.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using BusinessObjects.Model.Chart;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        /// <summary>
        /// Keeps LocalAppData\EVVETIA\System in step with the server. On first run the folder is
        /// created, no last-modified date is sent, and the zip is extracted straight into it.
        /// Otherwise the folder's last access time, converted to the configured zone, is sent, and
        /// the reply is extracted to a fresh Temp subfolder and copied over. A null stream means
        /// nothing is written or changed.
        /// </summary>
        public static void DownloadSystemFiles()
        {
            string targetDirectory = string.Empty;
            bool isNew = false;
            Stream stream = null;
            dynamic lastModifiedUTCDate = new ExpandoObject();
            string targetPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "EVVETIA", "System").Trim();

            // Read before the existence check, but only used in the else branch, where the folder
            // exists.
            System.DateTime date = System.IO.File.GetLastAccessTime(targetPath);

            if (!Directory.Exists(targetPath))
            {
                isNew = true;
                Directory.CreateDirectory(targetPath);
                lastModifiedUTCDate.lastModifiedUTCDate = null;
            }
            else
            {
                // The zone id comes from the TimeZone app setting; FindSystemTimeZoneById throws
                // if it is missing or unknown.
                TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById(ConfigurationManager.AppSettings["TimeZone"]);
                DateTime cstTime = TimeZoneInfo.ConvertTime(date, cstZone);
                // Sent as a month/day/year 24-hour string under the property name
                // lastModifiedUTCDate.
                string toConvert =  cstTime.ToString("MM/dd/yyyy HH:mm:ss");
                lastModifiedUTCDate.lastModifiedUTCDate = toConvert;
            }

            stream = APIHelper<Stream>.GetFileAsync(ServiceRouteData.App.Common.CONTENT_DOWNLOAD, SourceIdenfifier.Application, lastModifiedUTCDate);

            if (stream != null)
            {
                // The zip is written inside the target folder itself and deleted at the end.
                using (var fileStream = new FileStream(targetPath + "\\" + "System.zip", FileMode.Create))
                {
                    stream.CopyTo(fileStream);

                }

                string systemFilePath = targetPath + "\\" + "System.zip";

                if (isNew)
                {
                    targetDirectory = targetPath;
                }
                else
                {
                    // Updates are unpacked away from the live folder into a new GUID-named
                    // directory for each run, and live files are then replaced one by one rather
                    // than during extraction.
                    string targetTempPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "EVVETIA", "Temp");
                    Directory.CreateDirectory(targetTempPath);
                    if (Directory.Exists(targetTempPath))
                    {
                         targetDirectory = Path.Combine(targetTempPath, System.Guid.NewGuid().ToString());
                    }
				}

                using (ZipFile zip1 = ZipFile.Read(systemFilePath))
                {
                    if (!Directory.Exists(targetDirectory))
                    {
                        System.IO.Directory.CreateDirectory(targetDirectory);

                    }
                    foreach (ZipEntry item in zip1)
                    {
                        // OverwriteSilently lets a first-run extraction replace any leftovers in
                        // the target folder without prompting.
                        item.Extract(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
                    }

                }

                if (!isNew)
                {
                    DirectoryInfo sourceDir = new DirectoryInfo(targetDirectory);
                    var files = sourceDir.GetFiles("*", SearchOption.AllDirectories);
                    if (files != null)
                    {
                        // Attributes are reset before copying so that copied files carry no
                        // read-only flag into the live folder.
                        ClearReadOnly(new DirectoryInfo(targetDirectory));
                        System.Linq.Enumerable.ToList(files).ForEach(fi =>
                        {
                            // Maps a temp file to its live path by stripping the temp root from
                            // its full path, e.g. Temp\<guid>\img\a.png becomes System\img\a.png.
                            string destFile = targetPath + fi.FullName.Replace(targetDirectory, string.Empty);
                            if (File.Exists(destFile))
                            {
                                // A failed delete is ignored, and the copy below with overwrite
                                // set still tries to replace the file. Thumbs.db is skipped only
                                // when it already exists at the destination.
                                try { File.Delete(destFile); }
                                catch { }
                                if (!fi.FullName.Contains("Thumbs.db"))
                                {
                                    File.Copy(fi.FullName, destFile, true);
                                }
                            }
                            else
                            {
                                // New files may sit in subfolders that do not exist yet in the
                                // live folder.
                                string folder = System.IO.Path.GetDirectoryName(destFile);
                                if (!System.IO.Directory.Exists(folder))
                                {
                                    System.IO.Directory.CreateDirectory(folder);
                                }

                                File.Copy(fi.FullName, destFile);
                            }
                        });
                    }
                }

                // On first run this clears the live folder; on updates it runs over the temp
                // folder again.
                ClearReadOnly(new DirectoryInfo(targetDirectory));
                if (File.Exists(systemFilePath))
                    File.Delete(systemFilePath);
            }
        }

        /// <summary>
        /// Recursively sets the folder, each of its files and each subfolder to Normal, which drops
        /// read-only and hidden flags. A null argument does nothing.
        /// </summary>
        public static void ClearReadOnly(DirectoryInfo parentDirectory)
        {
            if (parentDirectory != null)
            {
                parentDirectory.Attributes = FileAttributes.Normal;
                foreach (var fi in parentDirectory.GetFiles())
                {
                    fi.Attributes = FileAttributes.Normal;
                }
                foreach (var di in parentDirectory.GetDirectories())
                {
                    ClearReadOnly(di);
                }
            }
        }

        /// <summary>
        /// Fetches one client, with the id sent as the Id parameter. The result of GetJsonAsync is
        /// returned as is, so whatever it yields on failure reaches the caller.
        /// </summary>
        public static ClientModel ClientListById(Guid ClientID)
        {
            dynamic list = new ExpandoObject();
            list.Id = ClientID;

            var ListById = APIHelper<ClientModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT, SourceIdenfifier.Application, list);
            return ListById;

        }

        /// <summary>
        /// Same pattern for a referring vet, with the id sent as vetId.
        /// </summary>
        public static VetModel ReferringVetListById(Guid VetID)
        {
            dynamic list = new ExpandoObject();
            list.vetId = VetID;

            var ListById = APIHelper<VetModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_BY_ID, SourceIdenfifier.Application, list);
            return ListById;

        }

        /// <summary>
        /// Downloads the files attached to a dental chart's note. Nothing happens when RecordId is
        /// empty, the chart is not found or it has no note. Id and RecordId are passed on as
        /// strings, along with the note type name DentalChart.
        /// </summary>
        public static void DownloadDentalChart(Guid RecordId, Guid Id)
        {
            if (RecordId != Guid.Empty)
            {
                dynamic listA = new ExpandoObject();
                listA.id = RecordId;
                var objChart = new DentalChart();
                objChart = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.Application, listA);
                if (objChart != null && objChart.NoteID != Guid.Empty)
                {
                    NotesModel noteArtifacts = new NotesModel();
                    noteArtifacts = GetNoteById(objChart.NoteID);

                    // GetNoteById must return a non-null model here, because FileDetails is read
                    // without a null check.
                    if (noteArtifacts.FileDetails != null)
                    {
                        List<Guid> list = noteArtifacts.FileDetails.Select(l => l.ID).ToList();
                        if (list.Count > 0)
                        {
                            CommonResource.DownloadFiles(list, Enum.GetName(typeof(NoteType), NoteType.DentalChart), Id.ToString(), RecordId.ToString(), false, false);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Removes each listed punctuation character wherever it occurs, e.g. "A.B_C (1)" becomes
        /// "ABC 1". Spaces and hyphens are kept, and a null or empty string is returned unchanged.
        /// </summary>
        public static string RemoveSpecialChars(string str)
        {
            string[] chars = new string[] { ",", ".", "/", "!", "@", "#", "$", "%", "^", "&", "*", "'", "\"", ";", "_", "(", ")", ":", "|", "[", "]" };

            if (!String.IsNullOrEmpty(str))
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    if (str.Contains(chars[i]))
                    {
                        str = str.Replace(chars[i], "");
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Returns pDob in the user's date format followed by the age between the two dates, as
        /// years and months, or as days when both are zero. The dates are ordered first, so either
        /// argument may be the later one. The working values go into class-level fields (fromDate,
        /// toDate, day, month, year), not locals.
        /// </summary>
        public static string DateDifference(DateTime pDob, DateTime pToDayDate)
        {
            if (pToDayDate > pDob)
            {
                fromDate = pDob;
                toDate = pToDayDate;
            }
            else
            {
                fromDate = pToDayDate;
                toDate = pDob;
            }

            int extraDayFlag = 0;

            // When the end day falls earlier in its month than the start day, a month is borrowed.
            // The day count comes from monthDay for fromDate's month, and an entry of -1 becomes
            // 29 or 28 according to whether fromDate's year is a leap year.
            if (fromDate.Day > toDate.Day)
            {
                extraDayFlag = monthDay[fromDate.Month - 1];
            }

            if (extraDayFlag == -1)
            {
                if (DateTime.IsLeapYear(fromDate.Year))
                {
                    extraDayFlag = 29;
                }
                else
                {
                    extraDayFlag = 28;
                }
            }

            // After a borrow the flag is reused as 1, so one extra month is taken off below.
            if (extraDayFlag != 0)
            {
                day = (toDate.Day + extraDayFlag) - fromDate.Day;
                extraDayFlag = 1;
            }
            else
            {
                day = toDate.Day - fromDate.Day;
            }

            // The same borrow for months against years. For example, day 10 month 8 year Y to day
            // 15 month 6 year Y+3 gives day 5, month 6+12-8=10 with a carry, and year 3-1=2, so
            // "(2 yrs. 10 mos.)".
            if ((fromDate.Month + extraDayFlag) > toDate.Month)
            {
                month = (toDate.Month + 12) - (fromDate.Month + extraDayFlag);
                extraDayFlag = 1;
            }
            else
            {
                month = (toDate.Month) - (fromDate.Month + extraDayFlag);
                extraDayFlag = 0;
            }

            year = toDate.Year - (fromDate.Year + extraDayFlag);
            string YearOrYrs = string.Empty;
            string MonthOrMos = string.Empty;

            // The plural is used only above 1, so both 0 and 1 take the singular.
            if (year > 1)
            {
                YearOrYrs = " yrs. ";
            }
            else
            {
                YearOrYrs = " yr. ";
            }

            if (month > 1)
            {
                MonthOrMos = " mos.";
            }
            else
            {
                MonthOrMos = " mo.";
            }

            // The as-cast yields null if no UserSetting is stored, and reading DateFormat then
            // throws NullReferenceException.
            string dateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;

            string Age = string.Empty;

            // Equal dates give "(0 day. )", and whole years alone give e.g. "(3 yrs. )".
            if (year > 0 && month > 0)
            {
                Age = "(" + year.ToString() + YearOrYrs + month.ToString() + MonthOrMos + ")";
            }
            else if (month == 0 && year == 0)
            {
                if (day > 1)
                {
                    Age = "(" + day.ToString() + " days. " + ")";
                }
                else
                {
                    Age = "(" + day.ToString() + " day. " + ")";
                }
            }
            else if (month == 0)
            {
                Age = "(" + year.ToString() + YearOrYrs + ")";
            }
            else if (year == 0)
            {
                Age = "(" + month.ToString() + MonthOrMos + ")";
            }

            return pDob.ToString(dateFormat) + " " + Age;
        }
        /// <summary>
        /// Returns the current local time in the user's date format plus two spaces and HH:mm, with
        /// every dash turned into a slash. For example, format MM-dd-yyyy yields month/day/year. A
        /// null DateFormat falls back to the literal pattern below.
        /// </summary>
        public static string DateDisplayString()
        {
            string dateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            dateFormat = dateFormat == null ? "MM-dd-yyy" : dateFormat;

            var dt = new DateTimeOffset(DateTime.Now);
            return dt.ToString(dateFormat + "  HH:mm").Replace("-", "/");
        }

        /// <summary>
        /// Turns a reader value into a date with no time part. DateTime values are truncated.
        /// Strings have their dashes turned into slashes and are tried against fixed formats in the
        /// invariant culture, then with a culture-dependent TryParse. Other types, or text that
        /// fails both parses, give DateTime.MinValue, which callers must treat as no date.
        /// </summary>
        public static DateTime ParseRdrDateTime(object data)
        {
            try
            {
                if (data is System.DateTime)
                {
                    return ((System.DateTime)data).Date;
                }
                else
                {
                    var strData = data as string;
                    if (strData != null)
                    {
                        strData = strData.Replace('-', '/').Trim();
                        // A year-month-day string with dashes becomes year/month/day and matches
                        // the first format; month/day/year with one- or two-digit parts matches
                        // the second.
                        string[] formats = { "yyyy/MM/dd", "M/d/yyyy", "yyyy-MM-dd" };
                        DateTime dateValue;
                        if (DateTime.TryParseExact(strData, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateValue))
                        {
                            return dateValue.Date;
                        }
                        else
                        {
                            if (DateTime.TryParse(strData, out dateValue))
                            {
                                return dateValue.Date;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is sent to the service log. If logging itself fails, that
                // error is dropped and MinValue is still returned.
                try
                {
                    dynamic list = new ExpandoObject();
                    list.Message = ex.Message;
                    var ListById = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Common.ADDED_LOG_APP, SourceIdenfifier.Application, list);
                }
                catch { }
            }

            return DateTime.MinValue;
        }
       
    }
}
