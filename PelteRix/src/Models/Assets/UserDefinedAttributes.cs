/*
 * Maps a UserDefinedAttributes element whose repeated UserDefinedAttribute children each carry
 * Name, Description and Value as XML attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Assets
{
    [XmlRoot(ElementName="UserDefinedAttribute")]
    public class UserDefinedAttribute
    {
        [XmlAttribute(AttributeName="Value")]
        public string Value { get; set; }
        [XmlAttribute(AttributeName="Description")]
        public string Description { get; set; }
        [XmlAttribute(AttributeName="Name")]
        public string Name { get; set; }
    }

    [XmlRoot(ElementName="UserDefinedAttributes")]
    public class UserDefinedAttributes
    {
        /// <summary>
        /// XmlElement on the list makes each item a direct repeated child, with no extra wrapping
        /// element.
        /// </summary>
        [XmlElement(ElementName="UserDefinedAttribute")]
        public List<UserDefinedAttribute> UserDefinedAttribute { get; set; }
    }
}
