/*
 * Snapshot that ScannedItem builds on selection: the tag ID plus its grouping fields, with no
 * change notification.
 */
namespace PelteRix.Models
{
    public class ScannedItemSelectedData
    {
        public string TagID { get; set; }
        public string GroupKey { get; set; }
        public string ItemGTIN { get; set; }
        public string BadgeNumber { get; set; }
        public string ItemCategory { get; set; }
    }
}
