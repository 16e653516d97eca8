using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Classes
{
    /// <summary>
    /// Small rules shared by the screens: permission to visibility, the file address settings,
    /// the open-popup check and the files of a note.
    /// </summary>
    public static class CommonMethod
    {
        /// <summary>
        /// A screen right (Add, Edit, View, Delete record) greater than 0 shows the control;
        /// 0 or less collapses it. Same rule as VisibilityExtensions.IsShow of the business layer.
        /// </summary>
        public static Visibility IsShow(int right)
        {
            return right > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Base address of uploaded files (appSetting "FileUploadedPath"); empty when not set.
        /// </summary>
        public static string FileUploadedPath
        {
            get { return ConfigurationManager.AppSettings["FileUploadedPath"] ?? string.Empty; }
        }

        /// <summary>
        /// This installation's ID (appSetting "InstallationID"); empty when not set.
        /// </summary>
        public static string InstallationID
        {
            get { return ConfigurationManager.AppSettings["InstallationID"] ?? string.Empty; }
        }

        /// <summary>
        /// True when a window with this title is already open, so a second copy is not opened.
        /// </summary>
        public static bool PopupAlreadyOpen(string title)
        {
            if (Application.Current == null)
            {
                return false;
            }
            foreach (Window window in Application.Current.Windows)
            {
                if (window != null && window.Title == title)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One row per file attached to a note, for the file grids, ordered by DisplayPriority.
        /// filePath is where the file is downloaded to: BasePath\PracticeID\PatientID\NoteType
        /// name\NoteID\FileName. A null note, or a note without files, gives an empty list.
        /// </summary>
        public static List<BaseFileModel> listFilesNotes(NotesModel note, UserSetting userSetting)
        {
            var files = new List<BaseFileModel>();
            if (note == null || note.FileDetails == null)
            {
                return files;
            }
            string folder = string.Empty;
            if (userSetting != null && userSetting.CurrentUser != null)
            {
                folder = Path.Combine(userSetting.BasePath ?? string.Empty,
                    userSetting.CurrentUser.PracticeID.ToString(), note.PatientID.ToString(),
                    Enum.GetName(typeof(NoteType), note.NoteType) ?? note.NoteType.ToString(), note.ID.ToString());
            }
            foreach (var file in note.FileDetails.Where(f => f != null).OrderBy(f => f.DisplayPriority))
            {
                files.Add(new BaseFileModel
                {
                    FileId = file.ID,
                    FileName = file.FileName,
                    Name = file.FileName,
                    filePath = Path.Combine(folder, file.FileName ?? string.Empty),
                    FileType = file.FileType,
                    ImageTitle = file.ImageTitle,
                    ImageStatus = file.ImageStatus,
                    Size = file.Size.ToString(),
                    DisplayPriority = file.DisplayPriority,
                    CreatedDate = file.CreatedDate,
                    IsDeleteView = Visibility.Visible
                });
            }
            return files;
        }
    }
}
