/*
 * Carries one patient between the patient service and the screens as plain settable properties,
 * grouped into the patient, the owning client, the referring vet and one medical history row.
 * FormattedDOB is the only member here with its own getter, and it reads DOB back, so the class
 * keeps no logic of its own.
 */
using System;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// A patient (animal) of the practice with its owner's and referring vet's details; medical
    /// history lists also fill the Note* and Record* members, one row per record.
    /// </summary>
    public class PatientModel : BaseClass
    {
        public Guid ID { get; set; }
        public string PatientName { get; set; }
        public string PatientCode { get; set; }
        // Read by the audit log report's patient header.
        public string ClientSurName { get; set; }
        public string VetName { get; set; }
        public string Title { get; set; }
        public int SpeciesID { get; set; }
        public int SpeciesCode { get; set; }
        public string Species { get; set; }
        public string Breed { get; set; }
        public string Color { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// This DateTime is not nullable, so a patient with no date of birth set reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DOB { get; set; }
        /// <summary>
        /// Returns DOB unchanged, with no conversion. It has no setter, so a new date must be
        /// written to DOB.
        /// </summary>
        public DateTime FormattedDOB { get { return DOB; } }
        public string DentitionType { get; set; }
        /// <summary>
        /// This holds the number alone. UOM says which unit it is in, so converting the weight
        /// means changing both.
        /// </summary>
        public decimal BodyWeight { get; set; }
        public Guid BodyWeightID { get; set; }
        /// <summary>
        /// Weight unit, a WeightUOM value.
        /// </summary>
        public int UOM { get; set; }
        public string Location { get; set; }
        public string Alert { get; set; }
        public bool IsDisplayAlert { get; set; }
        public bool IsLocked { get; set; }
        public Guid VetID { get; set; }
        public Guid DefaultVet { get; set; }

        #region Client
        public Guid ClientID { get; set; }
        public string ClientName { get; set; }
        public string ClientLastName { get; set; }
        public string ClientEmail { get; set; }
        public string ClientAddress1 { get; set; }
        public string ClientAddress2 { get; set; }
        public string ClientAddress3 { get; set; }
        public string PhoneNumber { get; set; }
        public string AlternatePhone { get; set; }
        public string ClientAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }
        #endregion

        #region Referring vet
        /// <summary>
        /// The referring vet's id as a Guid, unlike the text fields beside it; it reads as
        /// Guid.Empty when unset.
        /// </summary>
        public Guid ReferringVet { get; set; }
        public string ReferringVetName { get; set; }
        public string ReferringVetEmail { get; set; }
        public string ReferringVetPhone { get; set; }
        public string ReferringVetPractice { get; set; }
        public string ReferringVetPracticeName { get; set; }
        public string ReferringVetAddress1 { get; set; }
        public string ReferringVetAddress2 { get; set; }
        public string ReferringVetAddress3 { get; set; }
        #endregion

        #region Medical history row
        /// <summary>
        /// Unless a history list sets them, these keep their defaults: Guid.Empty for the ids, null
        /// for the strings and DateTime.MinValue for the dates.
        /// </summary>
        public Guid RecordID { get; set; }
        public Guid NoteID { get; set; }
        /// <summary>
        /// The record's NoteType name, e.g. "AnnotatedClientEducation".
        /// </summary>
        public string NoteType { get; set; }
        public string NoteDisplayName { get; set; }
        public DateTime NoteDate { get; set; }
        public string Notes { get; set; }
        public DateTime ModifiedDate { get; set; }
        #endregion
    }
}
