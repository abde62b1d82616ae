/*
 * One search result for a scanned tag: its type, IDs and mapping dates, optional linked Product,
 * Asset, Employee and Location, and the search status and message.
 */
using System;
using System.Xml.Serialization;
using PelteRix.Utils.Enums;

namespace PelteRix.Models.SearchResult
{
    public class RfidTag
    {
        public RfidTagType TagType { get; set; }
        public string TagId { get; set; }
        public string ItemId { get; set; }
        public string ContainerId { get; set; }
        /// <summary>
        /// Nullable, so an unset mapping date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? TagMappingDate { get; set; }
        public DateTime? ContainerMappingDate { get; set; }
        public Product Product { get; set; }
        public Asset Asset { get; set; }
        public Employee Employee { get; set; }
        public Location Location { get; set; }
        public string SearchStatus { get; set; }
        public string SearchMessage { get; set; }
    }
}
