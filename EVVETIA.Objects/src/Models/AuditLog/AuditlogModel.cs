/*
 * Data holder for one audit log entry: Guid ids for practice, client, patient, user and affected
 * record, integer record and action type codes, dates, file flags, and display names and paths.
 */
using System;

namespace EVVETIA.Objects.Models.AuditLog
{
    public class AuditlogModel : BaseClass
    {
        #region Model Properties
        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public Guid ClientID { get; set; }
        public Guid PatientID { get; set; }
        public Guid EVVETIAUserID { get; set; }
        public Guid RecordID { get; set; }
        public int RecordType { get; set; }
        public int ActionType { get; set; }
        public DateTime MedicalRecordDate { get; set; }
        /// <summary>
        /// Nullable, unlike MedicalRecordDate, so an entry can lack a creation time; check HasValue
        /// before use.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public string Filename { get; set; }
        public bool IsFile { get; set; }
        public bool IsPdfUpload { get; set; }

        /// <summary>
        /// These text fields are not derived from the ids above; they are set separately.
        /// </summary>
        public string UserName { get; set; }
        public string ActionTypeDesc { get; set; }
        public string MedicalRecordType { get; set; }
        public string LogoPath { get; set; }
        public string ViewImagePath { get; set; }
        public string FilePath { get; set; }
        public string ClientName { get; set; }
        public string PatientName { get; set; }
        public string VetName { get; set; }
        #endregion
    }
}
