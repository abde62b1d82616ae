/*
 * Holds a single tag ID, a list of tag IDs and two boolean flags for a commissioning request.
 */
using System.Collections.Generic;

namespace PelteRix.Models.Commissioning
{
    public class TagCommissionInput
    {
        public string SingleTagId { get; set; }
        public bool IsSingleTag { get; set; }
        public List<string> MultipleTagIds { get; set; }
        public bool IsAltogether { get; set; }
    }
}
