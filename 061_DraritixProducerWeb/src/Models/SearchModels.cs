/*
 * Pairs a search string with its results, each having label, application, module, decimal Id and
 * icon URL; Results starts null.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Web.Models
{


    public class SearchModel
    {
        public string SearchString { get; set; }

        public List<SearchResult> Results { get; set; }
    }

    public class SearchResult
    {
        public string Label { get; set; }

        public string Application { get; set; }

        public string Module { get; set; }

        public decimal Id { get; set; }

        public string IconUrl { get; set; }
    }
}
