/*
 * SQLite table for scanned tags, with the same columns as ScannedLocation plus a group key, a
 * description and a GTIN.
 */
using SQLite;
using System;

namespace PelteRix.DB.Models.ScannedTags
{
    public class ScannedTag
    {
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }
        public int TagReadIndex { get; set; }
        public string ItemCategory { get; set; }
        public string ItemName { get; set; }
        public string RSSI { get; set; }
        public string BadgeNumber { get; set; }
        /// <summary>
        /// NotNull and Unique make inserting a duplicate or null ItemIdentifier fail, so each tag
        /// has at most one row.
        /// </summary>
        [NotNull, Unique]
        public string ItemIdentifier { get; set; }
        public string ItemNumber { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDetailsFetched { get; set; }
        public string TagDetailXml { get; set; }
        public string LotStatus { get; set; }
        public DateTime LastFetchAttempt { get; set; }
        public string GroupKey { get; set; }
        public string Description { get; set; }
        public string ItemGTIN { get; set; }
    }
}
