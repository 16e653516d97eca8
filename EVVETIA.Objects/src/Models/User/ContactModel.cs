using System;

namespace EVVETIA.Objects.Models.User
{
    /// <summary>
    /// Address and phone details of a person or practice. StateID and CountryID are master list
    /// ids; OtherState and OtherCountry hold names not in those lists.
    /// </summary>
    public class ContactModel : BaseClass
    {
        public Guid ID { get; set; }

        public string Email { get; set; }

        public string PrimaryPhone { get; set; }

        public string AlternatePhone { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string Zip { get; set; }

        /// <summary>
        /// State name as shown.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Country name as shown.
        /// </summary>
        public string Country { get; set; }

        public int? StateID { get; set; }

        public string OtherState { get; set; }

        public int? CountryID { get; set; }

        public string OtherCountry { get; set; }
    }
}
