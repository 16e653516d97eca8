using System.Xml.Serialization;

namespace EVVETIA.Objects.Entities.Templates.Email
{
    /// <summary>
    /// Text in a template body (Variable) that is replaced by the value of a property of the data
    /// object (PropertyName).
    /// </summary>
    public class PlaceHolder
    {
        [XmlAttribute("variable")]
        public string Variable { get; set; }

        [XmlAttribute("propertyName")]
        public string PropertyName { get; set; }
    }
}
