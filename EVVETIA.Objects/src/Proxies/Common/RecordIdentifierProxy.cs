/*
 * Audit fields shared by records such as notes and files: the deletion flag, the creator and
 * modifier with their names, and both timestamps.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common
{
    public class RecordIdentifierProxy
    {
        public bool IsDeleted { get; set; }

        public DateTime CreatedDate { get; set; }

        public Guid CreatedBy{ get; set; }

        public Guid ModifiedBy { get; set; }

        public DateTime ModifiedDate { get; set; }

        public string CreatedByName { get; set; }

        public string ModifiedByName { get; set; }
    }
}
