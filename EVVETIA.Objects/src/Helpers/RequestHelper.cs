using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// HTTP client of the practice web API, used by APIHelper.
    /// Address: {EVVETIAServiceApiBaseUri}/{module}/{controller}/{action} (a ServiceRouteData
    /// triple), then string[] parameters as further path segments, or the simple values (text,
    /// numbers, dates, Guids, enums and lists of them) of an object or ExpandoObject as a query
    /// string.
    /// Headers: X-Subdomain (when known), X-Source (SourceIdenfifier name), X-TimeZone (Windows
    /// time zone id, the caller's or the local one), X-Client (when client info is asked for).
    /// Bodies are JSON (Newtonsoft), files go as multipart/form-data. A 2xx answer is read as JSON
    /// into T; any other status gives null. Network failures are thrown to the caller.
    /// </summary>
    public class RequestHelper<T> where T : class
    {
        public const string SubdomainHeader = "X-Subdomain";
        public const string SourceHeader = "X-Source";
        public const string TimeZoneHeader = "X-TimeZone";
        public const string ClientHeader = "X-Client";
        public const string ClientVersionHeader = "X-Client-Version";

        /// <summary>
        /// One client for the process, as HttpClient is meant to be shared.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };

        private readonly string _subdomain;
        private readonly string _timezoneID;

        public RequestHelper(string subdomain, string timezoneID = null)
        {
            _subdomain = subdomain;
            _timezoneID = timezoneID;
        }

        #region JSON

        /// <summary>
        /// GET; urlParams are appended as path segments.
        /// </summary>
        public Task<T> GetJsonAsync(string[] routeData, SourceIdenfifier source, string[] urlParams, string timezoneID = null)
        {
            string url = BuildUrl(null, routeData, urlParams, null);
            return SendJsonAsync(HttpMethod.Get, url, null, source, SourceIdenfifier.None, timezoneID);
        }

        /// <summary>
        /// GET; an object[] is appended as path segments, any other object (ExpandoObject,
        /// dictionary, plain object) gives a query string of its values.
        /// </summary>
        public Task<T> GetJsonAsync(string[] routeData, SourceIdenfifier source, object urlParams, string timezoneID = null)
        {
            string url;
            var segments = urlParams as object[];
            if (segments != null)
            {
                url = BuildUrl(null, routeData, segments.Select(ToInvariantString).ToArray(), null);
            }
            else
            {
                url = BuildUrl(null, routeData, null, urlParams);
            }
            return SendJsonAsync(HttpMethod.Get, url, null, source, SourceIdenfifier.None, timezoneID);
        }

        /// <summary>
        /// POST of data as JSON. baseUrl, when given, replaces EVVETIAServiceApiBaseUri; when
        /// sendClientInfo is not None it is sent as X-Client with the program's version.
        /// </summary>
        public Task<T> PostJsonAsync(string[] routeData, object data, SourceIdenfifier identifier, string baseUrl = null, SourceIdenfifier sendClientInfo = SourceIdenfifier.None)
        {
            string url = BuildUrl(baseUrl, routeData, null, null);
            return SendJsonAsync(HttpMethod.Post, url, data, identifier, sendClientInfo, null);
        }

        #endregion

        #region Files

        /// <summary>
        /// multipart/form-data POST: part "data" holds the file list as JSON, and each file that
        /// exists goes as a part "files" named by its FileName. Path is the file itself, or (as
        /// most callers give it) its folder, with the name in FileName.
        /// </summary>
        public Task<T> PostFilesAsync(string[] routeData, List<FileProxy> files, SourceIdenfifier identifier)
        {
            return PostMultipartAsync(routeData, files, files, identifier);
        }

        /// <summary>
        /// As above, with the whole report (patient, chart, type, signature) as part "data".
        /// </summary>
        public Task<T> PostFilesAsync(string[] routeData, PatientReportProxy data, SourceIdenfifier identifier)
        {
            return PostMultipartAsync(routeData, data, data != null ? data.Files : null, identifier);
        }

        /// <summary>
        /// GET of a file; the caller owns the returned stream. Null when the answer is not 2xx.
        /// </summary>
        public Task<Stream> GetFileAsync(string[] routeData, SourceIdenfifier identifier)
        {
            string url = BuildUrl(null, routeData, null, null);
            return SendForStreamAsync(HttpMethod.Get, url, null, identifier);
        }

        /// <summary>
        /// POST of data as JSON (a request naming the files), answered by the file content.
        /// </summary>
        public Task<Stream> GetFileAsync(string[] routeData, object data, SourceIdenfifier identifier)
        {
            string url = BuildUrl(null, routeData, null, null);
            return SendForStreamAsync(HttpMethod.Post, url, data, identifier);
        }

        /// <summary>
        /// GET of a file with the values of data as the query string.
        /// </summary>
        public Task<Stream> GetFileAsync(string[] routeData, SourceIdenfifier identifier, ExpandoObject data)
        {
            string url = BuildUrl(null, routeData, null, data);
            return SendForStreamAsync(HttpMethod.Get, url, null, identifier);
        }

        #endregion

        #region Transport

        private async Task<T> SendJsonAsync(HttpMethod method, string url, object body, SourceIdenfifier source, SourceIdenfifier clientInfo, string timezoneID)
        {
            using (var request = CreateRequest(method, url, source, clientInfo, timezoneID))
            {
                if (body != null || method == HttpMethod.Post)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    return await ReadJsonAsync(response, url).ConfigureAwait(false);
                }
            }
        }

        private async Task<T> PostMultipartAsync(string[] routeData, object metadata, List<FileProxy> files, SourceIdenfifier identifier)
        {
            string url = BuildUrl(null, routeData, null, null);
            var openStreams = new List<Stream>();
            try
            {
                using (var request = CreateRequest(HttpMethod.Post, url, identifier, SourceIdenfifier.None, null))
                using (var content = new MultipartFormDataContent())
                {
                    content.Add(new StringContent(JsonConvert.SerializeObject(metadata), Encoding.UTF8, "application/json"), "data");

                    if (files != null)
                    {
                        foreach (var file in files.Where(f => LocalPath(f) != null))
                        {
                            var stream = File.OpenRead(LocalPath(file));
                            openStreams.Add(stream);
                            var part = new StreamContent(stream);
                            part.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(file.Type) || !file.Type.Contains("/") ? "application/octet-stream" : file.Type);
                            string fileName = !string.IsNullOrEmpty(file.FileName) ? file.FileName : Path.GetFileName(file.Path);
                            content.Add(part, "files", fileName);
                        }
                    }

                    request.Content = content;
                    using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                    {
                        return await ReadJsonAsync(response, url).ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                openStreams.ForEach(s => s.Dispose());
            }
        }

        /// <summary>
        /// Where a FileProxy's file is: Path itself, else FileName in the folder Path; null when
        /// neither exists.
        /// </summary>
        private static string LocalPath(FileProxy file)
        {
            if (file == null || string.IsNullOrEmpty(file.Path))
            {
                return null;
            }
            if (File.Exists(file.Path))
            {
                return file.Path;
            }
            string inFolder = string.IsNullOrEmpty(file.FileName) ? null : Path.Combine(file.Path, file.FileName);
            return inFolder != null && File.Exists(inFolder) ? inFolder : null;
        }

        private async Task<Stream> SendForStreamAsync(HttpMethod method, string url, object body, SourceIdenfifier source)
        {
            using (var request = CreateRequest(method, url, source, SourceIdenfifier.None, null))
            {
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Logger.Log(string.Format("{0} {1} answered {2}", method, url, (int)response.StatusCode));
                        return null;
                    }

                    // Copied so the caller's stream outlives the response.
                    var copy = new MemoryStream();
                    await response.Content.CopyToAsync(copy).ConfigureAwait(false);
                    copy.Position = 0;
                    return copy;
                }
            }
        }

        private HttpRequestMessage CreateRequest(HttpMethod method, string url, SourceIdenfifier source, SourceIdenfifier clientInfo, string timezoneID)
        {
            var request = new HttpRequestMessage(method, url);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (!string.IsNullOrWhiteSpace(_subdomain))
            {
                request.Headers.Add(SubdomainHeader, _subdomain);
            }
            request.Headers.Add(SourceHeader, source.ToString());

            string zone = !string.IsNullOrWhiteSpace(timezoneID) ? timezoneID
                : !string.IsNullOrWhiteSpace(_timezoneID) ? _timezoneID
                : TimeZoneInfo.Local.Id;
            request.Headers.Add(TimeZoneHeader, zone);

            if (clientInfo != SourceIdenfifier.None)
            {
                request.Headers.Add(ClientHeader, clientInfo.ToString());
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    request.Headers.Add(ClientVersionHeader, entry.GetName().Version.ToString());
                }
            }

            return request;
        }

        private static async Task<T> ReadJsonAsync(HttpResponseMessage response, string url)
        {
            if (!response.IsSuccessStatusCode)
            {
                Logger.Log(string.Format("{0} {1} answered {2}", response.RequestMessage != null ? response.RequestMessage.Method.ToString() : string.Empty, url, (int)response.StatusCode));
                return null;
            }

            string json = response.Content != null ? await response.Content.ReadAsStringAsync().ConfigureAwait(false) : null;
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            if (typeof(T) == typeof(string))
            {
                // A JSON string is unquoted; anything else is handed over as it came.
                return (json.TrimStart().StartsWith("\"") ? JsonConvert.DeserializeObject<string>(json) : json) as T;
            }

            return JsonConvert.DeserializeObject<T>(json);
        }

        #endregion

        #region Address

        /// <summary>
        /// {base}{EVVETIAHelper.FormulateUrl(routeData)}[/{segment}...][?name=value&amp;...].
        /// </summary>
        private static string BuildUrl(string baseUrl, string[] routeData, string[] segments, object query)
        {
            string root = !string.IsNullOrWhiteSpace(baseUrl) ? baseUrl : ConfigurationManager.AppSettings["EVVETIAServiceApiBaseUri"];
            if (string.IsNullOrWhiteSpace(root))
            {
                throw new ConfigurationErrorsException("appSetting EVVETIAServiceApiBaseUri is not set.");
            }

            var url = new StringBuilder(root.TrimEnd('/'));
            url.Append(EVVETIAHelper.FormulateUrl(routeData, SourceIdenfifier.None));

            if (segments != null)
            {
                foreach (string segment in segments)
                {
                    url.Append('/').Append(Uri.EscapeDataString(segment ?? string.Empty));
                }
            }

            var pairs = ToQueryPairs(query);
            if (pairs.Count > 0)
            {
                url.Append('?').Append(string.Join("&", pairs.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty))));
            }

            return url.ToString();
        }

        /// <summary>
        /// Name/value pairs of an ExpandoObject or dictionary, or of the public properties of any
        /// other object. A list value repeats its name once per item; null values and nested
        /// objects are left out.
        /// </summary>
        private static List<KeyValuePair<string, string>> ToQueryPairs(object query)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            if (query == null)
            {
                return pairs;
            }

            IEnumerable<KeyValuePair<string, object>> values;
            var map = query as IDictionary<string, object>;
            if (map != null)
            {
                values = map;
            }
            else if (query is IDictionary)
            {
                values = ((IDictionary)query).Keys.Cast<object>()
                    .Select(k => new KeyValuePair<string, object>(Convert.ToString(k, CultureInfo.InvariantCulture), ((IDictionary)query)[k]));
            }
            else
            {
                // Only properties of simple types (or lists of them) are read, so getters that
                // build nested objects are never run.
                values = query.GetType().GetProperties()
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (IsSimple(p.PropertyType) || IsSimpleList(p.PropertyType)))
                    .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(query, null)));
            }

            foreach (var value in values)
            {
                if (value.Value == null)
                {
                    continue;
                }
                Type valueType = value.Value.GetType();
                if (!IsSimple(valueType) && !IsSimpleList(valueType))
                {
                    // Nested objects do not fit a query string; such data has to be posted.
                    continue;
                }
                var list = value.Value as IEnumerable;
                if (list != null && !(value.Value is string))
                {
                    foreach (object item in list)
                    {
                        pairs.Add(new KeyValuePair<string, string>(value.Key, ToInvariantString(item)));
                    }
                }
                else
                {
                    pairs.Add(new KeyValuePair<string, string>(value.Key, ToInvariantString(value.Value)));
                }
            }

            return pairs;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan);
        }

        private static bool IsSimpleList(Type type)
        {
            if (type == typeof(string))
            {
                return false;
            }
            if (type.IsArray)
            {
                return IsSimple(type.GetElementType());
            }
            var itemType = type.GetInterfaces().Concat(new[] { type })
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault();
            return itemType != null && IsSimple(itemType);
        }

        /// <summary>
        /// Dates as ISO 8601 (round trip), numbers in the invariant culture, enums by name.
        /// </summary>
        private static string ToInvariantString(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        #endregion
    }
}
