namespace PelteRix.Models.ReadEventValidation
{
    /// <summary>
    /// The move the server suggests for a read tag; the app reads none of its fields.
    /// </summary>
    public class SuggestedImove
    {
    }
}
