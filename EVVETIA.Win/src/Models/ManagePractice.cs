using System;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One practice as the practice list and the practice form show it: the practice's own fields
    /// and its contact details flattened into one row.
    /// </summary>
    public class ManagePractice
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public Guid ContactID { get; set; }
        public Guid LogoFileID { get; set; }

        /// <summary>
        /// Both address lines joined with a space.
        /// </summary>
        public string Address { get; set; }
        public int? StateID { get; set; }
        public int? CountryID { get; set; }

        /// <summary>
        /// The typed state, where the country has no state list.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// The typed country, where Other was chosen.
        /// </summary>
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string EmailAddress { get; set; }
        public string PrimaryPhoneNumber { get; set; }
        public string AltPhoneNumber { get; set; }
    }
}
