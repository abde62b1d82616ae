/*
 * XmlSerializer shapes that give two views of the SessionSync-Response reply. SessionSyncResponse
 * is the status view: device, employee, the session's action and message, and only the NextTagID
 * of TagLocation, with Locations left untyped. SessionSyncResponseData is the data view: object
 * types, the location with its status, and the TagLocation page of Tag elements, whose fields
 * match SessionInfo by name. Its Session element uses the request-side Session class, which has no
 * MessageStatus or MessageText, so that view drops the reply message.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "Device")]
    public class Devices
    {

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Employee")]
    public class Employees
    {

        [XmlAttribute(AttributeName = "EmployeeID")]
        public int EmployeeID { get; set; }
    }

    /// <summary>
    /// MessageStatus and MessageText are read only through this class, because the data view maps
    /// Session to a type without them.
    /// </summary>
    [XmlRoot(ElementName = "Session")]
    public class Sessions
    {

        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }
        [XmlAttribute(AttributeName = "Action")]
        public string Action { get; set; }
        [XmlAttribute(AttributeName = "MessageStatus")]
        public string MessageStatus { get; set; }
        [XmlAttribute(AttributeName = "MessageText")]
        public string MessageText { get; set; }
    }

    /// <summary>
    /// Tag children of TagLocation are ignored by this class; only NextTagID is read.
    /// </summary>
    [XmlRoot(ElementName = "TagLocation")]
    public class TagLocation
    {

        [XmlAttribute(AttributeName = "NextTagID")]
        public string NextTagID { get; set; }
    }

    /// <summary>
    /// The TagLocation of a sync reply: a page of the session's tags and the next page's start.
    /// </summary>
    [XmlRoot(ElementName = "TagLocation")]
    public class TagLocationClass
    {
        [XmlElement(ElementName = "Tag")]
        public List<Tag> Tag { get; set; }

        [XmlAttribute(AttributeName = "NextTagID")]
        public string NextTagID { get; set; }
    }

    [XmlRoot(ElementName = "SessionSync-Response")]
    public class SessionSyncResponse
    {

        [XmlElement(ElementName = "Device")]
        public Devices Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public Employees Employee { get; set; }

        [XmlElement(ElementName = "Session")]
        public Sessions Session { get; set; }

        /// <summary>
        /// Typed as object, so Locations is not mapped to LocationsClass or to any other class
        /// here; its content comes back in the serializer's untyped form.
        /// </summary>
        [XmlElement(ElementName = "Locations")]
        public object Locations { get; set; }

        [XmlElement(ElementName = "TagLocation")]
        public TagLocation TagLocation { get; set; }

        /// <summary>
        /// Reads the xmlns:xalan namespace declaration on the reply root.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
    }




    [XmlRoot(ElementName = "Object")]
    public class ObjectClass
    {

        /// <summary>
        /// Without a namespace, this binds a plain attribute named xalan, not the xmlns:xalan
        /// declaration read elsewhere.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan")]
        public string Xalan { get; set; }

        [XmlAttribute(AttributeName = "ObjectType")]
        public string ObjectType { get; set; }
    }


    [XmlRoot(ElementName = "ObjectTypes")]
    public class ObjectTypesCLass
    {

        [XmlElement(ElementName = "Object")]
        public List<ObjectClass> Object { get; set; }
    }

    [XmlRoot(ElementName = "Location")]
    public class LocationLevels
    {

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

        [XmlAttribute(AttributeName = "Mode")]
        public string Mode { get; set; }

        /// <summary>
        /// LocationStatus and LocationMessage exist only on the reply side; the request-side
        /// Location has neither.
        /// </summary>
        [XmlAttribute(AttributeName = "LocationStatus")]
        public string LocationStatus { get; set; }

        [XmlAttribute(AttributeName = "LocationMessage")]
        public string LocationMessage { get; set; }
    }

    [XmlRoot(ElementName = "Locations")]
    public class LocationsClass
    {

        /// <summary>
        /// Holds a single location, not a list.
        /// </summary>
        [XmlElement(ElementName = "Location")]
        public LocationLevels Location { get; set; }
    }

    /// <summary>
    /// The Session-namespace Tag, distinct from the scanned-tag Tag; it names its location levels
    /// TagLevel1 to TagLevel5, as SessionInfo does.
    /// </summary>
    [XmlRoot(ElementName = "Tag")]
    public class Tag
    {

        [XmlAttribute(AttributeName = "xalan")]
        public string Xalan { get; set; }

        [XmlAttribute(AttributeName = "TagID")]
        public string TagID { get; set; }

        [XmlAttribute(AttributeName = "PartID")]
        public string PartID { get; set; }

        [XmlAttribute(AttributeName = "Item")]
        public string Item { get; set; }

        [XmlAttribute(AttributeName = "TagLevel1")]
        public string TagLevel1 { get; set; }

        [XmlAttribute(AttributeName = "TagLevel2")]
        public string TagLevel2 { get; set; }

        [XmlAttribute(AttributeName = "TagLevel3")]
        public string TagLevel3 { get; set; }

        [XmlAttribute(AttributeName = "TagLevel4")]
        public string TagLevel4 { get; set; }

        [XmlAttribute(AttributeName = "TagLevel5")]
        public string TagLevel5 { get; set; }

        [XmlAttribute(AttributeName = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Counts parse as doubles and CountEmployeeID as an int. An absent attribute leaves 0,
        /// PhysicalCount="12.5" gives 12.5, and non-numeric text fails the whole reply.
        /// </summary>
        [XmlAttribute(AttributeName = "FrozenCount")]
        public double FrozenCount { get; set; }

        [XmlAttribute(AttributeName = "PhysicalCount")]
        public double PhysicalCount { get; set; }

        [XmlAttribute(AttributeName = "CountDate")]
        public string CountDate { get; set; }

        [XmlAttribute(AttributeName = "CountTime")]
        public string CountTime { get; set; }

        [XmlAttribute(AttributeName = "CountEmployeeID")]
        public int CountEmployeeID { get; set; }

        [XmlAttribute(AttributeName = "CountDeviceID")]
        public string CountDeviceID { get; set; }

        /// <summary>
        /// AssetID corresponds by name to SessionInfo.AssetId; SessionInfo.AssetStatus has no
        /// counterpart on this tag.
        /// </summary>
        [XmlAttribute(AttributeName = "AssetID")]
        public string AssetID { get; set; }
    }

    [XmlRoot(ElementName = "SessionSync-Response")]
    public class SessionSyncResponseData
    {

        /// <summary>
        /// ObjectTypes resolves to the Session-namespace class, whose Object items carry only
        /// ObjectType.
        /// </summary>
        [XmlElement(ElementName = "ObjectTypes")]
        public ObjectTypes ObjectTypes { get; set; }

        [XmlElement(ElementName = "Device")]
        public Device Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public Employee Employee { get; set; }

        /// <summary>
        /// This Session class reads SessionDate as an int, so the reply must carry an integer date
        /// for the data view to deserialize.
        /// </summary>
        [XmlElement(ElementName = "Session")]
        public Session Session { get; set; }

        [XmlElement(ElementName = "Locations")]
        public LocationsClass Locations { get; set; }

        /// <summary>
        /// TagLocationClass carries the Tag list, unlike the TagLocation used by
        /// SessionSyncResponse.
        /// </summary>
        [XmlElement(ElementName = "TagLocation")]
        public TagLocationClass TagLocation { get; set; }

        /// <summary>
        /// A plain xalan attribute, not the xmlns:xalan declaration that SessionSyncResponse reads.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan")]
        public string Xalan { get; set; }
    }
}
