using System.Xml.Serialization;

namespace PelteRix.Models.Geiger
{
    /// <summary>
    /// A field a Geiger search list can be built on. Read as JSON from the search filter and as XML
    /// inside the device settings; two instances naming the same field are equal.
    /// </summary>
    [XmlRoot(ElementName = "GeigerSearchField")]
    public class GeigerSearchField
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string SearchType { get; set; }
        public string Entity { get; set; }
        public string Element { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GeigerSearchField other
                && SearchType == other.SearchType
                && Entity == other.Entity
                && Element == other.Element
                && Name == other.Name;
        }

        public override int GetHashCode()
        {
            return (SearchType + "." + Entity + "." + Element + "." + Name).GetHashCode();
        }
    }

    /// <summary>
    /// One choice of default search field on the settings page; the blank choice has no key.
    /// </summary>
    public class GeigerSearchFieldSelection
    {
        public string Key { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
