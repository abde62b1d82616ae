/*
 * SQLite table of scanned items with one row per ItemIdentifier, carrying read order, signal
 * strength, selection state and fetched detail XML.
 */
using SQLite;
using System;

namespace PelteRix.DB.Models.ScannedLocation
{
    public class ScannedLocation
    {
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }
        public int TagReadIndex { get; set; }
        public string ItemCategory { get; set; }
        public string ItemName { get; set; }
        public string RSSI { get; set; }
        public string BadgeNumber { get; set; }
        /// <summary>
        /// NotNull and Unique make SQLite reject a second row with the same ItemIdentifier, or a
        /// row where it is null.
        /// </summary>
        [NotNull, Unique]
        public string ItemIdentifier { get; set; }
        public string ItemNumber { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDetailsFetched { get; set; }
        public string TagDetailXml { get; set; }
        public string LotStatus { get; set; }
        public DateTime LastFetchAttempt { get; set; }
    }
}
