using System;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The patient whose medical history audit log is shown.
    /// </summary>
    public class Auditlog
    {
        public Guid PatientID { get; set; }
    }
}
