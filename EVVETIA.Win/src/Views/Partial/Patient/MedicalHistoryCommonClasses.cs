/*
 * Declares two plain classes of settable string properties that pair identifiers with display
 * names; they have no logic or validation, and unset properties stay null.
 */
namespace EVVETIA.Win.Views.Partial.Patient
{
    public class MedicalHistoryClient
    {
        public string ClientId { get; set; }
        public string PatientId { get; set; }
        public string ClientName { get; set; }
        public string PatientName { get; set; }
    }

    public class MedicalHistoryReferringVet
    {
        public string ReferringVetID { get; set; }
        public string ReferringName { get; set; }
    }
}
