using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// One body weight record of a patient, as the patient service returns it.
    /// </summary>
    public class BodyWeightModel : BaseClass
    {
        public Guid ID { get; set; }
        public Guid PatientID { get; set; }
        public Guid NoteID { get; set; }
        public DateTime Date { get; set; }
        public decimal Weight { get; set; }
    }
}
