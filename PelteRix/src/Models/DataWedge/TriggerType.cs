/*
 * Names two trigger kinds, HARD and SOFT, among the DataWedge models.
 */
namespace PelteRix.Models.DataWedge
{
    public enum TriggerType
    {
        HARD,
        SOFT
    }
}
