/*
 * Holds a DataTables.js server-side request and converts it into a Paging for the data layer. Both
 * converters compute the same page index, ORDER BY text and global search, then pass the Paging
 * through EnrichWithFilters, which adds the caller's per-column filters that pass its checks; they
 * differ only in the last Paging argument. Ordering and filter checks both rely on columns, since
 * order entries index into it and filter names must appear among its data values.
 */
namespace Draritix.Web.Core.Lists;

public class DataTablesRequest
{
    /// <summary>
    /// Maximum number of column filters accepted from a caller, so a request cannot build an unbounded WHERE clause.
    /// </summary>
    public const int MaximumFilters = 20;

    /// <summary>
    /// Maximum length of a single column filter value, so a request cannot push an unbounded literal into the WHERE clause.
    /// </summary>
    public const int MaximumFilterValueLength = 1000;
    public int draw
    {
        get;
        set;
    }

    public List<DataTablesRequestColumn> columns
    {
        get;
        set;
    }

    public List<DataTablesRequestOrder> order
    {
        get;
        set;
    }

    public int start
    {
        get;
        set;
    }

    public int length
    {
        get;
        set;
    }

    public DataTablesRequestSearch search
    {
        get;
        set;
    }

    /// <summary>
    /// Optional per-column filters, one per column that has a filter value.
    /// </summary>
    public List<DataTablesRequestFilter> filters
    {
        get;
        set;
    }

    /// <summary>
    /// Adds filters to the Paging it received and returns that same instance; with no filters or no
    /// columns it returns paging untouched.
    /// </summary>
    private Paging EnrichWithFilters(Paging paging)
    {
        if (this.filters == null || columns == null)
        {
            return paging;
        }

        foreach (var filter in this.filters)
        {
            // Counts filters already on paging, so at most 20 end up there; later filters are
            // dropped.
            if (paging.ColumnFilters.Count >= MaximumFilters)
            {
                break;
            }

            if (string.IsNullOrEmpty(filter.name))
            {
                continue;
            }

            if (!PagingFilterOperators.IsColumnFilterOperator(filter.op))
            {
                continue;
            }

            if (filter.value == null || filter.value.Length > MaximumFilterValueLength)
            {
                continue;
            }

            // A filter must name a column the request itself lists, by its data value; others are
            // skipped.
            var belongsToRequest = columns.Any(d => d.data == filter.name);
            if (!belongsToRequest)
            {
                continue;
            }

            // Every accepted filter is joined with "and".
            paging.ColumnFilters.Add(new PagingFilter(filter.name, filter.op, filter.value, "and"));
        }

        return paging;
    }

    /// <summary>
    /// Creates a paged request from the request of DataTables.js.
    /// </summary>
    /// <returns>Details to perform the request.</returns>
    public Paging ToPaging(bool? includeExternalItems)
    {
        var page = this.draw;

        var start = this.start;
        // Integer division: start 50 with length 25 gives 2, and start 60 gives 2 as well.
        var page2 = start / this.length;
        var length = this.length;

        string orderBy;
        // Builds a comma-separated list of column data values with " desc" where dir is exactly
        // "desc", e.g. order column 2 desc then column 0 asc over data name, id, created gives
        // "created desc,name".
        if (this.order != null && this.order.Count > 0)
        {
            bool first = true;
            var sb = new System.Text.StringBuilder(this.order.Count * 16);
            foreach (DataTablesRequestOrder formRequestOrder in this.order)
            {
                var columnId = this.columns?[formRequestOrder.column]
                    .data;

                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(",");
                }

                sb.Append(columnId);
                if (formRequestOrder.dir == "desc")
                {
                    sb.Append(" desc");
                }
            }

            orderBy = sb.ToString();
        }
        else
        {
            orderBy = null;
        }

        // Raw global search text, null when no search object was sent.
        var filter = this.search?.value;

        // A null includeExternalItems becomes false.
        var paging = new Paging(
            page,
            start,
            page2,
            length,
            orderBy,
            filter,
            includeExternalItems.GetValueOrDefault());

        return this.EnrichWithFilters(paging);
    }

    /// <summary>
    /// Same conversion as ToPaging but passes null instead of a boolean as the last Paging
    /// argument.
    /// </summary>
    public Paging ToPagingNotOrganisationSpecific()
    {
        var page = this.draw;

        var start = this.start;
        var page2 = start / this.length;
        var length = this.length;

        string orderBy;
        if (this.order != null && this.order.Count > 0)
        {
            bool first = true;
            var sb = new System.Text.StringBuilder(this.order.Count * 16);
            foreach (DataTablesRequestOrder formRequestOrder in this.order)
            {
                var columnId = this.columns?[formRequestOrder.column]
                    .data;

                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(",");
                }

                sb.Append(columnId);
                if (formRequestOrder.dir == "desc")
                {
                    sb.Append(" desc");
                }
            }

            orderBy = sb.ToString();
        }
        else
        {
            orderBy = null;
        }

        var filter = this.search?.value;

        var paging = new Paging(
            page,
            start,
            page2,
            length,
            orderBy,
            filter,
            null);

        return this.EnrichWithFilters(paging);
    }
}
