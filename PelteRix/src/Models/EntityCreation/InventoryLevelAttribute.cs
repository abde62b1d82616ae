/*
 * Holds a level ID, an attribute and a value, each starting as an empty string rather than null.
 */
namespace PelteRix.Models.EntityCreation
{
    public class InventoryLevelAttribute
    {
        public string LevelUid { get; set; } = string.Empty;
        public string LevelAttribute { get; set; } = string.Empty;
        public string LevelValue { get; set; } = string.Empty;
    }
}
