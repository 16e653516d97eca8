/*
 * Describes one file as handed back to a caller: names, description, timestamps, download link,
 * content type, paths, title and display priority.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common.Files
{
    public class FileResultProxy
    {
        public string FileName { get; set; }

        public string Description { get; set; }

        public DateTime CreatedTimestamp { get; set; }

        public DateTime UpdatedTimestamp { get; set; }

        public string DownloadLink { get; set; }

        public string ContentType { get; set; }

        public string Name { get; set; }

        public string OriginalPath { get; set; }

        public string ServerFilePath { get; set; }

        public string ImageTitle { get; set; }

        public int DisplayPriority { get; set; }
    }
}
