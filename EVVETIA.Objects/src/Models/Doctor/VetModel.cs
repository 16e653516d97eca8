using EVVETIA.Objects.Models.User;
using System;

namespace EVVETIA.Objects.Models.Doctor
{
    /// <summary>
    /// A vet (referring or practice) as the Doctor service returns it for one vet.
    /// </summary>
    public class VetModel
    {
        public Guid ID { get; set; }
        public Guid UserID { get; set; }
        public Guid ContactID { get; set; }
        public ContactModel Contact { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Guid PracticeID { get; set; }
        public string PracticeName { get; set; }
        public Guid ReferringVet_PracticeID { get; set; }
        public string ReferringVetPracticeName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// A referring vet (true) or one of the practice's own vets.
        /// </summary>
        public bool IsReferring { get; set; }
        public bool IsSharedEmail { get; set; }
        /// <summary>
        /// When the welcome e-mail was last sent; DateTime.MinValue when never.
        /// </summary>
        public DateTime IsEmailSentDate { get; set; }
    }
}
