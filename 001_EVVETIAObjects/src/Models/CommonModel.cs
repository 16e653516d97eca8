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

        public Guid PatientID { get; set; }

        public string PatientName { get; set; }
    }
}
