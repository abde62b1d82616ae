/*
 * Mirrors the request's location, reader, antenna and mode fields, but holds tags as
 * ReadEventValidationTag objects.
 */
using System.Collections.Generic;

namespace PelteRix.Models.ReadEventValidation
{
    public class ReadEventValidationResponse
    {
        public string LocationId { get; set; }
        public string ReaderId { get; set; }
        public string AntennaId { get; set; }
        public ReadEventValidationMode Mode { get; set; }
        public List<ReadEventValidationTag> Tags { get; set; }
    }
}
