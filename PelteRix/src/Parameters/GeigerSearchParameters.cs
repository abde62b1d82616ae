/*
 * Mutable holder with a single settable GeigerSearchType value and no other state.
 */
namespace PelteRix.Parameters
{
    public class GeigerSearchParameters
    {
        public GeigerSearchType GeigerSearchType { get; set; }
    }
}
