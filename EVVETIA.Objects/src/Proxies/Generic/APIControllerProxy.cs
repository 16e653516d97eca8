/*
 * Names the API controller, action and HTTP method to call, together with the action's data.
 */
namespace EVVETIA.Objects.Proxies.Generic
{
    public class APIControllerProxy
    {
        public string ControllerName { get; set; }

        public string ActionName { get; set; }

        public string Method { get; set; }

        public ActionData ActionParams { get; set; }
    }
}
