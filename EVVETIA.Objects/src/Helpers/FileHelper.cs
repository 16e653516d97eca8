using System;
using System.IO;
using Ionic.Zip;

namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// File chores of the screens that upload files: zipping chosen files of a folder and
    /// removing the staging copies afterwards.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Copies the named files of directoryPath that exist into a staging folder and zips that
        /// folder; returns the zip's path, or null when none of the files exists. With
        /// newStagingFolder the staging folder is a new folder under directoryPath (its path comes
        /// back in directoryTargetPath); otherwise directoryTargetPath names it.
        /// </summary>
        public static string CreateDirectoryZip(string directoryPath, string[] fileNames, ref string directoryTargetPath, bool newStagingFolder)
        {
            if (newStagingFolder || string.IsNullOrWhiteSpace(directoryTargetPath))
            {
                directoryTargetPath = Path.Combine(directoryPath, Guid.NewGuid().ToString());
            }
            Directory.CreateDirectory(directoryTargetPath);

            int copied = 0;
            foreach (string fileName in fileNames ?? new string[0])
            {
                string source = Path.Combine(directoryPath, fileName);
                if (File.Exists(source))
                {
                    File.Copy(source, Path.Combine(directoryTargetPath, fileName), true);
                    copied++;
                }
            }
            if (copied == 0)
            {
                return null;
            }

            string zipFilePath = directoryTargetPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + ".zip";
            using (var zip = new ZipFile())
            {
                zip.AddDirectory(directoryTargetPath);
                zip.Save(zipFilePath);
            }
            return zipFilePath;
        }

        /// <summary>
        /// Deletes the folder and everything in it; a folder that is not there is left alone.
        /// </summary>
        public static void DeleteDirectory(string directoryPath)
        {
            if (!string.IsNullOrWhiteSpace(directoryPath) && Directory.Exists(directoryPath))
            {
                Directory.Delete(directoryPath, true);
            }
        }

        /// <summary>
        /// Deletes the file. With throwOnError a file that cannot be deleted throws; without it the
        /// failure is only logged.
        /// </summary>
        public static void DeleteFile(string filePath, bool throwOnError)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                if (throwOnError)
                {
                    throw;
                }
                Logger.LogException(ex);
            }
        }
    }
}
