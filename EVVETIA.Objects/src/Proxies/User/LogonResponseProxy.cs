/*
 * Pairs a ResponseProxy with a LogonModel user for a logon reply.
 */
using EVVETIA.Objects.Models.User;

namespace EVVETIA.Objects.Proxies.User
{
    public class LogonResponseProxy
    {
        public ResponseProxy Response { get; set; }
        public LogonModel User { get; set; }
    }
}
