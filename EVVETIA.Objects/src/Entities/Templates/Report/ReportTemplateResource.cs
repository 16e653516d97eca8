using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates.Report
{
    /// <summary>
    /// The report templates of the configuration section "reportTemplateResources".
    /// </summary>
    public class ReportTemplateResource
    {
        [XmlElement("reportTemplate")]
        public List<ReportTemplate> ReportTemplates { get; set; }
    }
}
