/*
 * Holds paging, sorting and filter settings for a list request and turns them into a URL query
 * string or a readable label. Values come from the properties or the full constructor, and extra
 * conditions are added to MandatoryFilters. ToQueryString then writes only the settings that are
 * present, joined by '&' through Prepend. Draw and Start are stored but never written to either
 * output.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    public class Paging
    {
        public const int AllRows = -1;
        private int draw;
        private int? start;
        private int? page;
        private int? numberOfRows;
        private string sorting;
        private string filter;
        private bool? includeExternalItems;

        public Paging()
        {
        }

        /// <summary>
        /// Because the int arguments fill nullable properties, Page and NumberOfRows always have
        /// values afterwards, so ToQueryString always emits both.
        /// </summary>
        public Paging(int draw, int start, int page, int numberOfRows, string sorting, string filter, bool? includeExternalItems)
        {
            Draw = draw;
            Start = start;
            Page = page;
            NumberOfRows = numberOfRows;
            Sorting = sorting;
            Filter = filter;
            IncludeExternalItems = includeExternalItems;
        }

        /// <summary>
        /// Created with each instance and never replaced; callers add filters through
        /// MandatoryFilters.
        /// </summary>
        readonly List<PagingFilter> _mandatoryFilters = new List<PagingFilter>();
        
        /// <summary>
        /// Create a paging object only for representing the include external items filter.
        /// </summary>
        public static Paging CreateExternalItems(bool includeExternalItems)
        {
            // Only IncludeExternalItems is set, so ToQueryString returns just
            // "includeExternalItems=true" or "includeExternalItems=false", and Label gives "No
            // page".
            return new Paging()
            {
                IncludeExternalItems = includeExternalItems
            };
        }

        public int Draw
        {
            get => draw;
            set => draw = value;
        }

        public int? Start
        {
            get => start;
            set => start = value;
        }

        public int? Page
        {
            get => page;
            set => page = value;
        }

        public int? NumberOfRows
        {
            get => numberOfRows;
            set => numberOfRows = value;
        }

        public string Sorting
        {
            get => sorting;
            set => sorting = value;
        }

        public string Filter
        {
            get => filter;
            set => filter = value;
        }

        public bool? IncludeExternalItems
        {
            get => includeExternalItems;
            set => includeExternalItems = value;
        }

        public List<PagingFilter> MandatoryFilters => _mandatoryFilters;

        public string ToQueryString()
        {
            // Parameters are written in a fixed order, with no leading '?'. Example: Page 2,
            // NumberOfRows 10 and Sorting "name asc" give
            // "page=2&numberOfRows=10&sorting=name+asc", since URL encoding turns the space into
            // '+'.
            var sb = new StringBuilder(128);

            if (Page.HasValue)
            {
                sb.Append("page=");
                sb.Append(Page);
            }

            if (NumberOfRows.HasValue)
            {
                // Page is the only parameter written without Prepend. Every later one adds '&'
                // only if something came before, so a null Page leaves no leading '&'.
                Prepend(ref sb);
                sb.Append("numberOfRows=");
                sb.Append(NumberOfRows);
            }

            if (!string.IsNullOrEmpty(Sorting))
            {
                Prepend(ref sb);
                sb.Append("sorting=");
                sb.Append(WebUtility.UrlEncode(Sorting));
            }

            if (!string.IsNullOrEmpty(Filter))
            {
                Prepend(ref sb);
                sb.Append("filter=");
                sb.Append(WebUtility.UrlEncode(Filter));
            }

            if (IncludeExternalItems.HasValue)
            {
                Prepend(ref sb);
                sb.Append("includeExternalItems=");
                sb.Append(WebUtility.UrlEncode(IncludeExternalItems.Value ? "true" : "false"));
            }

            if (MandatoryFilters != null && MandatoryFilters.Count > 0)
            {
                Prepend(ref sb);
                sb.Append("mandatoryFilters=");
                // The whole filter list goes out as one JSON array of objects with Name, Operator,
                // Value and LogicalOperator, URL-encoded as a single value.
                sb.Append(WebUtility.UrlEncode(Newtonsoft.Json.JsonConvert.SerializeObject(MandatoryFilters)));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The text description of the current settings.
        /// </summary>
        public string Label
        {
            get
            {
                // Builds readable text, not a query: values are not encoded, and external items
                // and mandatory filters are left out. Example: Page 2, NumberOfRows 10 and Sorting
                // "name" give "Page 2 with 10 rows, sorted by name".
                var sb = new StringBuilder(128);

                if (Page.HasValue)
                {
                    sb.Append("Page ");
                    sb.Append(Page);
                }
                else
                {
                    sb.Append("No page");
                }

                if (NumberOfRows.HasValue)
                {
                    sb.Append(" with ");
                    sb.Append(NumberOfRows);
                    sb.Append(" rows");
                }

                if (!string.IsNullOrEmpty(Sorting))
                {
                    sb.Append(", sorted by ");
                    sb.Append(Sorting);
                }

                if (!string.IsNullOrEmpty(Filter))
                {
                    sb.Append(", filtered by ");
                    sb.Append(Filter);
                }

                return sb.ToString();
            }
        }

        public override string ToString()
        {
            return Label;
        }

        private static void Prepend(ref StringBuilder sb)
        {
            // Puts the separator only between parameters, never before the first.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
        }
    }
}
