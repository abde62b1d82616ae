/*
 * Object model for a SessionSync XML message that names a device, an employee, and a session with
 * an action, for use with XmlSerializer. DeleteSessionSync is the root, and each child maps to one
 * element whose data sits in attributes. A missing child element leaves its property null.
 */
using System;
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "Device")]
    public class DeleteSessionDevice
    {

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Employee")]
    public class DeleteSessionEmployee
    {

        /// <summary>
        /// EmployeeID is parsed as an int, so a non-numeric EmployeeID attribute makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute(AttributeName = "EmployeeID")]
        public int EmployeeID { get; set; }
    }

    [XmlRoot(ElementName = "Session")]
    public class DeleteSession
    {

        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }

        [XmlAttribute(AttributeName = "Action")]
        public string Action { get; set; }
    }

    [XmlRoot(ElementName = "SessionSync")]
    public class DeleteSessionSync
    {

        [XmlElement(ElementName = "Device")]
        public DeleteSessionDevice Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public DeleteSessionEmployee Employee { get; set; }

        [XmlElement(ElementName = "Session")]
        public DeleteSession Session { get; set; }
    }
}
