using System.Xml.Serialization;

namespace PelteRix.Models.Products
{
    /// <summary>
    /// One row of the product search, in the shape of the asset search rows.
    /// </summary>
    [XmlRoot(ElementName = "Product")]
    public class Product
    {
        [XmlElement(ElementName = "Item")]
        public string Item { get; set; }
        [XmlElement(ElementName = "PartID")]
        public string PartID { get; set; }
        [XmlElement(ElementName = "ItemName")]
        public string ItemName { get; set; }
    }
}
