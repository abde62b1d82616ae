/*
 * Pairs a tag ID with a message text.
 */
namespace PelteRix.Models.Commissioning
{
    public class TagCommissionResponses
    {
        public TagCommissionResponses()
        {
            // The parameterless constructor starts the message as "Commissioning..."; the other
            // constructor uses the caller's text.
            this.ResponseMessage = "Commissioning...";
        }

        public TagCommissionResponses(string initialText)
        {
            this.ResponseMessage = initialText;
        }

        public string TagId { get; set; }
        public string ResponseMessage { get; set; }

    }
}
