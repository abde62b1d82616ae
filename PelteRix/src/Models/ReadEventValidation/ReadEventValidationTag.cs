/*
 * Pairs one RfidTag with a SuggestedImove from the SearchResult models.
 */
using PelteRix.Models.SearchResult;

namespace PelteRix.Models.ReadEventValidation
{
    public class ReadEventValidationTag
    {
        public RfidTag RfidTag { get; set; }
        public SuggestedImove SuggestedImove { get; set; }
    }
}
