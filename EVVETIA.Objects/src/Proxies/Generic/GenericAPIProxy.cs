/*
 * Bundles a caller identifier and a controller call with a redirect flag for a generic API
 * request.
 */
using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Proxies.Generic
{
    public class GenericAPIProxy
    {
        public bool IsRedirect { get; set; }

        public APIIdentifierProxy Identifier { get; set; }

        public APIControllerProxy Controller { get; set; }
    }
}
