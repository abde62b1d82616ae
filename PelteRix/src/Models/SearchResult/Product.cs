namespace PelteRix.Models.SearchResult
{
    /// <summary>
    /// The product part of a search result; an asset carries the same fields.
    /// </summary>
    public class Product
    {
        public string Item { get; set; }
        public string PartID { get; set; }
        public string CategoryCode { get; set; }
        public string ItemName { get; set; }
        public string BrandName { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
    }
}
