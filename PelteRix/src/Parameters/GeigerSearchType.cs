/*
 * Two Geiger search kinds, by Element or by Value.
 */
namespace PelteRix.Parameters
{
    public enum GeigerSearchType
    {
        Element,
        Value,
    }
}
