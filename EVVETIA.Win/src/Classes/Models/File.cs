using System;

namespace EVVETIA.Win.Classes.Models
{
    /// <summary>
    /// One file attached to a medical record, as the medical record report's file table lists it.
    /// </summary>
    public class File
    {
        public Guid ID { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Path under the practice's files, below a folder named after the file.
        /// </summary>
        public string FilePath { get; set; }
        public string FileType { get; set; }
        public DateTime CreatedDate { get; set; }
        public long Size { get; set; }
    }
}
