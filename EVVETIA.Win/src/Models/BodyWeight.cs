using System;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// A body weight record as the record screens hand it on: the record's id.
    /// </summary>
    public class BodyWeight
    {
        public Guid ID { get; set; }
    }
}
