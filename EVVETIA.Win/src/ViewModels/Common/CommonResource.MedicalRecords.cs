using System;
using System.Collections.Generic;
using System.IO;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        /// <summary>
        /// Where a stored image shown on a medical record report lies on this computer:
        /// BasePath\PracticeID\ImagesShownOnReport\fileID\1 (or \2 for the second image of a pair)
        /// \fileName. With download, a file not there yet is fetched from the service first
        /// (DownloadFiles, opened when openFile). The path is returned whether or not the file is
        /// there.
        /// </summary>
        public static string GetDownloadFileImagesPath(Guid fileID, bool openFile, bool download, bool secondFile, string fileName)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            string slot = secondFile ? "2" : "1";
            string folder = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), "ImagesShownOnReport", fileID.ToString(), slot);
            string path = Path.Combine(folder, Path.GetFileName(fileName ?? string.Empty));
            if (download && !File.Exists(path))
            {
                DownloadFiles(new List<Guid> { fileID }, fileID.ToString(), "ImagesShownOnReport", slot, openFile);
            }
            return path;
        }
    }
}
