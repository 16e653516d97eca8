using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates.Email
{
    /// <summary>
    /// One e-mail template: the keyword it is found by, its subject and the path of its HTML body.
    /// </summary>
    public class EmailTemplate
    {
        [XmlAttribute("keyword")]
        public string Keyword { get; set; }

        [XmlAttribute("subject")]
        public string Subject { get; set; }

        [XmlAttribute("path")]
        public string Path { get; set; }

        [XmlElement("placeHolder")]
        public List<PlaceHolder> PlaceHolders { get; set; }

        [XmlElement("placeHolderTemplate")]
        public List<PlaceHolderTemplate> PlaceHolderTemplates { get; set; }
    }
}
