/*
 * Maps an EncodingCounter element whose ID, name, prefix and hex value are child elements.
 * MobileDeviceSetting nests it.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Provisioning
{
    [XmlRoot(ElementName = "EncodingCounter")]
    public class EncodingCounter
    {
        [XmlElement(ElementName = "ID")]
        public string ID { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Prefix")]
        public string Prefix { get; set; }
        /// <summary>
        /// Kept as text; nothing here parses it as a number.
        /// </summary>
        [XmlElement(ElementName = "HexValue")]
        public string HexValue { get; set; }
    }
}
