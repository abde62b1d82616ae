/*
 * XML-serialisation shape of an Asset element: each property maps one child element of the same
 * name, all kept as strings, plus a nested list of user-defined attributes.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Assets
{
    /// <summary>
    /// XmlRoot takes effect only when Asset is the document root; as a child, the element name
    /// comes from the containing member.
    /// </summary>
    [XmlRoot(ElementName = "Asset")]
    public class Asset
    {
        [XmlElement(ElementName = "Item")]
        public string Item { get; set; }

        [XmlElement(ElementName = "PartID")]
        public string PartID { get; set; }

        [XmlElement(ElementName = "CategoryCode")]
        public string CategoryCode { get; set; }

        [XmlElement(ElementName = "ItemName")]
        public string ItemName { get; set; }

        [XmlElement(ElementName = "BrandName")]
        public string BrandName { get; set; }
        
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        
        [XmlElement(ElementName = "Image")]
        public string Image { get; set; }
        
        [XmlElement(ElementName = "AssetID")]
        public string AssetID { get; set; }
        
        [XmlElement(ElementName = "TagID")]
        public string TagID { get; set; }
        
        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber { get; set; }
        
        /// <summary>
        /// Dates, value and duration stay raw text with no parsing here, so callers must convert
        /// them; a missing element leaves the property null.
        /// </summary>
        [XmlElement(ElementName = "DatePurchased")]
        public string DatePurchased { get; set; }
        
        [XmlElement(ElementName = "Value")]
        public string Value { get; set; }
        
        [XmlElement(ElementName = "CheckoutDuration")]
        public string CheckoutDuration { get; set; }
        
        [XmlElement(ElementName = "Comment")]
        public string Comment { get; set; }
        
        [XmlElement(ElementName = "Status")]
        public string Status { get; set; }
        
        /// <summary>
        /// When the UserDefinedAttributes element is absent, this stays null rather than an empty
        /// object.
        /// </summary>
        [XmlElement(ElementName = "UserDefinedAttributes")]
        public UserDefinedAttributes UserDefinedAttributes { get; set; }
    }

}
