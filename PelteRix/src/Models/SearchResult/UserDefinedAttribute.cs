/*
 * A name, description and value entry with a sequence, held in the attribute lists of Asset and
 * Employee results.
 */
using System.Xml.Serialization;
namespace PelteRix.Models.SearchResult
{
    [XmlType(AnonymousType = true)]
    public class UserDefinedAttribute
    {

        /// <summary>
        /// An empty XmlAttribute() uses the property name as the attribute name.
        /// </summary>
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlAttribute()]
        public string Value { get; set; }

        /// <summary>
        /// Sequence is parsed as a decimal, so its attribute text must be numeric.
        /// </summary>
        [XmlAttribute()]
        public decimal Sequence { get; set; }
    }
}
