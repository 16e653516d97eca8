/*
 * Builds report text from a template file chosen by keyword. GetReportBody looks the keyword up in
 * the report templates of EVVETIAHelper's global cache. When that cache is null it uses the
 * reportTemplateResources configuration section instead. It reads the whole template file,
 * substitutes placeholder variables from properties of the data object, then replaces bracketed
 * tokens from explicitData. It returns null when no template matches, and after an exception it
 * returns whatever text it had built by then.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Entities.Templates.Report;
using System.IO;
using EVVETIA.Objects.Entities;
using EVVETIA.Objects.Entities.Templates;
using System.Configuration;
using System.Linq.Expressions;

namespace EVVETIA.Objects.Helpers
{
    public sealed class ReportHelper
    {
        /// <summary>
        /// Builds a new cache on every call, holding only the configuration section, and does not
        /// store it. The as cast yields null if the section is absent or of another type.
        /// </summary>
        static GlobalCache GetReportTemplateCache()
        {
            GlobalCache cache = new GlobalCache()
            {
                ReportTemplateResource = ConfigurationManager.GetSection("reportTemplateResources") as ReportTemplateResource
            };

            return cache;
        }

        public static string GetReportBody(string keyword, object data = null, Dictionary<string, string> explicitData = null)
        {
            string body = null;

            try
            {
                GlobalCache cache = Objects.Helpers.EVVETIAHelper.GlobalCache;

                if (cache == null)
                    cache = GetReportTemplateCache();

                if (cache != null)
                {
                    ReportTemplateResource resources = cache.ReportTemplateResource;
                    if (resources != null && resources.ReportTemplates != null)
                    {
                        // The match ignores case and the first match wins, so a keyword of invoice
                        // finds a template keyed Invoice.
                        ReportTemplate template = resources.ReportTemplates.Find(
                                        delegate(ReportTemplate t)
                                        {
                                            return string.Compare(t.Keyword, keyword, true) == 0;
                                        });

                        if (template != null)
                        {
                            using (FileStream fs = new FileStream(template.Path, FileMode.Open, FileAccess.Read))
                            {
                                using (StreamReader r = new StreamReader(fs))
                                {
                                    body = r.ReadToEnd();
                                    r.Close();
                                }
                            }

                            if (!string.IsNullOrEmpty(body) && template.PlaceHolders != null)
                            {
                                if (template.PlaceHolders.Count > 0)
                                {
                                    template.PlaceHolders.ForEach(
                                        delegate(Entities.Templates.Email.PlaceHolder ph)
                                        {
                                            if (data != null && !string.IsNullOrEmpty(ph.Variable)
                                                && !string.IsNullOrEmpty(ph.PropertyName))
                                            {
                                                // A property value that is not a string becomes null
                                                // through the as cast, and string.Replace with a
                                                // null replacement removes the variable from the
                                                // body.
                                                string phValue = EVVETIAHelper.GetPropertyValue(data, ph.PropertyName) as string;
                                                
                                                body = body.Replace(ph.Variable, phValue);
                                            }
                                        });
                                }
                            }

                            if (explicitData != null)
                            {
                                foreach (string prop in explicitData.Keys)
                                {
                                    string phValue = string.Empty;

                                    explicitData.TryGetValue(prop, out phValue);

                                    // A key of Name replaces every [Name] in the body. This pass
                                    // runs after the placeholder pass, so it also sees text
                                    // inserted by it.
                                    string phVariable = string.Format("[{0}]", prop.ToString());

                                    body = body.Replace(phVariable, phValue);
                                }
                            }
                        }
                    }
                }

                return body;
            }
            catch
            {
                // If opening the file fails, body is still null; if a later replacement throws,
                // the partly substituted text is returned.
                return body;
            }
        }
    }
}
