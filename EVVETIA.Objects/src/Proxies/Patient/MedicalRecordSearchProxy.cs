/*
 * Holds search filters for medical records: user and vet IDs, free text, an inactive flag, record
 * type, the DigTypes and ProcTypes strings, species, sex, breed, and ranges of record dates, birth
 * dates and months. Date bounds are nullable, while the int fields read 0 when unset.
 */
using System;
namespace EVVETIA.Objects.Proxies.Patient
{
    public class MedicalRecordSearchProxy
    {
        public Guid clientUserId { get; set; }
        public string searchText { get; set; }
        public bool isInActive { get; set; }
        public Guid refVetId { get; set; }
        public Guid pracVetId { get; set; }
        public int RecordType { get; set; }
        public string DigTypes { get; set; }
        public string ProcTypes { get; set; }
        public int SpeciesTypeIDs { get; set; }
        public string Sex { get; set; }
        public string Breed { get; set; }
        public Nullable<DateTime> RecordStarDatet { get; set; }
        public Nullable<DateTime> RecordEndDate { get; set; }
        public Nullable<DateTime> DOBStart { get; set; }
        public Nullable<DateTime> DOBEnd { set; get; }
        public int StartMonth { set; get; }
        public int EndMonth { set; get; }
        public string Condition { set; get; }
    }
}
