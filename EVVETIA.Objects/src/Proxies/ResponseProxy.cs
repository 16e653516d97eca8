using System.Net;
using System.Web;

namespace EVVETIA.Objects.Proxies
{
    // Reusable Response Entity
    // This will be used along with all other entities(proxies)
    // and intended to carry API Response Data and one of FrontEnd and BackEnd message/response object
    // This can be used for both cases of returning data from API entities to UI forms.

    public class ResponseProxy
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The HTTP status is stored separately from the Status flag. Nothing here keeps the two in
        /// step, so each must be set on its own.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }
        public bool IsMsgAlertEnabled { get; set; }
        public int StatusID { get; set; }
        public object Data { get; set; }
        public object RecordData { get; set; }
    }
}
