/*
 * Data holders for building a chart report. Every value is a string except UOM, and images travel
 * as Base64 text. The notes and image tables are passed as single strings, with separate models
 * below for a table body and for one row.
 */
namespace EVVETIA.Objects.Models.Chart
{
    public class ReportChartModel
    {
        public string LogoBase64 { get; set; }
        public string PracticeName { get; set; }
        public string ReportTitle { get; set; }
        public string PatientName { get; set; }
        public string PatientCode { get; set; }
        public string Date { get; set; }
        public string VeterinarianName { get; set; }
        public string HTMLNotes { get; set; }
        public string NotesTable { get; set; }
        public string ImageTable { get; set; }
        public string BodyWeight { get; set; }
        /// <summary>
        /// An integer unit code kept beside the BodyWeight text; nothing here joins them into one
        /// value.
        /// </summary>
        public int UOM { get; set; }
    }

    public class NotesTableModel
    {
        public string NotesTRS { get; set; }
    }

    public class NotesRowModel
    {
        public string FileName { get; set; }
        public string FileDateTime { get; set; }
        public string Size { get; set; }
        public string FilePath { get; set; }
    }

    public class ImageTableModel
    {
        public string ImageTRS { get; set; }
    }

    /// <summary>
    /// One row holds two images with a caption each, plus text for the row itself.
    /// </summary>
    public class ImageRowModel
    {
        public string Image1Base64 { get; set; }
        public string Image2Base64 { get; set; }
        public string Image1Text { get; set; }
        public string Image2Text { get; set; }
        public string RowText { get; set; }
    }
}
