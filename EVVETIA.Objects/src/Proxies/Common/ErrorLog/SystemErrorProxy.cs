/*
 * Carries one logged error as strings, including the log date and the inner exception's stack
 * trace.
 */
namespace EVVETIA.Objects.Proxies.Common.ErrorLog
{
    public class SystemErrorProxy
    {
        public string LogDate { get; set; }

        public string Message { get; set; }

        public string Source { get; set; }

        public string StackTrace { get; set; }

        public string InnerExceptionStackTrace { get; set; }

        public string HelpLink { get; set; }
    }
}
