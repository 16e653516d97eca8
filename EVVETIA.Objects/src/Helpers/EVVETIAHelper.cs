using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Entities;
using EVVETIA.Objects.Entities.Templates;
using EVVETIA.Objects.Entities.Templates.Report;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// Shared helpers: the signed-in practice and user, date formatting, reflection, e-mail and
    /// the web API route of a ServiceRouteData triple.
    /// </summary>
    public static class EVVETIAHelper
    {
        /// <summary>
        /// Date format used until the practice's own setting is known.
        /// </summary>
        private const string DefaultDateFormat = "MM/dd/yyyy";

        private static readonly object _cacheLock = new object();
        private static GlobalCache _globalCache;
        private static bool _globalCacheLoaded;

        #region Signed-in practice and user

        /// <summary>
        /// Subdomain of the signed-in practice (application property "PracticeSubDomain"); null
        /// before sign-in.
        /// </summary>
        public static string CurrentSubDomain
        {
            get { return ApplicationStorage.Get("PracticeSubDomain") as string; }
        }

        /// <summary>
        /// The signed-in user, kept in the "UserSetting" application property; null before sign-in.
        /// </summary>
        public static LogonModel GetLoggedInUser()
        {
            var setting = ApplicationStorage.Get("UserSetting") as UserSetting;
            return setting != null ? setting.CurrentUser : null;
        }

        /// <summary>
        /// The practice's date format ("DateTimeFormate" property, else the user setting), or
        /// DefaultDateFormat.
        /// </summary>
        public static string GetPracticeSettingDateFormat()
        {
            string format = ApplicationStorage.Get("DateTimeFormate") as string;

            if (string.IsNullOrWhiteSpace(format))
            {
                var setting = ApplicationStorage.Get("UserSetting") as UserSetting;
                format = setting != null ? setting.DateFormat : null;
            }

            return string.IsNullOrWhiteSpace(format) ? DefaultDateFormat : format;
        }

        public static string GetFormattedDate(DateTime date)
        {
            return date.ToString(GetPracticeSettingDateFormat(), CultureInfo.InvariantCulture);
        }

        #endregion

        #region Templates

        /// <summary>
        /// Template lists read on first use from the configuration sections "templateResources"
        /// and "reportTemplateResources" (see TemplateResourceSectionHandler); null when neither
        /// section is configured. Can be replaced by the host.
        /// </summary>
        public static GlobalCache GlobalCache
        {
            get
            {
                lock (_cacheLock)
                {
                    if (!_globalCacheLoaded)
                    {
                        _globalCacheLoaded = true;
                        var templates = ConfigurationManager.GetSection("templateResources") as TemplateResource;
                        var reports = ConfigurationManager.GetSection("reportTemplateResources") as ReportTemplateResource;
                        if (templates != null || reports != null)
                        {
                            _globalCache = new GlobalCache { TemplateResource = templates, ReportTemplateResource = reports };
                        }
                    }
                    return _globalCache;
                }
            }
            set
            {
                lock (_cacheLock)
                {
                    _globalCache = value;
                    _globalCacheLoaded = true;
                }
            }
        }

        /// <summary>
        /// Value of a public property of data; a dotted name ("Contact.Email") walks nested
        /// objects. Null when data is null or a property is missing.
        /// </summary>
        public static object GetPropertyValue(object data, string propertyName)
        {
            if (data == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            object current = data;
            foreach (string part in propertyName.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }

                var dictionary = current as IDictionary<string, object>;
                if (dictionary != null)
                {
                    object value;
                    current = dictionary.TryGetValue(part, out value) ? value : null;
                    continue;
                }

                var property = current.GetType().GetProperty(part);
                if (property == null)
                {
                    return null;
                }
                current = property.GetValue(current, null);
            }

            return current;
        }

        #endregion

        #region Text

        /// <summary>
        /// Shortens text for display to at most length characters plus "...".
        /// </summary>
        public static string TextToHide(string text, int length)
        {
            if (string.IsNullOrEmpty(text) || length < 0 || text.Length <= length)
            {
                return text;
            }

            return text.Substring(0, length) + "...";
        }

        /// <summary>
        /// MD5 of the UTF-8 text as 32 lower-case hex digits; the form passwords are sent and
        /// stored in.
        /// </summary>
        public static string GetMD5HashData(string data)
        {
            if (data == null)
            {
                return null;
            }

            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(data));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        #endregion

        #region Machine

        /// <summary>
        /// Windows' MachineGuid (registry, HKLM\SOFTWARE\Microsoft\Cryptography); the machine
        /// name when it cannot be read.
        /// </summary>
        public static string GetMachineGuid()
        {
            try
            {
                using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    var value = key != null ? key.GetValue("MachineGuid") as string : null;
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
            }
            catch (Exception)
            {
            }

            return Environment.MachineName;
        }

        /// <summary>
        /// Physical address of the first network interface that is up and not a loopback, as
        /// twelve hex digits; empty when there is none.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                var nic = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .FirstOrDefault(n => n.GetPhysicalAddress().GetAddressBytes().Length > 0);

                return nic != null ? nic.GetPhysicalAddress().ToString() : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion

        #region Charts and routes

        /// <summary>
        /// The chart whose report a note of this type opens; ChartType.None when it has none.
        /// </summary>
        public static ChartType GetChartType(NoteType noteType)
        {
            switch (noteType)
            {
                case NoteType.BoneSoftTissueChart:
                    return ChartType.BoneSoftTissueChart;
                case NoteType.DentalChart:
                    return ChartType.DentalChart;
                case NoteType.OcclusalDentalChart:
                    return ChartType.OcclusalDentalChart;
                case NoteType.AnestheticChart:
                case NoteType.AnestheticMonitoringChart:
                    return ChartType.AnaestheticMonitoringChart;
                case NoteType.BoneandSoftTissueSummaryChart:
                    return ChartType.BoneSoftTissueChartSummary;
                case NoteType.DentalSummaryChart:
                    return ChartType.DentalChartSummary;
                case NoteType.AnnotatedClientEducation:
                    return ChartType.AnnotatedClientEducation;
                case NoteType.MedicalRecordsReport:
                    return ChartType.MedicalRecordsReport;
                default:
                    return ChartType.None;
            }
        }

        /// <summary>
        /// Path of a ServiceRouteData triple under the API base address: "/{module}/{controller}/{action}",
        /// each part URL-escaped. The source is not part of the path; RequestHelper sends it as a
        /// header.
        /// </summary>
        public static string FormulateUrl(string[] routeData, SourceIdenfifier source)
        {
            if (routeData == null || routeData.Length == 0)
            {
                throw new ArgumentException("A route needs [module, controller, action].", "routeData");
            }

            return "/" + string.Join("/", routeData.Select(p => Uri.EscapeDataString(p ?? string.Empty)));
        }

        #endregion

        #region E-mail

        /// <summary>
        /// Sends the e-mail through the SMTP server of the appSettings SMTPHost, SMTPPort,
        /// SMTPUserName, SMTPPassword and SMTPEnableSSL, from EmailFrom (else SMTPUserName).
        /// attachmentPaths are files attached as they are. False when nothing could be sent.
        /// </summary>
        public static bool SendEmail(Emailer emailer, IEnumerable<string> attachmentPaths)
        {
            if (emailer == null || emailer.ToList == null || emailer.ToList.Count == 0)
            {
                return false;
            }

            string host = ConfigurationManager.AppSettings["SMTPHost"];
            if (string.IsNullOrWhiteSpace(host))
            {
                Logger.Log("E-mail not sent: appSetting SMTPHost is not set.");
                return false;
            }

            int port;
            if (!int.TryParse(ConfigurationManager.AppSettings["SMTPPort"], out port))
            {
                port = 25;
            }
            bool enableSsl;
            bool.TryParse(ConfigurationManager.AppSettings["SMTPEnableSSL"], out enableSsl);
            string userName = ConfigurationManager.AppSettings["SMTPUserName"];
            string password = ConfigurationManager.AppSettings["SMTPPassword"];
            string from = ConfigurationManager.AppSettings["EmailFrom"];
            if (string.IsNullOrWhiteSpace(from))
            {
                from = userName;
            }

            try
            {
                using (var message = new MailMessage())
                using (var client = new SmtpClient(host, port))
                {
                    message.From = new MailAddress(from);
                    emailer.ToList.Where(a => !string.IsNullOrWhiteSpace(a)).ToList().ForEach(a => message.To.Add(a));
                    if (emailer.CcList != null)
                    {
                        emailer.CcList.Where(a => !string.IsNullOrWhiteSpace(a)).ToList().ForEach(a => message.CC.Add(a));
                    }
                    if (emailer.BccList != null)
                    {
                        emailer.BccList.Where(a => !string.IsNullOrWhiteSpace(a)).ToList().ForEach(a => message.Bcc.Add(a));
                    }
                    message.Subject = emailer.Subject ?? string.Empty;
                    message.Body = emailer.Body ?? string.Empty;
                    message.IsBodyHtml = true;

                    if (attachmentPaths != null)
                    {
                        foreach (string path in attachmentPaths.Where(File.Exists))
                        {
                            message.Attachments.Add(new Attachment(path));
                        }
                    }

                    client.EnableSsl = enableSsl;
                    if (!string.IsNullOrEmpty(userName))
                    {
                        client.Credentials = new NetworkCredential(userName, password);
                    }
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        #endregion
    }
}
