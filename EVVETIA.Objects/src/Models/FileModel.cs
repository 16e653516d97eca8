using System;

namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// A stored file: its name, where it lies and its type. The members ending in 2 describe a
    /// second image shown beside the first on reports.
    /// </summary>
    public class FileModel : BaseClass
    {
        public Guid ID { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string FileType { get; set; }

        public string ImageTitle { get; set; }

        public string ImageStatus { get; set; }

        public string FileName2 { get; set; }

        public string FilePath2 { get; set; }

        public string FileType2 { get; set; }

        public string ImageTitle2 { get; set; }

        public string ImageStatus2 { get; set; }

        public int DisplayPriority { get; set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public long Size { get; set; }

        public Guid CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}
