/*
 * Identifies the caller by installation id and subdomain.
 */
namespace EVVETIA.Objects.Proxies.Generic
{
    public class APIIdentifierProxy
    {
        public int InstallationID { get; set; }

        public string SubDomain { get; set; }
    }
}
