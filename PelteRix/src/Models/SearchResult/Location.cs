using System.Collections.Generic;

namespace PelteRix.Models.SearchResult
{
    /// <summary>
    /// Where a tag stands in inventory; null on a tag that is not in inventory.
    /// </summary>
    public class Location
    {
        public Location()
        {
            UserDefinedAttributes = new List<UserDefinedAttribute>();
        }

        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public string Level3 { get; set; }
        public string Level4 { get; set; }
        public string Level5 { get; set; }
        public List<UserDefinedAttribute> UserDefinedAttributes { get; set; }
    }
}
