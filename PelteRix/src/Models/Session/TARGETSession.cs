/*
 * Local and wire shapes for count sessions. SessionInfo is a sqlite-net table row holding one tag
 * of a session, with counts, a record status and flags for syncing with the server; its fields
 * match the reply Tag attributes by name. SessionSync and SessionSyncData are two XmlSerializer
 * shapes for the same SessionSync root. The first sends the full Session attributes; the second
 * sends only the session ID, together with object types and one location. Both share the Device
 * and Employee classes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SQLite;
using Xamarin.Essentials;
using PelteRix.Utils.Enums;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.Models.Session
{
    public class SessionInfo
    {
        /// <summary>
        /// New rows start as NotFound; any other RecordStatus must be set before the row is stored.
        /// </summary>
        public SessionInfo()
        {
            RecordStatus = SyncedRecordStatus.NotFound;
        }
        /// <summary>
        /// sqlite-net assigns ID on insert, so a new instance holds 0 until it is stored.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string TagID { get; set; }
        public string PartID { get; set; }
        public string AssetId { get; set; }
        public string AssetStatus { get; set; }
        public string Item { get; set; }
        public string TagLevel1 { get; set; }
        public string TagLevel2 { get; set; }
        public string TagLevel3 { get; set; }
        public string TagLevel4 { get; set; }
        public string TagLevel5 { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Counts are doubles like FrozenCount and PhysicalCount on the reply Tag, so fractional
        /// quantities carry over unchanged.
        /// </summary>
        public double FrozenCount { get; set; }
        public double PhysicalCount { get; set; }
        public string CountDate { get; set; }
        public string CountTime { get; set; }
        public int CountEmployeeID { get; set; }
        public string CountDeviceID { get; set; }
        public SyncedRecordStatus RecordStatus { get; set; }
        /// <summary>
        /// IsSyncedFromServer and IsCommittedToServer are independent flags; nothing in this class
        /// ties them to each other or to RecordStatus.
        /// </summary>
        public bool IsSyncedFromServer { get; set; }
        public bool IsCommittedToServer { get; set; }
    }


    [XmlRoot(ElementName = "Device")]
    public class Device
    {
        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Employee")]
    public class Employee
    {
        [XmlAttribute(AttributeName = "EmployeeID")]
        public int EmployeeID { get; set; }
    }

    [XmlRoot(ElementName = "Session")]
    public class Session
    {
        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }

        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "Comment")]
        public string Comment { get; set; }

        [XmlAttribute(AttributeName = "SessionTime")]
        public string SessionTime { get; set; }

        /// <summary>
        /// SessionDate is read as an integer, so non-numeric attribute text makes deserialization
        /// fail; SessionTime stays a string and accepts any text.
        /// </summary>
        [XmlAttribute(AttributeName = "SessionDate")]
        public int SessionDate { get; set; }
        [XmlAttribute(AttributeName = "Action")]
        public string Action { get; set; }
    }

    [XmlRoot(ElementName = "SessionSync")]
    public class SessionSync
    {
        [XmlElement(ElementName = "Device")]
        public Device Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public Employee Employee { get; set; }

        [XmlElement(ElementName = "Session")]
        public Session Session { get; set; }
    }




    /// <summary>
    /// Inside this namespace the name Object binds to this class, not System.Object, so
    /// List&lt;Object&gt; in ObjectTypes holds these elements.
    /// </summary>
    [XmlRoot(ElementName = "Object")]
    public class Object
    {

        [XmlAttribute(AttributeName = "ObjectType")]
        public string ObjectType { get; set; }
    }

    [XmlRoot(ElementName = "ObjectTypes")]
    public class ObjectTypes
    {

        [XmlElement(ElementName = "Object")]
        public List<Object> Object { get; set; }
    }

    /// <summary>
    /// Uses the same Session root name as the Session class but maps only the ID; SessionSyncData
    /// uses it so its Session element carries just SessionID.
    /// </summary>
    [XmlRoot(ElementName = "Session")]
    public class SessionIDClass
    {

        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }
    }

    [XmlRoot(ElementName = "Location")]
    public class Location
    {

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
    }

    [XmlRoot(ElementName = "Locations")]
    public class Locations
    {

        /// <summary>
        /// Holds a single Location, not a list.
        /// </summary>
        [XmlElement(ElementName = "Location")]
        public Location Location { get; set; }
    }

    /// <summary>
    /// Shares the SessionSync root with SessionSync, so the type handed to the serializer decides
    /// which children are written.
    /// </summary>
    [XmlRoot(ElementName = "SessionSync")]
    public class SessionSyncData
    {

        [XmlElement(ElementName = "ObjectTypes")]
        public ObjectTypes ObjectTypes { get; set; }

        [XmlElement(ElementName = "Device")]
        public Device Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public Employee Employee { get; set; }

        [XmlElement(ElementName = "Session")]
        public SessionIDClass Session { get; set; }

        [XmlElement(ElementName = "Locations")]
        public Locations Locations { get; set; }
    }
}
