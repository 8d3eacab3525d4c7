/*
 * Holds the parameters of one paged list request (page, row count, sorting, text filter, an
 * external items flag and two lists of filter conditions) and turns them into a URL query string
 * or a readable label. ToQueryString writes only the values that are set, in a fixed order, and
 * serializes the filter lists as JSON. Draw and Start are carried but appear in neither output.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;

using Newtonsoft.Json;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// Knows about a client side interactive list.
/// </summary>
public class Paging
{
    /// <summary>
    /// Same -1 value as the option that the page size select in ListTableMarkup shows with the All
    /// label.
    /// </summary>
    public const int AllRows = -1;

    public Paging()
    {
    }

    /// <summary>
    /// The int arguments are assigned to nullable properties, so a Paging built here always has
    /// Start, Page and NumberOfRows set, and ToQueryString always writes page and numberOfRows.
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
    /// Every other property keeps its default, so ToQueryString of CreateExternalItems(true)
    /// returns only includeExternalItems=true.
    /// </summary>
    public static Paging CreateExternalItems(bool includeExternalItems)
    {
        return new Paging
        {
            IncludeExternalItems = includeExternalItems
        };
    }

    public int Draw { get; set; }

    public int? Start { get; set; }

    public int? Page { get; set; }

    public int? NumberOfRows { get; set; }

    public string Sorting { get; set; }

    public string Filter { get; set; }

    public bool? IncludeExternalItems { get; set; }

    /// <summary>Conditions that always apply to the request, not the ones added by the user in the list interface.</summary>
    public List<PagingFilter> MandatoryFilters { get; } = new List<PagingFilter>();

    /// <summary>Conditions added by the user in the list interface.</summary>
    public List<PagingFilter> ColumnFilters { get; } = new List<PagingFilter>();

    /// <summary>
    /// Example: Page 2, NumberOfRows 50 and Sorting "name asc" give
    /// page=2&amp;numberOfRows=50&amp;sorting=name+asc, because WebUtility.UrlEncode turns the
    /// space into a plus.
    /// </summary>
    public string ToQueryString()
    {
        StringBuilder sb = new StringBuilder(128);

        if (Page is not null)
        {
            sb.Append("page=");
            sb.Append(Page);
        }

        if (NumberOfRows is not null)
        {
            AmpersandIfNeeded();
            sb.Append("numberOfRows=");
            sb.Append(NumberOfRows);
        }

        if (!string.IsNullOrEmpty(Sorting))
        {
            AmpersandIfNeeded();
            sb.Append("sorting=");
            sb.Append(WebUtility.UrlEncode(Sorting));
        }

        if (!string.IsNullOrEmpty(Filter))
        {
            AmpersandIfNeeded();
            sb.Append("filter=");
            sb.Append(WebUtility.UrlEncode(Filter));
        }

        if (IncludeExternalItems is not null)
        {
            AmpersandIfNeeded();
            sb.Append("includeExternalItems=");
            sb.Append(WebUtility.UrlEncode(IncludeExternalItems.Value ? "true" : "false"));
        }


        if (MandatoryFilters != null && MandatoryFilters.Count > 0)
        {
            AmpersandIfNeeded();
            sb.Append("mandatoryFilters=");
            // The list is serialized with Newtonsoft.Json, whose JsonProperty attributes on
            // PagingFilter fix the property names, and the result is URL encoded as a single
            // value.
            sb.Append(WebUtility.UrlEncode(JsonConvert.SerializeObject(MandatoryFilters)));
        }

        if (ColumnFilters.Count > 0)
        {
            AmpersandIfNeeded();
            sb.Append("columnFilters=");
            sb.Append(WebUtility.UrlEncode(JsonConvert.SerializeObject(ColumnFilters)));
        }

        return sb.ToString();

        // Tests the builder length instead of a flag, so whichever parameter is written first gets
        // no leading ampersand.
        void AmpersandIfNeeded()
        {
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
        }
    }

    /// <summary>
    /// Unlike the query string, the label inserts Sorting and Filter unencoded and ignores
    /// IncludeExternalItems and both filter lists; Page 3, 100 rows and Sorting "date" give "Page 3
    /// with 100 rows, sorted by date".
    /// </summary>
    public string Label
    {
        get
        {
            var sb = new StringBuilder(128);

            if (Page is not null)
            {
                sb.Append("Page ");
                sb.Append(Page);
            }
            else
            {
                sb.Append("No page");
            }

            if (NumberOfRows is not null)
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
}
