/*
 * Holds one user's stored login details for an import connection: a server name, integer
 * authentication and import type codes, a login name and a password, plus audit fields and a
 * deleted flag; it has no behavior.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class ImproMedLoginDetailsModel
    {
        public Guid ID { get; set; }
        public Guid UserID { get; set; }
        public int ImportType { get; set; }
        public string ServerName { get; set; }
        public int AuthenticationType { get; set; }
        public string LoginName { get; set; }
        public string LoginPassword { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }
        public bool IsDeleted { get; set; }
    }
}
