/*
 * Holds display data for up to two files in one object, with each file field paired with a "2"
 * twin so one instance can fill two slots. The date text is built on each read from the user
 * setting kept in application properties.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.ViewModels.Patient
{
    public class BaseFileModel
    {
        #region Main File Properties

        public Guid FileId { get; set; }
        public bool IsViewOnly { get; set; }
        public DateTime CreatedDate { get; set; } // Original created date

        /// <summary>
        /// Starts as true, so IsEnable is on unless a caller turns it off.
        /// </summary>
        private bool _isEnable = true;

        public bool IsEnable { get { return this._isEnable; } set { this._isEnable = value; } }

        // This will be automatically calculated
        public string FormattedDate
        {
            get
            {
                // Reads the setting on every access; if the "UserSetting" key is absent or holds
                // another type, the as-cast yields null and the DateFormat access throws.
                string dateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                return CreatedDate.ToString(dateFormat);
            }
        }
        public int DisplayPriority { get; set; }

        public string FileName { get; set; }

        public string filePath { get; set; }

        public string Name { get; set; }

        public string Size { get; set; }

        public string ImageTitle { get; set; }

        public string FileName2 { get; set; }

        public string filePath2 { get; set; }

        public string Name2 { get; set; }

        public string Size2 { get; set; }

        public string ImageTitle2 { get; set; }

        public string FileType { get; set; }

        public string FileType2 { get; set; }

        public BitmapImage UrifilePath { get; set; }

        public BitmapImage UrifilePath2 { get; set; }

        /// <summary>
        /// Unset Visibility properties default to Visible, since that is the enum's zero value.
        /// </summary>
        public Visibility IsDeleteView { get; set; }

        public Visibility IsDeleteView2 { get; set; }

        public string ImageStatus { get; set; }
        public string ImageStatus2 { get; set; }

        #endregion Main File Properties
    }
}
