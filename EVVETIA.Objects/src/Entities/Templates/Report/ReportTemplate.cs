using EVVETIA.Objects.Entities.Templates.Email;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates.Report
{
    /// <summary>
    /// One report template: the keyword it is found by and the path of its body.
    /// </summary>
    public class ReportTemplate
    {
        [XmlAttribute("keyword")]
        public string Keyword { get; set; }

        [XmlAttribute("path")]
        public string Path { get; set; }

        [XmlElement("placeHolder")]
        public List<PlaceHolder> PlaceHolders { get; set; }
    }
}
