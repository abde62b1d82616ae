/*
 * Declares XmlSerializer shapes for location data: an InventoryLevels root whose rows each hold up
 * to five level values, and a Locations root whose rows each hold a primary location and a
 * description. All values are plain strings read from XML attributes. Each list is filled from
 * repeated child elements placed directly under its root. UserLastLocation carries no XML
 * attributes and pairs display text with a Location type from a TagMovements namespace.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Locations
{
    /// <summary>
    /// One row of a level hierarchy; a row that omits some LevelN attributes leaves those
    /// properties null after deserialization.
    /// </summary>
    [XmlRoot(ElementName = "InventoryLevel")]
    public class InventoryLevel
    {
        /// <summary>
        /// Bound to the attribute named xalan in the xmlns namespace, that is, the xmlns:xalan
        /// declaration rather than a data value.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
        [XmlAttribute(AttributeName = "Level1")]
        public string Level1 { get; set; }
        [XmlAttribute(AttributeName = "Level2")]
        public string Level2 { get; set; }
        [XmlAttribute(AttributeName = "Level3")]
        public string Level3 { get; set; }
        [XmlAttribute(AttributeName = "Level4")]
        public string Level4 { get; set; }
        [XmlAttribute(AttributeName = "Level5")]
        public string Level5 { get; set; }
    }

    [XmlRoot(ElementName = "InventoryLevels")]
    public class InventoryLevels
    {
        /// <summary>
        /// XmlElement rather than XmlArray means there is no wrapper element: each InventoryLevel
        /// child of the root becomes one entry.
        /// </summary>
        [XmlElement(ElementName = "InventoryLevel")]
        public List<InventoryLevel> InventoryLevel { get; set; }
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
        /// <summary>
        /// NextLevel2 to NextLevel5 sit on the root, not on the rows, and there is no NextLevel1.
        /// </summary>
        [XmlAttribute(AttributeName = "NextLevel2")]
        public string NextLevel2 { get; set; }
        [XmlAttribute(AttributeName = "NextLevel3")]
        public string NextLevel3 { get; set; }
        [XmlAttribute(AttributeName = "NextLevel4")]
        public string NextLevel4 { get; set; }
        [XmlAttribute(AttributeName = "NextLevel5")]
        public string NextLevel5 { get; set; }
    }

    [XmlRoot(ElementName = "Location")]
    public class Location
    {
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
        [XmlAttribute(AttributeName = "PrimaryLocation")]
        public string PrimaryLocation { get; set; }
        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }
    }

    public class UserLastLocation
    {
        public string LastLocationText { get; set; }
        /// <summary>
        /// The qualified name resolves to the TagMovements Location type, not the Location class
        /// declared in this file.
        /// </summary>
        public TagMovements.Location LastLocation { get; set; }
    }

    /// <summary>
    /// The primary location table sync: repeated Location rows directly under the root.
    /// </summary>
    [XmlRoot(ElementName = "Locations")]
    public class Locations
    {
        /// <summary>
        /// Each Location child of the root becomes one entry, in document order.
        /// </summary>
        [XmlElement(ElementName = "Location")]
        public List<Location> Location { get; set; }

        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
    }
}
