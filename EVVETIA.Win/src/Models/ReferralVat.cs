using System;
using System.Windows;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One referring vet as the referring vet list shows it (a tile) and hands it to the add/edit
    /// screen; built from the Doctor service's VetModel.
    /// </summary>
    public class ReferralVat
    {
        public Guid VetID { get; set; }
        public Guid UserID { get; set; }
        /// <summary>
        /// Same value as UserID; the list fills both.
        /// </summary>
        public Guid UserId { get; set; }
        public Guid ContactID { get; set; }
        public Guid PracticeID { get; set; }
        public Guid ReferringVet_PracticeID { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        /// <summary>
        /// First and last name with one space between them, e.g. "Anna Smith"; a missing part
        /// leaves no extra space.
        /// </summary>
        public string FullName
        {
            get { return ((FirstName ?? string.Empty).Trim() + " " + (LastName ?? string.Empty).Trim()).Trim(); }
        }

        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public int? StateID { get; set; }
        public string Country { get; set; }
        public int? CountryID { get; set; }
        public string PostalCode { get; set; }
        public string EmailAddress { get; set; }
        public string PrimaryPhoneNumber { get; set; }
        public string AltPhoneNumber { get; set; }
        public string PracticeName { get; set; }
        public string ReferringVetPracticeName { get; set; }
        public bool IsSharedEmail { get; set; }
        /// <summary>
        /// When the welcome e-mail was last sent; DateTime.MinValue when never.
        /// </summary>
        public DateTime IsEmailSentDate { get; set; }
        public string EmailText { get; set; }
        /// <summary>
        /// Tile image path.
        /// </summary>
        public string image { get; set; }
        public bool IsViewOnly { get; set; }

        #region Tile buttons
        public Visibility IsDelete { get; set; }
        public Visibility IsEdit { get; set; }
        public Visibility IsReport { get; set; }
        public Visibility IsShowActive { get; set; }
        public Visibility IsShowDeActive { get; set; }
        #endregion
    }
}
