namespace PelteRix.Models.Encoding
{
    /// <summary>
    /// A tag that was re-encoded: the ID it had and the ID written to it.
    /// </summary>
    public class EncodedTagMap
    {
        public string ExistingTagID { get; set; }
        public string UpdatedTagID { get; set; }
    }
}
