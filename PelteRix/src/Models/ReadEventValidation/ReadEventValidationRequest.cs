/*
 * Bundles a location, reader and antenna ID, a validation mode and a collection of tag strings.
 */
using System.Collections.Generic;

namespace PelteRix.Models.ReadEventValidation
{
    public class ReadEventValidationRequest
    {
        public string LocationId { get; set; }
        public string ReaderId { get; set; }
        public string AntennaId { get; set; }
        public ReadEventValidationMode Mode { get; set; }
        public ICollection<string> Tags { get; set; }
    }
}
