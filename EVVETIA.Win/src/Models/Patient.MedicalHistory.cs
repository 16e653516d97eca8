using System;
using System.Windows;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The members the medical history screen fills: one row of a patient's history (a record of
    /// some type with its note, date and the row's buttons), or one patient of a client with the
    /// client's and the referring vet's details.
    /// </summary>
    public partial class Patient
    {
        #region Patient
        public Guid ID { get; set; }
        public string PatientName { get; set; }
        /// <summary>
        /// The patient's name followed by its code when it has one, e.g. "Rex P-12".
        /// </summary>
        public string PatientNameWithCode { get; set; }
        public string PatientCode { get; set; }
        public int Species { get; set; }
        public string SpeciesName { get; set; }
        public string Breed { get; set; }
        public string Color { get; set; }
        public string Sex { get; set; }
        public DateTime DOB { get; set; }
        public string PatientAgeYearsMonth { get; set; }
        public string BodyWeight { get; set; }
        public Guid BodyWeightID { get; set; }
        public int UOM { get; set; }
        /// <summary>
        /// The body weight with its unit, e.g. "12.5 lbs".
        /// </summary>
        public string Weight { get; set; }
        public string Unit { get; set; }
        public string Location { get; set; }
        public string Alert { get; set; }
        public bool IsDisplayAlert { get; set; }
        public string image { get; set; }
        public Guid DefaultVetId { get; set; }
        #endregion

        #region Client
        public Guid clientID { get; set; }
        public string clientName { get; set; }
        public string ClientEmail { get; set; }
        public string ClientAddress1 { get; set; }
        public string ClientAddress2 { get; set; }
        public string ClientAddress3 { get; set; }
        public string PhoneNumber { get; set; }
        public string AlternatePhone { get; set; }
        public string ClientAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }
        public Visibility IsExclamationForClient { get; set; }
        public Visibility IsExclamationForPatient { get; set; }
        #endregion

        #region Referring vet
        public Guid referringVet { get; set; }
        public string ReferringVetName { get; set; }
        public string ReferringVetPracticeName { get; set; }
        public string ReferringVetPhone { get; set; }
        public string ReferringVetEmail { get; set; }
        public string ReferringVetAddress1 { get; set; }
        public string ReferringVetAddress2 { get; set; }
        public string ReferringVetAddress3 { get; set; }
        #endregion

        #region History record
        public Guid RecordID { get; set; }
        public Guid NoteID { get; set; }
        /// <summary>
        /// The record's kind as the service names it, e.g. "Recheck", "DentalChart".
        /// </summary>
        public string NoteType { get; set; }
        /// <summary>
        /// The record's kind as shown to the user.
        /// </summary>
        public string RecordType { get; set; }
        public DateTime NoteDate { get; set; }
        public string Notes { get; set; }
        public DateTime ModifiedDate { get; set; }
        public Guid VetID { get; set; }
        public bool IsLocked { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>
        /// NoteDate in the signed-in user's date format (from the application property
        /// "UserSetting"); in the MM-dd-yyyy form when no format is set.
        /// </summary>
        public string CommonFormatedNoteDate
        {
            get
            {
                var setting = Application.Current != null ? Application.Current.Properties["UserSetting"] as UserSetting : null;
                string format = setting != null && !string.IsNullOrEmpty(setting.DateFormat) ? setting.DateFormat : "MM-dd-yyyy";
                return NoteDate.ToString(format);
            }
        }

        // The row's buttons, shown or hidden by the user's rights on the record's screen.
        public Visibility IsView { get; set; }
        public Visibility IsEdit { get; set; }
        public Visibility IsDelete { get; set; }
        public Visibility IsReport { get; set; }
        public Visibility IsExcel { get; set; }
        #endregion
    }
}
