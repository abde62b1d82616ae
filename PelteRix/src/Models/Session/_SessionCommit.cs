/*
 * XML model for a SessionCommit message that sends counted tags for one session. The root holds
 * the object types, the device, the employee, the session, and a LocationCount whose Tag list has
 * one entry per tag. Each entry gives the tag's location levels, its counts, the count date and
 * time, and the employee and device that counted it. Values sit in attributes, and elements are
 * used only for wrappers and for repeated Object and Tag entries. The XmlRoot names on nested
 * classes apply only when a class is serialized by itself. As a member, its XmlElement name
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "Object")]
    public class CommitObject
    {

        [XmlAttribute(AttributeName = "ObjectType")]
        public string ObjectType { get; set; }
    }

    [XmlRoot(ElementName = "ObjectTypes")]
    public class CommitObjectTypes
    {

        /// <summary>
        /// XmlElement on a List flattens the list, so each Object appears directly under
        /// ObjectTypes with no extra wrapper, one element per list entry.
        /// </summary>
        [XmlElement(ElementName = "Object")]
        public List<CommitObject> Object { get; set; }
    }

    [XmlRoot(ElementName = "Device")]
    public class CommitDevice
    {

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Employee")]
    public class CommitEmployee
    {

        /// <summary>
        /// EmployeeID is an int, so a non-numeric EmployeeID attribute makes deserialization fail.
        /// </summary>
        [XmlAttribute(AttributeName = "EmployeeID")]
        public int EmployeeID { get; set; }
    }

    [XmlRoot(ElementName = "Session")]
    public class CommitSession
    {

        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }
    }

    [XmlRoot(ElementName = "Tag")]
    public class CommitTag
    {

        [XmlAttribute(AttributeName = "TagID")]
        public string TagID { get; set; }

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

        /// <summary>
        /// The counts are doubles written in invariant XML number format, so a fractional value
        /// such as 2.5 survives a round trip.
        /// </summary>
        [XmlAttribute(AttributeName = "PhysicalCount")]
        public double PhysicalCount { get; set; }

        [XmlAttribute(AttributeName = "FrozenCount")]
        public double FrozenCount { get; set; }

        /// <summary>
        /// Date and time stay as separate strings with no parsing, so their format is whatever the
        /// sender used.
        /// </summary>
        [XmlAttribute(AttributeName = "CountDate")]
        public string CountDate { get; set; }

        [XmlAttribute(AttributeName = "CountTime")]
        public string CountTime { get; set; }

        /// <summary>
        /// CountEmployeeID is an int, so a non-numeric value here also makes deserialization fail.
        /// </summary>
        [XmlAttribute(AttributeName = "CountEmployeeID")]
        public int CountEmployeeID { get; set; }

        [XmlAttribute(AttributeName = "CountDeviceID")]
        public string CountDeviceID { get; set; }
    }

    [XmlRoot(ElementName = "LocationCount")]
    public class LocationCount
    {

        /// <summary>
        /// Each Tag child becomes one CommitTag in document order.
        /// </summary>
        [XmlElement(ElementName = "Tag")]
        public List<CommitTag> Tag { get; set; }

        [XmlAttribute(AttributeName = "NextTagID")]
        public string NextTagID { get; set; }
    }

    [XmlRoot(ElementName = "SessionCommit")]
	public class SessionCommit
	{

		[XmlElement(ElementName = "ObjectTypes")]
		public CommitObjectTypes ObjectTypes { get; set; }

		[XmlElement(ElementName = "Device")]
		public CommitDevice Device { get; set; }

		[XmlElement(ElementName = "Employee")]
		public CommitEmployee Employee { get; set; }

		[XmlElement(ElementName = "Session")]
        public CommitSession Session { get; set; }

        [XmlElement(ElementName = "LocationCount")]
        public LocationCount LocationCount { get; set; }

        /// <summary>
        /// This property is mapped into the xmlns namespace, so XmlSerializer writes it as an
        /// xmlns:xalan namespace declaration on the root, not as an ordinary attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
    }
}
