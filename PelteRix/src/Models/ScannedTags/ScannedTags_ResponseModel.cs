/*
 * XML shapes for checking scanned RFID tags with a server. VerifyTagInformation carries the
 * reading Device and the Tags it read. VerifyTagInformationResponse comes back with the same
 * Device and Tags plus an xalan namespace declaration. Tags wraps repeated Tag children, and each
 * Tag is a flat set of attributes with optional nested Element children. Every Tag value is kept
 * as a string, so the serializer parses no numbers or dates here and any conversion happens where
 * the values are used.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Element = PelteRix.Models.Employees.Employee.Element.Element;

namespace PelteRix.Models.ScannedTags
{
    /// <summary>
    /// The root name applies only when Device is serialized on its own; nested in a request or
    /// response, the element name comes from the owning property's XmlElement.
    /// </summary>
    [XmlRoot(ElementName = "Device")]
    public class Device
    {

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID { get; set; }
    }

    [XmlRoot(ElementName = "Tag")]
    public class Tag
    {

        /// <summary>
        /// Repeated Element children sit directly under Tag with no wrapper element; the type is
        /// the employee Element aliased at the top of the file.
        /// </summary>
        [XmlElement(ElementName = "Element")]
        public List<Element> Element { get; set; }

        /// <summary>
        /// An attribute named xalan in the xmlns namespace is the xmlns:xalan namespace
        /// declaration, so this holds the declared namespace URI rather than tag data.
        /// </summary>
        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }

        [XmlAttribute(AttributeName = "TagID")]
        public string TagID { get; set; }

        [XmlAttribute(AttributeName = "EPCNumber")]
        public string EPCNumber { get; set; }

        [XmlAttribute(AttributeName = "Object")]
        public string Object { get; set; }

        [XmlAttribute(AttributeName = "PartID")]
        public string PartID { get; set; }

        [XmlAttribute(AttributeName = "Item")]
        public string Item { get; set; }

        [XmlAttribute(AttributeName = "ItemName")]
        public string ItemName { get; set; }

        [XmlAttribute(AttributeName = "BrandName")]
        public string BrandName { get; set; }

        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "Image")]
        public string Image { get; set; }

        [XmlAttribute(AttributeName = "ContainerID")]
        public string ContainerID { get; set; }

        /// <summary>
        /// Map dates and times arrive as separate text attributes; joining them into one point in
        /// time is left to the code that reads them.
        /// </summary>
        [XmlAttribute(AttributeName = "ContainerMapDate")]
        public string ContainerMapDate { get; set; }

        [XmlAttribute(AttributeName = "ContainerMapTime")]
        public string ContainerMapTime { get; set; }

        [XmlAttribute(AttributeName = "ItemMapDate")]
        public string ItemMapDate { get; set; }

        [XmlAttribute(AttributeName = "ItemMapTime")]
        public string ItemMapTime { get; set; }

        [XmlAttribute(AttributeName = "EmployeeID")]
        public string EmployeeID { get; set; }

        [XmlAttribute(AttributeName = "EmployeeBadgeNumber")]
        public string EmployeeBadgeNumber { get; set; }

        [XmlAttribute(AttributeName = "AssetID")]
        public string AssetID { get; set; }

        [XmlAttribute(AttributeName = "SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlAttribute(AttributeName = "DatePurchased")]
        public string DatePurchased { get; set; }

        /// <summary>
        /// Value, Quantity and CheckoutDuration stay strings here, so an empty or non-numeric
        /// attribute deserializes without error instead of failing the whole reply.
        /// </summary>
        [XmlAttribute(AttributeName = "Value")]
        public string Value { get; set; }

        [XmlAttribute(AttributeName = "CheckoutDuration")]
        public string CheckoutDuration { get; set; }

        [XmlAttribute(AttributeName = "Comment")]
        public string Comment { get; set; }

        [XmlAttribute(AttributeName = "InventoryType")]
        public string InventoryType { get; set; }

        [XmlAttribute(AttributeName = "Quantity")]
        public string Quantity { get; set; }

        /// <summary>
        /// Level1 to Level5 are five separate attributes; any level absent from the element leaves
        /// its property null.
        /// </summary>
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

        [XmlAttribute(AttributeName = "LotNumber")]
        public string LotNumber { get; set; }

        [XmlAttribute(AttributeName = "LotStatus")]
        public string LotStatus { get; set; }

        /// <summary>
        /// MessageStatus/MessageText and TagMessageStatus/TagMessageText are distinct attribute
        /// pairs read independently; an absent pair leaves both of its properties null.
        /// </summary>
        [XmlAttribute(AttributeName = "MessageStatus")]
        public string MessageStatus { get; set; }

        [XmlAttribute(AttributeName = "MessageText")]
        public string MessageText { get; set; }

        [XmlAttribute(AttributeName = "TagMessageStatus")]
        public string TagMessageStatus { get; set; }

        [XmlAttribute(AttributeName = "TagMessageText")]
        public string TagMessageText { get; set; }

        [XmlAttribute(AttributeName = "AssetStatus")]
        public string AssetStatus { get; set; }
    }

    [XmlRoot(ElementName = "Tags")]
    public class Tags
    {

        /// <summary>
        /// XmlElement on a list makes each Tag a direct child of Tags, e.g.
        /// &lt;Tags&gt;&lt;Tag/&gt;&lt;Tag/&gt;&lt;/Tags&gt; yields a list of two with no further
        /// wrapper.
        /// </summary>
        [XmlElement(ElementName = "Tag")]
        public List<Tag> Tag { get; set; }
    }

    /// <summary>
    /// The hyphenated root name must match the reply's root element exactly, or XmlSerializer
    /// rejects the document.
    /// </summary>
    [XmlRoot(ElementName = "VerifyTagInformation-Response")]
    public class VerifyTagInformationResponse
    {

        [XmlElement(ElementName = "Device")]
        public Device Device { get; set; }

        [XmlElement(ElementName = "Tags")]
        public Tags Tags { get; set; }

        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
    }

    /// <summary>
    /// The tags to check against the server, sent by the device that read them.
    /// </summary>
    [XmlRoot(ElementName = "VerifyTagInformation")]
    public class VerifyTagInformation
    {
        /// <summary>
        /// The request uses the same Device and Tags shapes as the response, so tag data read in
        /// one can be written in the other without conversion.
        /// </summary>
        [XmlElement(ElementName = "Device")]
        public Device Device { get; set; }

        [XmlElement(ElementName = "Tags")]
        public Tags Tags { get; set; }
    }
}
