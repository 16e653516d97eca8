using System;

namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// A dropdown entry keyed by a Guid; client and patient lists also carry the name parts they
    /// are sorted and searched by.
    /// </summary>
    public class CommonModel
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string OrderbyName { get; set; }

        public string Title { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public Guid ClientID { get; set; }

        /// <summary>
        /// The patient's number as the user types it in a search ("12"), not a Guid.
        /// </summary>
        public string PatientID { get; set; }

        public string PatientName { get; set; }

        /// <summary>
        /// Referring vet and default (practice) vet of the client or patient; Guid.Empty when
        /// there is none. Role-limited searches keep only the rows of the user's own vet.
        /// </summary>
        public Guid ReferringVet { get; set; }

        public Guid DefaultVet { get; set; }

        /// <summary>
        /// Practice of a referring vet, searched alongside the vet's last name.
        /// </summary>
        public string PracticeName { get; set; }
    }
}
