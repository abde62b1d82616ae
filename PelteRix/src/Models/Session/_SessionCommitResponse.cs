/*
 * XML model for the reply to a session commit, rooted at the element SessionCommit-Response. It
 * mirrors the request's object types, device, employee and session. It puts a message status and
 * text on the session and returns a LocationCount whose Tag entries report a status and a message
 * per tag ID. Assets and MapAssets are typed object and have no class of their own here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "Object")]
    public class CommitObjectResponse
    {

        /// <summary>
        /// This attribute has no namespace, so it binds an attribute literally named xalan on the
        /// Object element.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan")]
        public string Xalan { get; set; }

        [XmlAttribute(AttributeName = "ObjectType")]
        public string ObjectType { get; set; }
    }

    [XmlRoot(ElementName = "ObjectTypes")]
    public class CommitObjectTypesResponse
    {

        [XmlElement(ElementName = "Object")]
        public List<CommitObjectResponse> Object { get; set; }
    }

    [XmlRoot(ElementName = "Device")]
    public class CommitDeviceResponse
    {

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Employee")]
    public class CommitEmployeeResponse
    {

        /// <summary>
        /// EmployeeID is an int, so a non-numeric EmployeeID attribute makes deserialization fail.
        /// </summary>
        [XmlAttribute(AttributeName = "EmployeeID")]
        public int EmployeeID { get; set; }
    }

    [XmlRoot(ElementName = "Session")]
    public class CommitSessionResponse
    {

        [XmlAttribute(AttributeName = "SessionID")]
        public string SessionID { get; set; }

        /// <summary>
        /// The overall outcome of the commit is carried as text in MessageStatus and MessageText.
        /// Per-tag outcomes are in LocationCountData.
        /// </summary>
        [XmlAttribute(AttributeName = "MessageStatus")]
        public string MessageStatus { get; set; }

        [XmlAttribute(AttributeName = "MessageText")]
        public string MessageText { get; set; }
    }

    [XmlRoot(ElementName = "SessionCommit-Response")]
    public class SessionCommitResponse
    {

        [XmlElement(ElementName = "ObjectTypes")]
        public CommitObjectTypesResponse ObjectTypes { get; set; }

        [XmlElement(ElementName = "Device")]
        public CommitDeviceResponse Device { get; set; }

        [XmlElement(ElementName = "Employee")]
        public CommitEmployeeResponse Employee { get; set; }

        [XmlElement(ElementName = "Session")]
        public CommitSessionResponse Session { get; set; }

        /// <summary>
        /// Assets is typed object, so its content is not bound to named properties.
        /// </summary>
        [XmlElement(ElementName = "Assets")]
        public object Assets { get; set; }

        [XmlElement(ElementName = "MapAssets")]
        public object MapAssets { get; set; }

        [XmlElement(ElementName = "LocationCount")]
        public LocationCountData LocationCount { get; set; }

        /// <summary>
        /// On the root this is a plain attribute named xalan, not a namespace declaration.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan")]
        public string Xalan { get; set; }
    }

    [XmlRoot(ElementName = "LocationCount")]
    public class LocationCountData
    {
        /// <summary>
        /// Each Tag child under LocationCount becomes one TagDetails entry, in document order, with
        /// the tag's own status and message.
        /// </summary>
        [XmlElement(ElementName = "Tag")]
        public List<TagDetails> TagDetails { get; set; }
    }

    [XmlRoot(ElementName = "Tag")]
    public class TagDetails
    {
        [XmlAttribute(AttributeName = "TagID")]
        public string TagID { get; set; }

        [XmlAttribute(AttributeName = "TagStatus")]
        public string TagStatus { get; set; }

        [XmlAttribute(AttributeName = "TagMessage")]
        public string TagMessage { get; set; }
    }
}
