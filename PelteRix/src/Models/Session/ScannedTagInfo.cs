/*
 * Pairs a scanned tag ID with how many times it was seen.
 */
namespace PelteRix.Models.Session
{
    public class ScannedTagInfo
    {
        public string TagId { get; set; }
        public int TagSeenCount { get; set; }
    }
}
