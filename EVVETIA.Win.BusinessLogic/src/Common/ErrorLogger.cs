/*
 * Reports an exception to a remote service by posting it as JSON to the public log-exception route
 * and returning the ResponseProxy it yields.
 */
using System;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Win.BusinessLogic.Controller;

namespace EVVETIA.Win.BusinessLogic.Controller.Common
{
    public class ErrorLogger : BaseController
    {
        public ErrorLogger() : base(null)
        {

        }

        public ResponseProxy LogException(Exception ex)
        {
            // The request is tagged with the organization-web source identifier.
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Public.LOG_EXCEPTION, ex, SourceIdenfifier.ORGANIZATION_WEB);
        }
    }
}
