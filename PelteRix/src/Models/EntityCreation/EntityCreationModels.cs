/*
 * Plain data holders for a location query response: a five-level location hierarchy plus lists of
 * level codes and attributes, defaulted to empty values rather than null on construction.
 */
using System.Collections.Generic;

namespace PelteRix.Models.EntityCreation
{
    public class LocationQueryResponse
    {
        /// <summary>
        /// Starts as an empty relationship, so its level properties can be read before anything is
        /// assigned.
        /// </summary>
        public InventoryLevelRelationship InventoryLevelRelationship { get; set; } = new InventoryLevelRelationship();
        public List<InventoryLevelCode> InventoryLevelCodes { get; set; } = new List<InventoryLevelCode>();
        public List<InventoryLevelAttribute> InventoryLevelAttributes { get; set; } = new List<InventoryLevelAttribute>();
    }

    public class InventoryLevelRelationship
    {
        public string LocationLevel1 { get; set; } = string.Empty;
        public string LocationLevel2 { get; set; } = string.Empty;
        public string LocationLevel3 { get; set; } = string.Empty;
        public string LocationLevel4 { get; set; } = string.Empty;
        public string LocationLevel5 { get; set; } = string.Empty;
    }

    public class InventoryLevelCode
    {
        /// <summary>
        /// Defaults to 0 until set, and no range is enforced here.
        /// </summary>
        public int LevelNumber { get; set; }
        public string LevelCode { get; set; } = string.Empty;
        public string LevelDescription { get; set; } = string.Empty;
    }
}
