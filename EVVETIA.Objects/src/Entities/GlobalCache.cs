using EVVETIA.Objects.Entities.Templates;
using EVVETIA.Objects.Entities.Templates.Report;

namespace EVVETIA.Objects.Entities
{
    /// <summary>
    /// Template lists read once from the configuration file and kept for the life of the program.
    /// </summary>
    public class GlobalCache
    {
        /// <summary>
        /// E-mail templates (section "templateResources").
        /// </summary>
        public TemplateResource TemplateResource { get; set; }

        /// <summary>
        /// Report templates (section "reportTemplateResources").
        /// </summary>
        public ReportTemplateResource ReportTemplateResource { get; set; }
    }
}
