/*
 * An XML request for one location, given as five level elements under a
 * PhysicalInventoryLocationInfoRequest root. Level5 is typed object, while the other four levels
 * are strings.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "PhysicalInventoryLocationInfoRequest")]
    public class PhysicalInventoryLocationInfoRequest
    {
        [XmlElement(ElementName = "Level1")]
        public string Level1 { get; set; }

        [XmlElement(ElementName = "Level2")]
        public string Level2 { get; set; }

        [XmlElement(ElementName = "Level3")]
        public string Level3 { get; set; }

        [XmlElement(ElementName = "Level4")]
        public string Level4 { get; set; }

        [XmlElement(ElementName = "Level5")]
        public object Level5 { get; set; }
    }
}
