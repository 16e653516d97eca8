/*
 * Blocking wrappers that let synchronous callers make JSON GET and POST requests, file uploads and
 * file downloads through RequestHelper. Each public method either forwards to another overload
 * with defaults filled in (the Portal source, the current subdomain), or it builds a new
 * RequestHelper for a subdomain and time zone. It runs that helper's async call inside Task.Run,
 * hands the task to TaskHelper.RunTaskSynchronously, then returns whatever the lambda stored in a
 * captured local. Every worker except the subdomain-less string[] GET catches exceptions, logs
 * them through Logger and returns null. The class holds no fields, so calls share no state beyond
 * EVVETIAHelper.CurrentSubDomain.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Common;
using System.Threading.Tasks;
using System;
using EVVETIA.Objects.Proxies.Common.Files;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using EVVETIA.Objects.Proxies.Charts;
using Newtonsoft.Json;
using System.Dynamic;
using Newtonsoft.Json.Serialization;

namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// The class constraint makes default(T) null, which is what callers get back when a request
    /// throws and the exception is logged; the file methods ignore T and choose their own
    /// RequestHelper type argument.
    /// </summary>
    public static class APIHelper<T> where T : class
    {
        /// <summary>
        /// Send haeders: PORTAL (deafult)
        /// </summary>
        public static T GetJsonAsync(string[] routeData, string[] urlParams = null, string timezoneID = null)
        {
            // A string[] argument binds at compile time to the string[] overload without a
            // subdomain, which reads the current subdomain itself and has no try/catch of its own.
            return GetJsonAsync(routeData, SourceIdenfifier.Portal, urlParams, timezoneID: timezoneID);
        }

        public static T GetJsonAsync(string subdomain, string[] routeData, string[] urlParams = null, string timezoneID = null)
        {
            // Binds to the string[] overload that takes an explicit subdomain, which logs
            // exceptions and returns null.
            return GetJsonAsync(subdomain, routeData, SourceIdenfifier.Portal, urlParams, timezoneID: timezoneID);
        }

        public static T GetJsonAsync(string[] routeData, object[] urlParams, string timezoneID = null)
        {
            // An object[] does not convert to string[], so this binds to the dynamic-parameter
            // overload, which then casts the array to object and uses the current subdomain.
            return GetJsonAsync(routeData, SourceIdenfifier.Portal, urlParams, timezoneID: timezoneID);
        }

        public static T GetJsonAsync(string[] routeData, dynamic urlParams)
        {
            // Because urlParams is dynamic, the overload is chosen at run time from its actual
            // type: a string[] goes to the string[] overload, and any other object goes to the
            // dynamic one.
            return GetJsonAsync(routeData, SourceIdenfifier.Portal, urlParams);
        }
        public static T GetJsonAsync(string subdomain, string[] routeData, dynamic urlParams, string timezoneID = null)
        {
            // Dispatched at run time as well: a string[] reaches the public string[] overload with
            // the subdomain, and other values reach the private dynamic overload.
            return GetJsonAsync(subdomain, routeData, SourceIdenfifier.Portal, urlParams, timezoneID);
        }
               
        public static T PostJsonAsync(string[] routeData, object data, string timezoneID = null)
        {
            // Uses the Portal identifier, no base URL and SourceIdenfifier.None for client info.
            return PostJsonAsync(routeData, data, SourceIdenfifier.Portal,null,SourceIdenfifier.None, timezoneID: timezoneID);
        }
        public static T GetJsonAsync(string[] routeData, SourceIdenfifier source, string[] urlParams = null, string timezoneID = null)
        {
            var result = (T)default;
            // Read on the calling thread before Task.Run starts, so the request uses the value
            // current at call time rather than one read inside the pool task.
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            // The second argument is true when the subdomain is null, empty or whitespace; what
            // that changes is up to TaskHelper.
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                // There is no try/catch here, so an exception from the request stays in the task
                // handed to RunTaskSynchronously instead of being logged and turned into null.
                result = await new RequestHelper<T>(subdomain, timezoneID).GetJsonAsync(routeData, source, urlParams);
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static T GetJsonAsync(string subdomain, string[] routeData, SourceIdenfifier source, string[] urlParams = null, string timezoneID = null)
        {
            var result = (T)default;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    result = await new RequestHelper<T>(subdomain, timezoneID).GetJsonAsync(routeData, source, urlParams);
                }
                catch(Exception ex)
                {
                    // The exception is swallowed after logging, and result keeps its null default.
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static T GetJsonAsync(string[] routeData, SourceIdenfifier source, dynamic urlParams, string timezoneID = null)
        {
            // Casting to object makes this call bind statically to the private overload, so even a
            // string[] passed as dynamic is not rerouted to the string[] overload.
            return GetJsonAsync(EVVETIAHelper.CurrentSubDomain, routeData, source, (object)urlParams, timezoneID);
        }

        private static T GetJsonAsync(string subdomain, string[] routeData, SourceIdenfifier source, dynamic urlParams, string timezoneID)
        {
            var result = (T)default;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // urlParams is dynamic, so this call is bound at run time; it is also the only
                    // worker that passes timezoneID to the request method as well as to the
                    // constructor.
                    result = await new RequestHelper<T>(subdomain, timezoneID).GetJsonAsync(routeData, source, urlParams, timezoneID);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static T PostJsonAsync(string[] routeData, object data, SourceIdenfifier identifier, string baseUrl = null, SourceIdenfifier sendClientInfo = SourceIdenfifier.None, string timezoneID = null)
        {
            var result = (T)default;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // The subdomain captured before the task started is passed along even if it is
                    // blank.
                    result = await new RequestHelper<T>(subdomain, timezoneID).PostJsonAsync(routeData, data, identifier, baseUrl, sendClientInfo);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }),string.IsNullOrWhiteSpace(subdomain));

           return result;
        }
        public static T PostJsonAsync(string subdomain,string[] routeData, object data, SourceIdenfifier identifier, string baseUrl = null, SourceIdenfifier sendClientInfo = SourceIdenfifier.None, string timezoneID = null)
        {
            var result = (T)default;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // The caller's subdomain is used as given, with no fallback to
                    // EVVETIAHelper.CurrentSubDomain.
                    result = await new RequestHelper<T>(subdomain, timezoneID).PostJsonAsync(routeData, data, identifier, baseUrl, sendClientInfo);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static List<FileResultProxy> PostFilesAsync(string[] routeData, List<FileProxy> files, SourceIdenfifier identifier, string timezoneID = null)
        {
            List<FileResultProxy> result = null;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // The helper is typed to the upload result list, independent of the class's T.
                    result = await new RequestHelper<List<FileResultProxy>>(subdomain, timezoneID).PostFilesAsync(routeData, files, identifier);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static List<FileResultProxy> PostFilesAsync(string[] routeData, PatientReportProxy data, SourceIdenfifier identifier, string timezoneID = null)
        {
            List<FileResultProxy> result = null;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // Same flow as the list upload, but it sends a single PatientReportProxy.
                    result = await new RequestHelper<List<FileResultProxy>>(subdomain, timezoneID).PostFilesAsync(routeData, data, identifier);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return result;
        }

        public static Stream GetFileAsync(string[] routeData, SourceIdenfifier identifier, string timezoneID = null)
        {
            Stream receiveStream = null;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // receiveStream stays null if the download throws, so callers must check for
                    // null before reading.
                    receiveStream = await new RequestHelper<Stream>(subdomain, timezoneID).GetFileAsync(routeData, identifier);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return receiveStream;
        }
        public static Stream GetFileAsync(string[] routeData, SourceIdenfifier identifier, object data, string timezoneID = null)
        {
            Stream receiveStream = null;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // The object data comes before the identifier here, which selects a different
                    // RequestHelper.GetFileAsync overload from the ExpandoObject variant below.
                    receiveStream = await new RequestHelper<HttpResponseMessage>(subdomain, timezoneID).GetFileAsync(routeData, data, identifier);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return receiveStream;
        }
        public static Stream GetFileAsync(string[] routeData, SourceIdenfifier identifier, ExpandoObject data, string timezoneID = null)
        {
            Stream receiveStream = null;
            var subdomain = EVVETIAHelper.CurrentSubDomain;
            TaskHelper.RunTaskSynchronously(Task.Run(async () =>
            {
                try
                {
                    // For an ExpandoObject, the identifier comes before the data; the result is
                    // still exposed to the caller only as a Stream.
                    receiveStream = await new RequestHelper<HttpResponseMessage>(subdomain, timezoneID).GetFileAsync(routeData, identifier, data);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }), string.IsNullOrWhiteSpace(subdomain));

            return receiveStream;
        }
    }
}
