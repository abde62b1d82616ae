using System.Collections.Generic;
using Com.Zebra.Rfid.Api3;
using PelteRix.Models.SearchResult;

namespace PelteRix.Models.Geiger
{
    public class GeigerSearchListRequest
    {
        public GeigerSearchField SearchField { get; set; }
        public string SearchValue { get; set; }
        public int ResultLimit { get; set; }
    }

    public class GeigerSearchListResponse
    {
        public GeigerSearchField SearchField { get; set; }
        public string SearchValue { get; set; }
        public List<RfidTag> RfidTags { get; set; } = new List<RfidTag>();
    }

    /// <summary>
    /// What the locate and validate pages are opened with: the search and how the reader runs it.
    /// </summary>
    public class GeigerSearchList
    {
        public GeigerSearchListRequest GeigerSearchListRequest { get; set; }
        public SESSION Session { get; set; }
        public INVENTORY_STATE InventoryState { get; set; }
    }
}
