using System.Xml.Serialization;

namespace PelteRix.Models.Encoding
{
    /// <summary>
    /// The next tag ID to encode, sent by the server as &lt;string&gt;ID&lt;/string&gt;.
    /// </summary>
    [XmlRoot(ElementName = "string")]
    public class String
    {
        [XmlText]
        public string Text { get; set; }
    }
}
