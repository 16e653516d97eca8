using System;
using System.Windows;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One owner (client) as the owner list shows it (a tile) and hands it to the add/edit screen;
    /// built from the Client service's ClientModel.
    /// </summary>
    public class Owner
    {
        public Guid ID { get; set; }
        public Guid UserID { get; set; }
        public Guid ContactID { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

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
        public string ClientAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }
        /// <summary>
        /// Welcome e-mail line shown beside the reset-password option.
        /// </summary>
        public string EmailText { get; set; }
        public bool IsViewOnly { get; set; }

        #region Buttons of the add/edit screen
        public Visibility IsAdd { get; set; }
        public Visibility IsEdit { get; set; }
        #endregion
    }
}
