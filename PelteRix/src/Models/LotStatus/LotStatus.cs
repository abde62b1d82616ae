/*
 * Maps a LotStatuses root holding repeated LotStatus elements, each a key and value pair read from
 * attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.LotStatus
{
    [XmlRoot(ElementName = "LotStatus")]
    public class LotStatus
    {

        [XmlAttribute(AttributeName = "Key")]
        public string Key { get; set; }
        [XmlAttribute(AttributeName = "Value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "LotStatuses")]
    public class LotStatuses
    {
        /// <summary>
        /// There is no wrapper element: each LotStatus child of the root is one entry.
        /// </summary>
        [XmlElement(ElementName = "LotStatus")]
        public List<LotStatus> LotStatus { get; set; }
    }

}
