/*
 * Describes a stored file by id, name, path, type, size, title and display priority, plus a second
 * name, path, type and title. The audit fields come from RecordIdentifierProxy.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common
{
    public class FileProxy : RecordIdentifierProxy
    {
        public Guid ID { get; set; }

        public string FileName { get; set; }

        public string IsAttachmentExist { get; set; }

        public string Path { get; set; }

        public string Type { get; set; }

        public int ContentLength { get; set; }
        public string FileName2 { get; set; }

        public string Path2 { get; set; }

        public string Type2 { get; set; }
        public string ImageTitle2 { get; set; }

        public string ImageTitle { get; set; }

        public int DisplayPriority { get; set; }
    }
}
