/*
 * A search-result asset: Product's data plus asset identity, monetary and duration values held as
 * decimals, a status, and a list of user-defined attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PelteRix.Utils.Enums;

namespace PelteRix.Models.SearchResult
{
    public class Asset : Product
    {
        /// <summary>
        /// Starting with an empty list lets callers add attributes at once without a null check,
        /// unless the property is later set to null.
        /// </summary>
        public Asset()
        {
            UserDefinedAttributes = new List<UserDefinedAttribute>();
        }
        public string AssetID { get; set; }
        public string TagID { get; set; }
        public string SerialNumber { get; set; }
        public string DatePurchased { get; set; }
        public decimal Value { get; set; }
        public decimal CheckoutDuration { get; set; }
        public string Comment { get; set; }
        public string Status { get; set; }
        public List<UserDefinedAttribute> UserDefinedAttributes { get; set; }
    }
}
