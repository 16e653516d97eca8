/*
 * Plain data holder for one file in the patient images view: its id, name, path, loaded bitmap and
 * two delete-control visibilities, which stay Visible unless set.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Fie Model for PatientImagesView
    /// </summary>
    public class PatientImagesViewingFileModel
    {
        public Guid ID { get; set; }
        public string FileName { get; set; }

        public string filePath { get; set; }

        public BitmapImage UrifilePath { get; set; }

        public Visibility IsDeleteView { get; set; }

        public Visibility IsDeleteView2 { get; set; }
    }
}
