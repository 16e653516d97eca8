/*
 * Holds one client of the practice as a plain data record: title and name parts, the linked user
 * and contact records, and an alert note with its display flag.
 */
using EVVETIA.Objects.Models.User;
using System;

namespace EVVETIA.Objects.Models.Client
{
    /// <summary>
    /// A client (animal owner) of the practice.
    /// </summary>
    public class ClientModel : BaseClass
    {
        public Guid ID { get; set; }

        public Guid UserID { get; set; }

        public string Title { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public Guid ContactID { get; set; }

        public ContactModel Contact { get; set; }

        /// <summary>
        /// Free-text alert about the client, paired with the IsClientDisplayAlert flag below.
        /// </summary>
        public string ClientAlert { get; set; }

        public bool IsClientDisplayAlert { get; set; }
    }
}
