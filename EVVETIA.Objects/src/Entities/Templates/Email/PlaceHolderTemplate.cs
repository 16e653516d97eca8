using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates.Email
{
    /// <summary>
    /// A Handlebars block of an e-mail: Source is the template file, PartialSource the partial
    /// registered as TemplateVariable, and the rendered text replaces PlaceholderVariable in the
    /// body. DataObjectIndex picks the data object from the list the caller passes.
    /// </summary>
    public class PlaceHolderTemplate
    {
        [XmlAttribute("source")]
        public string Source { get; set; }

        [XmlAttribute("partialSource")]
        public string PartialSource { get; set; }

        [XmlAttribute("templateVariable")]
        public string TemplateVariable { get; set; }

        [XmlAttribute("placeholderVariable")]
        public string PlaceholderVariable { get; set; }

        [XmlAttribute("dataObjectIndex")]
        public int DataObjectIndex { get; set; }
    }
}
