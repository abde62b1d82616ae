/*
 * A search-result employee: identity, badge and work details, status, image, and a list of
 * user-defined attributes.
 */
using System.Collections.Generic;

namespace PelteRix.Models.SearchResult
{
    public class Employee
    {
        /// <summary>
        /// The list starts empty so attributes can be added without a null check.
        /// </summary>
        public Employee()
        {
            UserDefinedAttributes = new List<UserDefinedAttribute>();
        }

        public decimal UniqueID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Badge { get; set; }
        public string Company { get; set; }
        public string Trade { get; set; }
        public string Status { get; set; }
        public string Image { get; set; }
        public List<UserDefinedAttribute> UserDefinedAttributes { get; set; }

    }
}
