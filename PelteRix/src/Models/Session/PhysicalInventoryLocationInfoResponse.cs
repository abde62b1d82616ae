/*
 * The XML reply to a location query. It repeats the five levels and adds an item count, a status
 * and a message. Level5 is typed object, while the other levels are strings.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "PhysicalInventoryLocationInfoResponse")]
    public class PhysicalInventoryLocationInfoResponse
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

        /// <summary>
        /// An absent NumberOfItems element leaves 0, which cannot be told apart from a real count
        /// of zero.
        /// </summary>
        [XmlElement(ElementName = "NumberOfItems")]
        public int NumberOfItems { get; set; }

        [XmlElement(ElementName = "Status")]
        public string Status { get; set; }

        [XmlElement(ElementName = "Message")]
        public string Message { get; set; }
    }
}
