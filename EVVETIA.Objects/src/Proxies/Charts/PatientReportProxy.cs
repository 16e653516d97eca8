using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Common;
using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// A chart report of a patient sent to the server for storage: the report files and what they
    /// belong to.
    /// </summary>
    public class PatientReportProxy
    {
        public Guid PatientID { get; set; }

        public Guid ChartID { get; set; }

        public ChartType Type { get; set; }

        public List<FileProxy> Files { get; set; }

        public Guid AuditLogID { get; set; }

        public DateTime? PdfSignedDate { get; set; }

        public string PdfSignatureBy { get; set; }

        public bool IsAttachmentExist { get; set; }
    }
}
