/*
 * Helpers for text cleanup, for staging dental chart images into a temp folder, and for lenient
 * date parsing. The two ImagePathForDentalChart overloads pick a source image through a fallback
 * chain, copy it to a temp path and return that path whether or not a copy happened. The date
 * parser tries a fixed list of month-first formats before day-first ones.
 */
using System;
using System.Globalization;
using System.IO;

namespace EVVETIA.Objects.Helpers
{
    public static class GlobalCommonResource
    {
        #region Public Methods       
        /// <summary>
        /// Removes each listed punctuation character wherever it occurs, e.g. "a.b_c(1)" becomes
        /// "abc1". Spaces and hyphens are kept, and null or empty input is returned as is.
        /// </summary>
        public static string RemoveSpecialChars(string str)
        {
            string[] chars = new string[] {",", ".", "/", "!", "@", "#", "$", "%",
                                    "^", "&", "*", "'", "\"", ";", "_", "(", ")", ":", "|", "[", "]" };
            if (!string.IsNullOrEmpty(str))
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
        public static string ImagePathForDentalChart(string PatientID, string chartID, string name, string basePath, string practiceBasePath, string tempPath, Guid practiceID)
        {
            string sourceFilePath = string.Empty;
            // The chart folder is practiceBasePath\PatientID\<DentalChart type name>\chartID.
            string path = Path.Combine(practiceBasePath, PatientID, Constants.ChartType.DentalChart.ToString(), chartID);
            string temp_filemanager_path = Path.Combine(basePath, "Temp");

            // A name not containing "out" (a case-sensitive substring test) tries the edited
            // image, then the plain one, then a system default under basePath. It is copied under
            // a fresh Guid prefix into tempPath, so each call yields a new file.
            if (!name.Contains("out"))
            {
                sourceFilePath = Path.Combine(path, name + "_Edit.Jpeg");

                if (!File.Exists(sourceFilePath))
                {
                    sourceFilePath = Path.Combine(path, name + ".Jpeg");

                    if (!File.Exists(sourceFilePath))
                    {
                        sourceFilePath = basePath + "\\System\\Image\\DentalChart\\" + name + ".Jpeg";
                    }
                }

                temp_filemanager_path = Path.Combine(tempPath, Guid.NewGuid().ToString() + "_" + name + ".Jpeg");
            }
            else
            {
                sourceFilePath = Path.Combine(path, name + ".Jpeg");
                // A name containing "out" only uses the plain image and goes to basePath\Temp as
                // chartID_name.Jpeg, so repeat calls overwrite the same file.
                temp_filemanager_path = Path.Combine(temp_filemanager_path, chartID + "_" + name + ".Jpeg");
            }

            // When no source exists nothing is copied, yet the temp path is still returned, so
            // callers must check that the file exists.
            if (File.Exists(sourceFilePath))
            {
                File.Copy(sourceFilePath, temp_filemanager_path, true);
            }
            return temp_filemanager_path;
        }

        public static string ImagePathForDentalChart(string PatientID, string chartID, string name, string basePath, string practiceBasePath, string tempPath, Guid practiceID, Guid duplicateChartID)
        {
            // A non-empty duplicateChartID replaces chartID both in the source folder and in the
            // "out" temp file name.
            if (duplicateChartID != Guid.Empty)
            {
                chartID = duplicateChartID.ToString();
            }
            string sourceFilePath = string.Empty;
            string path = Path.Combine(practiceBasePath, PatientID, Constants.ChartType.DentalChart.ToString(), chartID);
            string temp_filemanager_path = Path.Combine(basePath, "Temp");

            if (!name.Contains("out"))
            {
                sourceFilePath = Path.Combine(path, name + "_Edit.Jpeg");

                if (!File.Exists(sourceFilePath))
                {
                    sourceFilePath = Path.Combine(path, name + ".Jpeg");

                    if (!File.Exists(sourceFilePath))
                    {
                        // Apart from the chart id swap, this default file, name_EditNew.Jpeg, is
                        // the one difference from the other overload.
                        sourceFilePath = basePath + "\\System\\Image\\DentalChart\\" + name + "_EditNew.Jpeg";
                    }
                }

                temp_filemanager_path = Path.Combine(tempPath, Guid.NewGuid().ToString() + "_" + name + ".Jpeg");
            }
            else
            {
                sourceFilePath = Path.Combine(path, name + ".Jpeg");
                temp_filemanager_path = Path.Combine(temp_filemanager_path, chartID + "_" + name + ".Jpeg");
            }

            if (File.Exists(sourceFilePath))
            {
                File.Copy(sourceFilePath, temp_filemanager_path, true);
            }
            return temp_filemanager_path;
        }

        public static DateTime ParseRdrDateTime(string dateFormat, object data)
        {
            bool bIsParsed = false;
            DateTime dateResult = DateTime.MinValue;
            try
            {
                if (data is string)
                {
                    // Formats are tried in order, so month-first wins when both fit. "03-04-2020"
                    // reads as March 4, while "13-04-2020" fails MM-dd-yyyy and reads as 13 April
                    // via dd-MM-yyyy.
                    string[] formats = { "MM-dd-yyyy","dd-MM-yyyy",
                     "MM/dd/yyyy",  "dd/MM/yyyy",
                     "M-dd-yyyy",   "M/dd/yyyy",
                     "MM-d-yyyy",   "MM/d/yyyy",
                     "MM-dd-yy",    "MM/dd/yy",
                     "M-dd-yy",     "M/dd/yy",
                     "MM-d-yy",     "MM/d/yy",
                     "M-d-yyyy",    "M/d/yyyy",
                     "M-d-yy",      "M/d/yy" };
                    bIsParsed = DateTime.TryParseExact(data as string, formats, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateResult);
                    // A failed parse leaves dateResult at DateTime.MinValue, so a string matching
                    // no format still returns MinValue. Non-string input skips this branch and
                    // also gives MinValue.
                    bIsParsed = true;
                }

            }
            catch (Exception ex)
            {
            }
            if (!bIsParsed)
            {
                return DateTime.MinValue;
            }

            return dateResult;
        }

        #endregion
    }
}
