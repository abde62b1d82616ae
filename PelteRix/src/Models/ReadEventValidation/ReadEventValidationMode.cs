/*
 * Selects whether read event validation runs in Portal or Area mode.
 */
namespace PelteRix.Models.ReadEventValidation
{
    public enum ReadEventValidationMode
    {
        Portal,
        Area
    }
}
