/*
 * Maps an Element XML node whose Name, Description and Value come from attributes; BgColor is
 * excluded from serialisation, so only code sets it.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Employees.Employee.Element {
    [XmlRoot(ElementName="Element")]
    public class Element {
        [XmlAttribute(AttributeName="Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName="Description")]
        public string Description { get; set; }
        [XmlAttribute(AttributeName="Value")]
        public string Value { get; set; }
        [XmlIgnore]
        public Xamarin.Forms.Color BgColor { get; set; }
    }
}
