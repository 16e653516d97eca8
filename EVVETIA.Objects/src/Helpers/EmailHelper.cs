/*
 * Builds an Emailer from a keyword-matched template in the global cache, and can send it.
 * GetEmailer finds the template, reads its body file and fills it in stages: Handlebars partial
 * templates first, then property placeholders read from a data object, then explicit "[Key]"
 * placeholders, and last the reserved "[Name_!RESERVED!_]" variables. Because of this order, text
 * produced by a rendered partial can still hold placeholders that the later stages replace.
 * SendEmailer wraps GetEmailer, adjusts the subject and passes the result to the send call.
 * Failures in either method are caught and returned as null or false rather than thrown.
 */
using EVVETIA.Objects.Entities;
using EVVETIA.Objects.Entities.Templates.Email;
using EVVETIA.Objects.Proxies.Common;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using EVVETIA.Objects.Constants;

    namespace EVVETIA.Objects.Helpers
    {
        public sealed class EmailHelper
        {
            #region Public Static Methods

            /// <summary>
            /// Returns null without an exception when the cache, its template resource, its
            /// template list or a template for the keyword is missing. The keyword match ignores
            /// case.
            /// </summary>
            public static Emailer GetEmailer(string keyword, List<string> toList, object data = null, string portalAddress = null, Dictionary<ExplicitPlaceHolder, string> explicitData = null, List<string> bccList =null, List<object> placeholderTemplateData = null)
            {
                string body = null;
                Emailer emailer = null;
                try
                {
                    var globalCache = EVVETIAHelper.GlobalCache;

                    if (globalCache != null)
                    {
                        var templateResource = globalCache.TemplateResource;

                        if (templateResource != null)
                        {
                            if (templateResource.EmailTemplates != null)
                            {
                                var emailTemplate = templateResource.EmailTemplates.Find(t => string.Compare(t.Keyword, keyword, true) == 0);

                                if (emailTemplate != null)
                                {
                                    // ToList and the template's Subject are set first; Body is
                                    // only set when the template file has text.
                                    emailer = new Emailer()
                                    {
                                        ToList = toList,
                                        Subject = emailTemplate.Subject
                                    };
                                   // When a debugging admin address is configured and
                                   // EnableEmailDebugging parses as true, the Bcc list becomes
                                   // just that address. A missing or unparsable flag leaves
                                   // debugging off.
                                   string EmailDebuggingAdminEmailID = ConfigurationManager.AppSettings["EmailDebuggingAdminEmailID"];
                                    if (!string.IsNullOrEmpty(EmailDebuggingAdminEmailID))
                                    {
                                        bool EnableEmailDebugging = false;
                                        bool.TryParse(ConfigurationManager.AppSettings["EnableEmailDebugging"], out EnableEmailDebugging);
                                        if (EnableEmailDebugging)
                                        {
                                        emailer.BccList = new List<string>();
                                        emailer.BccList.Add(EmailDebuggingAdminEmailID);
                                            
                                        }
                                    }
                                      // For this one keyword, a non-empty bccList replaces the Bcc
                                      // list outright, dropping any debugging address added just
                                      // before.
                                      if (keyword == "ImpromedDataImport" && bccList !=null && bccList.Count >0)
                                        {
                                            emailer.BccList = new List<string>();
                                            emailer.BccList = bccList;
                                        }
                                    // The body file is opened by path on every call; a missing
                                    // file throws and ends in the catch with a null result.
                                    using (FileStream fs = new FileStream(emailTemplate.Path, FileMode.Open, FileAccess.Read))
                                    {
                                        using (StreamReader sr = new StreamReader(fs))
                                        {
                                            body = sr.ReadToEnd();
                                            sr.Close();
                                        }
                                    }

                                    // With an empty body, Body stays null, and a later Replace or
                                    // the reserved-variable regex then throws on it, so GetEmailer
                                    // returns null.
                                    if (!string.IsNullOrEmpty(body))
                                    {
                                        if (emailTemplate.PlaceHolderTemplates !=null && emailTemplate.PlaceHolderTemplates.Count>0)
                                        {
                                            emailTemplate.PlaceHolderTemplates.ForEach(placeHolderTemplate =>
                                            {
                                                if(placeHolderTemplate != null)
                                                {
                                                    string source = null;
                                                    string partial = null;
                                                    string source1 = placeHolderTemplate.Source;
                                                    string partial1 = placeHolderTemplate.PartialSource;
                                                    // A file that does not exist leaves source or
                                                    // partial null. The placeholder template is then
                                                    // skipped and its variable stays in the body.
                                                    if (File.Exists(source1))
                                                    {
                                                        using (FileStream fs = new FileStream(source1, FileMode.Open, FileAccess.Read))
                                                        {
                                                            using (StreamReader sr = new StreamReader(fs))
                                                            {
                                                                source = sr.ReadToEnd();
                                                                sr.Close();
                                                            }
                                                        }
                                                    }
                                                            
                                                    if (File.Exists(partial1))
                                                    {
                                                        using (FileStream fs = new FileStream(partial1, FileMode.Open, FileAccess.Read))
                                                        {
                                                            using (StreamReader sr = new StreamReader(fs))
                                                            {
                                                                partial = sr.ReadToEnd();
                                                                sr.Close();
                                                            }
                                                        }
                                                    }
                                                    if (!string.IsNullOrWhiteSpace(source) && !string.IsNullOrWhiteSpace(partial))
                                                    {
                                                        // The partial is registered on the static Handlebars
                                                        // instance under TemplateVariable, so the compiled
                                                        // source can include it by that name.
                                                        HandlebarsDotNet.Handlebars.RegisterTemplate(placeHolderTemplate.TemplateVariable, partial);
                                                        var template = HandlebarsDotNet.Handlebars.Compile(source);
                                                        // The model exposes one property, data, taken by
                                                        // DataObjectIndex from placeholderTemplateData. A
                                                        // null or empty list gives null, while an index past
                                                        // the end throws and ends in the catch.
                                                        var templateData = new { data = placeholderTemplateData !=null && placeholderTemplateData.Count>0 ? placeholderTemplateData[placeHolderTemplate.DataObjectIndex] : null };
                                                        string result = template(templateData);
                                                        body = body.Replace(placeHolderTemplate.PlaceholderVariable, result);
                                                    }
                                                }
                                            });
                                        }
                                        if (emailTemplate.PlaceHolders !=null && emailTemplate.PlaceHolders.Count >0)
                                        {
                                            emailTemplate.PlaceHolders.ForEach(ph =>
                                            {
                                                // Property placeholders are filled only when a data
                                                // object is given; otherwise their variables stay in
                                                // the body.
                                                if (data != null)
                                                {
                                                    if (!string.IsNullOrEmpty(ph.Variable) && !string.IsNullOrEmpty(ph.PropertyName))
                                                    {
                                                        // The as-string cast gives null for any non-string
                                                        // value, and String.Replace with a null replacement
                                                        // deletes the variable from the body.
                                                        string propValue = EVVETIAHelper.GetPropertyValue(data, ph.PropertyName) as string;
                                                        // The logo property is replaced by a URL instead of
                                                        // its stored value. An empty value gets a fixed
                                                        // default logo. A stored relative path that exists
                                                        // under FilesBaseFolder is appended to the
                                                        // production or test documents URL, chosen by
                                                        // IsProduction. If the file is missing, the default
                                                        // logo on that same host is used.
                                                        if(ph.PropertyName == "LogoFilePath")
                                                        {
                                                            if (!string.IsNullOrEmpty(propValue))
                                                            {
                                                                // An absent IsProduction setting converts to false
                                                                // and selects the test host; a value other than true
                                                                // or false throws.
                                                                bool isProduction = System.Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsProduction"]);
                                                                string baseFolderPath = System.Configuration.ConfigurationManager.AppSettings["FilesBaseFolder"];
                                                                baseFolderPath = baseFolderPath + "\\" + propValue;
                                                                if (isProduction)
                                                                {
                                                                    if (File.Exists(baseFolderPath))
                                                                    {
                                                                        propValue = "http://files.example/Documents/" + propValue;
                                                                    }
                                                                    else
                                                                    {
                                                                        propValue = "http://files.example/Documents/System/pawlogo.jpg";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (File.Exists(baseFolderPath))
                                                                    {
                                                                        propValue = "http://files-test.example/Documents/" + propValue;
                                                                    }
                                                                    else
                                                                    {
                                                                        propValue = "http://files-test.example/Documents/System/pawlogo.jpg";
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                propValue = "https://www.example/wp-content/uploads/PracticeLogo/pawlogo.jpg";
                                                            }
                                                        }
                                                        body = body.Replace(ph.Variable, propValue);
                                                    }
                                                }
                                            });
                                        }
                                        emailer.Body = body;
                                    }

                                    // Each explicit key becomes "[Name]" through key.ToString(),
                                    // e.g. a key PortalAddress replaces every "[PortalAddress]". A
                                    // null value removes the variable.
                                    if (explicitData != null)
                                    {
                                        foreach (var key in explicitData.Keys)
                                        {
                                            string value = string.Empty;
                                            explicitData.TryGetValue(key, out value);
                                            string variable = string.Format("[{0}]", key.ToString());

                                            emailer.Body = emailer.Body.Replace(variable, value);
                                        }
                                    }

                                    // Reserved values come from the portalAddress argument and the
                                    // DownloadsPageLink setting; tokens whose value is blank stay
                                    // in the body.
                                    emailer.Body = ReplaceReservedVariables(emailer.Body, GetReservedEmailVariables(portalAddress));
                                }
                            }
                        }
                    }

                    return emailer;
                }
                catch (System.Exception ex)
                {
                    // Exceptions are logged and reported as a null emailer, so callers must
                    // null-check the result.
                    Logger.LogException(ex);
                    return null;
                }
            }

            public static Emailer GetEmailer(Proxies.Common.EmailerProxy data)
            {
                // Forwards each proxy field to the main overload and uses the proxy's Type,
                // through ToString, as the template keyword.
                return GetEmailer(data.Type.ToString(), data.To, data.Data, data.PortalAddress, data.ExplicitPlaceHolders, data.Bcc, data.PlaceholderTemplateData);
            }

            public static bool SendEmailer(Proxies.Common.EmailerProxy data)
            {
                // Returns true only when SendEmail reports success.
                bool isSent = false;
                try
                {
                    var emailer = GetEmailer(data);

                    // A caller-supplied subject replaces the template's. In both branches, the
                    // medical-records notice subject is rebuilt from the practice name on
                    // data.Data, which must then be a PatientProxy or the cast throws.
                    if (!string.IsNullOrEmpty(data.Subject))
                    {
                        emailer.Subject = data.Subject;
                        if (emailer.Subject == "Notice Upload Files of Medical Record")
                        {
                            emailer.Subject = string.Empty;
                            emailer.Subject = ((Proxies.Patient.PatientProxy)data.Data).ReferringVetPractice + " has added medical records to EVVETIA";
                        }
                    }
                    else
                    {
                        if (emailer.Subject == "Notice Upload Files of Medical Record")
                        {
                            emailer.Subject = string.Empty;
                            emailer.Subject = ((Proxies.Patient.PatientProxy)data.Data).ReferringVetPractice + " has added medical records to EVVETIA";
                        }
                    }

                    if (emailer != null)
                    {
                        isSent = EVVETIAHelper.SendEmail(emailer, null);
                    }

                    return isSent;
                }
                catch (System.Exception ex)
                {
                    // Any exception, including a null emailer reaching the subject step, returns
                    // false without being logged.
                    return isSent;
                }
            }

            #endregion

            #region Private Static Methods

            private static System.Collections.Hashtable GetReservedEmailVariables(string portalAddress)
            {
                // Keys are the names of the two placeholders as strings, matching the names
                // captured in ReplaceReservedVariables. The portal value is null when no address
                // is given.
                return new System.Collections.Hashtable()
                {
                    { ExplicitPlaceHolder.PortalAddress.ToString(), portalAddress },
                    { ExplicitPlaceHolder.DownloadsPageLink.ToString(), ConfigurationManager.AppSettings["DownloadsPageLink"] }
                };
            }


            private static string ReplaceReservedVariables(string emailBody, System.Collections.Hashtable reservedHT)
            {
                // Matches tokens shaped like "[PortalAddress_!RESERVED!_]" and captures the text
                // between the bracket and the suffix, here PortalAddress.
                string strRegex = @"(\[)(?<CONFIGURABLE_VARIABLE>.*?)(_!RESERVED!_\])";
                var regEx = new Regex(strRegex);
                var matches = regEx.Matches(emailBody);
                if (matches != null)
                {
                    foreach (Match match in matches)
                    {
                        string reservedName = match.Groups["CONFIGURABLE_VARIABLE"].Value;
                        if (!string.IsNullOrWhiteSpace(reservedName))
                        {
                            string reservedValue = string.Empty;

                            // A name not in the table, or one mapped to a blank value, leaves the
                            // token untouched.
                            if (reservedHT.ContainsKey(reservedName))
                            {
                                reservedValue = reservedHT[reservedName] as string;
                            }

                            if (!string.IsNullOrWhiteSpace(reservedValue))
                            {
                                // Replaces every occurrence of that token. A repeated token is
                                // handled by its first match, and later matches find nothing left
                                // to replace.
                                emailBody = emailBody.Replace(string.Format("[{0}_!RESERVED!_]", reservedName), reservedValue);
                            }
                        }
                    }
                }
                return emailBody;
            }

            #endregion
        }
}
