/*
 * Exposes the FileUploadedPath setting from the application's appSettings configuration, read
 * afresh on each access.
 */
using System.Configuration;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        public static string FileUploadedPath
        {
            get
            {
                // If the key is absent, Get returns null and the ToString call then throws
                // NullReferenceException.
                return ConfigurationManager.AppSettings.Get("FileUploadedPath").ToString();
            }
        }
    }
}
