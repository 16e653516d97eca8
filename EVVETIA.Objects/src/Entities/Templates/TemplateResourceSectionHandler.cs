using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using EVVETIA.Objects.Entities.Templates.Report;

namespace EVVETIA.Objects.Entities.Templates
{
    /// <summary>
    /// Reads the template sections of the configuration file:
    /// &lt;section name="templateResources" type="EVVETIA.Objects.Entities.Templates.TemplateResourceSectionHandler, EVVETIA.Objects" /&gt;
    /// &lt;section name="reportTemplateResources" type="EVVETIA.Objects.Entities.Templates.TemplateResourceSectionHandler, EVVETIA.Objects" /&gt;
    /// A section named reportTemplateResources gives a ReportTemplateResource, any other a
    /// TemplateResource; its child elements are emailTemplate or reportTemplate, with attributes
    /// keyword, subject and path and placeHolder children (attributes variable, propertyName).
    /// </summary>
    public class TemplateResourceSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            if (section == null)
            {
                return null;
            }

            Type type = string.Equals(section.Name, "reportTemplateResources", StringComparison.OrdinalIgnoreCase)
                ? typeof(ReportTemplateResource)
                : typeof(TemplateResource);

            var serializer = new XmlSerializer(type, new XmlRootAttribute(section.Name));
            using (var reader = new XmlNodeReader(section))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
