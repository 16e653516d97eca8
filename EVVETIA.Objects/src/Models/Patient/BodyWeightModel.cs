using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// One body weight record of a patient, as the patient service returns it; its list also
    /// carries the patient's and client's names and the lock date.
    /// </summary>
    public class BodyWeightModel : BaseClass
    {
        public Guid ID { get; set; }
        public Guid PatientID { get; set; }
        public Guid NoteID { get; set; }
        public DateTime Date { get; set; }
        public decimal Weight { get; set; }
        public string PatientName { get; set; }
        public string ClientName { get; set; }
        public DateTime? LockDate { get; set; }
    }
}
