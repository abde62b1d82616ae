/*
 * Request and response shapes for listing a Geiger search field's distinct values page by page. A
 * continuation token travels in both directions, and each value comes with its tag count.
 */
using System.Collections.Generic;

namespace PelteRix.Models.Geiger
{
    public class GeigerSearchValueRequest
    {
        public GeigerSearchField GeigerSearchField { get; set; }
        public int SearchLimit { get; set; }
        public string ContinuationToken { get; set; }
        public string SearchParameter { get; set; }
    }

    public class GeigerSearchValueResponse
    {
        public GeigerSearchValue GeigerSearchValue { get; set; }
        public string ContinuationToken { get; set; }
    }

    public class GeigerSearchValue
    {
        /// <summary>
        /// Starts empty, so a response with no values still gives a list to iterate.
        /// </summary>
        public List<GeigerSearchValueResult> SearchValues { get; set; } = new List<GeigerSearchValueResult>();
    }

    /// <summary>
    /// One distinct value of a search field and how many tags carry it.
    /// </summary>
    public class GeigerSearchValueResult
    {
        public string Item { get; set; }
        public int Count { get; set; }
    }
}
