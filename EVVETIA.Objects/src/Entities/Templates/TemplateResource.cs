using EVVETIA.Objects.Entities.Templates.Email;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates
{
    /// <summary>
    /// The e-mail templates of the configuration section "templateResources".
    /// </summary>
    public class TemplateResource
    {
        [XmlElement("emailTemplate")]
        public List<EmailTemplate> EmailTemplates { get; set; }
    }
}
