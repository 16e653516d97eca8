/*
 * Gathers what a file download request needs: the record, patient and record type, a file path,
 * the file ids and audit log entries, along with several display flags. ConcatenatedFileIDs turns
 * the id list into one comma-separated string.
 */
using EVVETIA.Objects.Models.AuditLog;
using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.Common.Files
{
    public class DownloadFileProxy
    {
        public Guid RecordID { get; set; }

        public Guid PatientID { get; set; }

        public string RecordType { get; set; }

        public string FilePath { get; set; }

        public string PdfSignatureBy { get; set; }

        public List<Guid> FileIDs { get; set; }

        public List<AuditlogModel> AuditlogModels { get; set; }

        /// <summary>
        /// Rebuilt on each read and empty when FileIDs is null or empty. Example: two ids give
        /// "id1,id2", with no spaces, in list order and with duplicates kept.
        /// </summary>
        public string ConcatenatedFileIDs
        {
            get
            {
                string ids = string.Empty;

                if(this.FileIDs != null && this.FileIDs.Count > 0)
                {
                    this.FileIDs.ForEach(fileId => {
                        if (string.IsNullOrEmpty(ids))
                            ids = string.Format("{0}", fileId);
                        else
                            ids = string.Format("{0},{1}", ids, fileId);
                    });
                }

                return ids;
            }
        }

        public bool isHomeCare { get; set; }

        public bool IsImagesShownOnReport { get; set; }

        public bool isImages1 { get; set; }

        public bool isActualFileName { get; set; }
    }
}
