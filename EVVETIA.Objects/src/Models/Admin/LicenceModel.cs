/*
 * Data holder for a practice's licence: integer ids and audit fields, the licence key text, issue
 * and expiry dates, a grace period stored as a string rather than a number, and IsActive and
 * IsNotPaidFree flags.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class LicenceModel : BaseClass
    {
        #region Model Properties
        public int ID { get; set; }
        public int PracticeID { get; set; }
        public string LicenceKey { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string GracePeriod { get; set; }
        public bool IsActive { get; set; }
        public bool IsNotPaidFree { get; set; }
        public int CreatedBy { get; set; }
        public int ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        #endregion
    }
}
