/*
 * Builds the response a server-side list loads, in the DataTables shape: the echoed draw counter,
 * the total and filtered record counts, the column descriptions and one dictionary per row.
 * FromRows takes a ListModel whose counts were computed elsewhere.
 * FromRowsApplyFilteringAndSorting searches, sorts and pages a full array in memory. FromPage
 * takes a page and counts that the caller already has. Failed carries only an error. Every path
 * that produces rows sends each row through DataBuilder, which runs the column generators. The
 * setters are private, so only these factories fill a response.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Web.Core.Lists;

public class ListApiResponse
{
    /// <summary>
    /// A negative requested length becomes 2000, and a larger one is clamped to 2000.
    /// </summary>
    public const int MaximumPageSize = 2000;

    public int? Draw { get; private set; }
    
    public long RecordsTotal { get; private set; }
    
    public long RecordsFiltered { get; private set; }

    /// <summary>
    /// Only FromRows sets this, copying it from the model.
    /// </summary>
    public bool RecordsFilteredIsLowerBound { get; private set; }

    public IListColumn[] Columns { get; private set; }
    
    /// <summary>
    /// FromRows stores a lazy Select here, so the generators run each time Data is enumerated. The
    /// other factories store a finished array.
    /// </summary>
    public IEnumerable<Dictionary<string, object?>> Data { get; private set; }

    public string? Error { get; private set; }
    
    public static ListApiResponse FromRows<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        ListModel<T> model,
        Func<T, string?> actionUrlGenerator,
        IEnumerable<ListColumn<T>> columns)
        where T : new()
    {
        // This overload passes a null row CSS class generator. DataBuilder skips it through
        // ?.Invoke.
        Func<T, string?> cssClassGenerator = null;

        return FromRows<T>(owner, executionOptions, draw, model, actionUrlGenerator, cssClassGenerator, columns);
    }

    public static ListApiResponse FromRows<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        ListModel<T> model,
        Func<T, string?> actionUrlGenerator,
        Func<T, string?> cssClassGenerator,
        IEnumerable<ListColumn<T>> columns)
        where T : new()
    {
        // When the model has no unfiltered count, RecordsTotal falls back to NumberOfRows. For
        // example, a null NumberOfRowsWithoutFilters with NumberOfRows 40 makes both counts 40.
        ListApiResponse response = new ListApiResponse
        {
            Draw = draw,
            Columns = columns.Cast<IListColumn>().ToArray(),
            Data = model.Data.Select(b => DataBuilder<T>(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columns)),
            RecordsTotal = model.NumberOfRowsWithoutFilters ?? model.NumberOfRows,
            RecordsFiltered = model.NumberOfRows,
            RecordsFilteredIsLowerBound = model.IsNumberOfRowsLowerBound
        };

        return response;
    }

    public static ListApiResponse FromRowsApplyFilteringAndSorting<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataTablesRequest request,
        T[] rows,
        Func<T, string?> actionUrlGenerator,
        Func<T, string?> cssClassGenerator,
        IEnumerable<ListColumn<T>> columns)
    {
        List<ListColumn<T>> columnsList = columns.ToList();

        IEnumerable<T> filteredRows = rows;
       
        // The search looks only at columns of type "string" or "string-monotype".
        ListColumn<T>[] stringColumns = columnsList.Where(
            b =>
                b.DataType == "string" ||
                b.DataType == "string-monotype"
        ).ToArray();

        if (!string.IsNullOrEmpty(request.search?.value))
        {
            // The search text is split on spaces. A row matches when every term appears, ignoring
            // case, in at least one string column. For "foo bar", "foo" can match one column and
            // "bar" another.
            string[] splittedSearchValue = request.search.value.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            filteredRows = filteredRows.Where(
                b =>
                {
                    bool match = false;

                    foreach(string searchValue in splittedSearchValue)
                    {
                        // The flag is reset for each term, so it ends true only when the last term
                        // checked has matched.
                        match = false;

                        foreach (ListColumn<T> listColumn in stringColumns)
                        {
                            // A cell whose string form is null counts as no match.
                            match =
                                DataBasicUtility
                                    .ConvertToString(owner, executionOptions, listColumn.Generator(b))?
                                    .Contains(searchValue, StringComparison.OrdinalIgnoreCase)
                                ??
                                false;

                            if (match)
                            {
                                break;
                            }
                        }

                        // The first term with no match stops the loop and rejects the row.
                        if (!match)
                        {
                            break;
                        }
                    }

                    return match;
                }
            ); 
        }

        T[] allFilteredRows;
        
        if (request.order != null &&
            request.order.Count > 0)
        {
            // Sorting on a constant key returns an IOrderedEnumerable without changing the row
            // order, because OrderBy is stable. This lets every requested order go through ThenBy.
            IOrderedEnumerable<T>? orderedRows =
                filteredRows.OrderBy(b => "X");

            foreach (DataTablesRequestOrder listRequestOrder in request.order)
            {
                // The requested column index picks from columnsList by position. Any dir other
                // than "asc" sorts descending.
                ListColumn<T> column = columnsList[listRequestOrder.column];

                if (listRequestOrder.dir == "asc")
                {
                    // column is declared inside the loop, so each lambda keeps its own column and
                    // not the last one.
                    orderedRows = orderedRows.ThenBy(b => column.Generator(b));
                }
                else
                {
                    orderedRows = orderedRows.ThenByDescending(b => column.Generator(b));
                }
            }

            filteredRows = orderedRows;
        }

        // The rows are materialized once, so the count and the paging do not filter or sort again.
        allFilteredRows = filteredRows.ToArray();

        // For example, start -5 becomes 0. A length of -1 or 5000 becomes 2000, and a length of 25
        // stays 25.
        int start = Math.Max(0, request.start);
        int length = request.length < 0 ? MaximumPageSize : Math.Min(request.length, MaximumPageSize);

        // RecordsTotal is the unfiltered array length. Only the requested page is turned into
        // dictionaries.
        ListApiResponse response = new ListApiResponse
        {
            Draw = request.draw,
            Columns = columnsList.Cast<IListColumn>().ToArray(),
            Data = allFilteredRows.Skip(start).Take(Math.Max(0, length)).Select(
                b => DataBuilder<T>(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columns)
            ).ToArray(),
            RecordsTotal = rows.Length,
            RecordsFiltered = allFilteredRows.Length
        };

        return response;
    }

    public static ListApiResponse FromPage<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        IEnumerable<T> rows,
        long recordsTotal,
        long recordsFiltered,
        Func<T, string?> actionUrlGenerator,
        Func<T, string?> cssClassGenerator,
        IEnumerable<ListColumn<T>> columns)
    {
        // The given counts are used as they are, and the rows are neither filtered nor paged here.
        List<ListColumn<T>> columnsList = columns.ToList();

        ListApiResponse response = new ListApiResponse
        {
            Draw = draw,
            Columns = columnsList.Cast<IListColumn>().ToArray(),
            Data = rows.Select(
                b => DataBuilder(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columnsList)
            ).ToArray(),
            RecordsTotal = recordsTotal,
            RecordsFiltered = recordsFiltered
        };

        return response;
    }

    /// <summary>
    /// Columns stays null and both counts stay 0, so ListExportTable.From returns null for this
    /// response.
    /// </summary>
    public static ListApiResponse Failed(int? draw, string error)
    {
        ListApiResponse response = new ListApiResponse
        {
            Draw = draw,
            Error = error,
            Data = Array.Empty<Dictionary<string, object>>()
        };

        return response;
    }

    /// <summary>
    /// Turns one row into a dictionary keyed by column key. Special entries use keys starting with
    /// '$' and are added only when their generator returns a non-empty string.
    /// </summary>
    private static Dictionary<string, object?> DataBuilder<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        T row,
        Func<T, string?> actionUrlGenerator,
        Func<T, string?> cssClassGenerator,
        IEnumerable<ListColumn<T>> columns)
    {
        Dictionary<string, object?> data = new Dictionary<string, object?>();
        
        string? actionUrl = actionUrlGenerator?.Invoke(row);

        if (!string.IsNullOrEmpty(actionUrl))
        {
            data["$DetailsLink"] = actionUrl;
        }

        string? cssClass = cssClassGenerator?.Invoke(row);

        if (!string.IsNullOrEmpty(cssClass))
        {
            data["$CssClass"] = cssClass;
        }

        foreach (ListColumn<T> column in columns)
        {
            object? cell = column.Generator(row);

            // Only DateTime cells are turned into an RFC 3339 UTC string, which ListExportTable
            // parses back for date columns. Other types are stored as they are.
            if (cell is DateTime dt)
            {
                cell = DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, dt);
            }

            // If two columns share a key, the later column's value overwrites the earlier one.
            data[column.Key] = cell;

            string? cellCssClass = column.CssClassGenerator?.Invoke(row);

            if (!string.IsNullOrEmpty(cellCssClass))
            {
                // A column with key "Name" gets its cell class under "Name$CssClass".
                string cssProperty = column.Key + "$CssClass";
                
                data[cssProperty] = cellCssClass;
            }
        }

        return data;
    }
}
