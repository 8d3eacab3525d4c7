/*
 * Builds the envelope answered to a DataTables.js server-side request: the echoed draw counter,
 * row counts, column descriptions and rows as key-value dictionaries. All setters are private, so
 * instances come only from the static factories. FromRows wraps a list model with known counts,
 * FromPage wraps rows the caller already filtered and paged, and FromRowsApplyFilteringAndSorting
 * searches, sorts and pages a full array in memory. Each of these maps rows through MapRow; Failed
 * carries only an error.
 */
using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// Envelope for a DataTables.js server-side data request response.
/// </summary>
public class DataTablesApiResponse
{
    /// <summary>
    /// Cap on rows per page in FromRowsApplyFilteringAndSorting, also used when the requested
    /// length is negative.
    /// </summary>
    public const int MaximumPageSize = 2000;

    public static DataTablesApiResponse FromRows<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        ListModel<T> model,
        Func<T, string> actionUrlGenerator,
        IEnumerable<DataTablesColumn<T>> columns)
        where T : new()
    {
        // Passes a null row CSS class generator, so MapRow adds no $CssClass key.
        return FromRows<T>(owner, executionOptions, draw, model, actionUrlGenerator, null, columns);
    }

    public static DataTablesApiResponse FromRows<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        ListModel<T> model,
        Func<T, string> actionUrlGenerator,
        Func<T, string> cssClassGenerator,
        IEnumerable<DataTablesColumn<T>> columns)
        where T : new()
    {
        // Data stays a deferred projection, so MapRow runs whenever Data is enumerated.
        // RecordsTotal falls back to NumberOfRows when the model has no unfiltered count.
        return new DataTablesApiResponse
        {
            Draw = draw,
            Columns = columns.Cast<IDataTablesColumn>().ToArray(),
            Data = model.Data.Select(b => MapRow(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columns)),
            RecordsTotal = model.NumberOfRowsWithoutFilters ?? model.NumberOfRows,
            RecordsFiltered = model.NumberOfRows,
            RecordsFilteredIsLowerBound = model.IsNumberOfRowsLowerBound
        };
    }

    /// <summary>
    /// For DataTables.js: filter, order and page an already materialized result set per the request
    /// (each word of the search term matched on the string columns, any column sorted, start/length as the page).
    /// RecordsTotal is the full number of rows, RecordsFiltered the number of rows after filtering.
    /// </summary>
    public static DataTablesApiResponse FromRowsApplyFilteringAndSorting<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataTablesRequest request,
        T[] rows,
        Func<T, string> actionUrlGenerator,
        Func<T, string> cssClassGenerator,
        IEnumerable<DataTablesColumn<T>> columns)
    {
        var columnsList = columns.ToList();
        IEnumerable<T> processedRows = rows;

        // Only these columns are searched; with none, any search that has a word removes every
        // row.
        var stringColumns = columnsList.Where(b => b.DataType == DataTablesDataTypes.String || b.DataType == DataTablesDataTypes.StringMonoType).ToArray();

        if (!string.IsNullOrEmpty(request.search?.value))
        {
            var splittedSearchValue = request.search
                .value
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);

            // A row passes when every word occurs, ignoring case, in at least one string column;
            // for "ab cd" one column may hold "ab" and another "cd". A null converted value is no
            // match, and the first unmatched word rejects the row.
            processedRows = processedRows.Where(b =>
            {
                var result = false;

                foreach (var searchValue in splittedSearchValue)
                {
                    result = false;

                    foreach (var stringColumn in stringColumns)
                    {
                        result = DataBasicUtility.ConvertToString(owner, executionOptions, stringColumn.Generator(b))?.Contains(searchValue, StringComparison.OrdinalIgnoreCase) ?? false;
                        if (result)
                        {
                            break;
                        }
                    }

                    if (!result)
                    {
                        return false;
                    }
                }

                return result;
            });
        }

        if (request.order != null && request.order.Count > 0)
        {
            // Always sort at some stage.

            IOrderedEnumerable<T> enumerableOrdered = processedRows.OrderBy(b => "X");

            // The constant key above keeps the input order and only supplies an
            // IOrderedEnumerable, so each requested order becomes a ThenBy in request sequence,
            // the first acting as primary key.
            foreach (var order in request.order)
            {
                // order.column is a position in the columns passed in, not a key.
                var column = columnsList[order.column];

                // Only "asc" sorts ascending; any other dir sorts descending.
                if (order.dir == "asc")
                {
                    enumerableOrdered = enumerableOrdered.ThenBy(b => column.Generator(b));
                }
                else
                {
                    enumerableOrdered = enumerableOrdered.ThenByDescending(b => column.Generator(b));
                }
            }

            processedRows = enumerableOrdered;
        }

        // Materialized once so the filtered count and the page share one run of filtering and
        // sorting.
        var processedRowsArray = processedRows.ToArray();

        // Example: start -10 becomes 0; length -1 becomes 2000, 5000 is capped at 2000, 25 stays
        // 25.
        var start = Math.Max(0, request.start);
        var length = request.length < 0 ? MaximumPageSize : Math.Min(request.length, MaximumPageSize);

        // RecordsTotal counts every input row, RecordsFiltered the rows left after the search,
        // before paging; only the page is mapped.
        return new DataTablesApiResponse
        {
            Draw = request.draw,
            Columns = columns.Cast<IDataTablesColumn>().ToArray(),
            Data = processedRowsArray.Skip(start).Take(Math.Max(0, length)).Select(b => MapRow(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columns)).ToArray(),
            RecordsTotal = rows.Length,
            RecordsFiltered = processedRowsArray.Length
        };
    }

    public static DataTablesApiResponse FromPage<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? draw,
        IEnumerable<T> rows,
        long recordsTotal,
        long recordsFiltered,
        Func<T, string> actionUrlGenerator,
        Func<T, string> cssClassGenerator,
        IEnumerable<DataTablesColumn<T>> columns)
    {
        // Materialized once and reused for Columns and every MapRow call.
        var columnsList = columns.ToList();

        // Counts are passed through as given; RecordsFilteredIsLowerBound stays false.
        return new DataTablesApiResponse
        {
            Draw = draw,
            Columns = columnsList.Cast<IDataTablesColumn>().ToArray(),
            Data = rows.Select(b => MapRow(owner, executionOptions, b, actionUrlGenerator, cssClassGenerator, columnsList)).ToArray(),
            RecordsTotal = recordsTotal,
            RecordsFiltered = recordsFiltered
        };
    }

    public static DataTablesApiResponse Failed(
        int? draw,
        string error)
    {
        // Data is an empty array rather than null; Columns stays null and both counts stay 0.
        return new DataTablesApiResponse
        {
            Draw = draw,
            Error = error,
            Data = Array.Empty<Dictionary<string, object>>()
        };
    }

    private static Dictionary<string, object> MapRow<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        T row,
        Func<T, string> actionUrlGenerator,
        Func<T, string> cssClassGenerator,
        IEnumerable<DataTablesColumn<T>> columns)
    {
        // Each row becomes a flat dictionary: optional $DetailsLink and $CssClass, then each
        // column's Key with an optional {Key}$CssClass entry. A null generator or empty string
        // adds no entry.
        var mapped = new Dictionary<string, object>();

        var detailsLink = actionUrlGenerator?.Invoke(row);
        if (!string.IsNullOrEmpty(detailsLink))
        {
            mapped["$DetailsLink"] = detailsLink;
        }

        var cssClass = cssClassGenerator?.Invoke(row);
        if (!string.IsNullOrEmpty(cssClass))
        {
            mapped["$CssClass"] = cssClass;
        }

        // Column entries are written after the row-level ones, so a column keyed $CssClass or
        // $DetailsLink overwrites it.
        foreach (var column in columns)
        {
            var value = column.Generator(row);
            // DateTime values are replaced by the string from
            // DataUtility.ToRfc3339UtcDateTimeString; other values are stored as the generator
            // returned them.
            if (value is DateTime valueAsDateTime)
            {
                value = DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, valueAsDateTime);
            }

            mapped[column.Key] = value;

            var cellCssClass = column.CssClassGenerator?.Invoke(row);
            if (!string.IsNullOrEmpty(cellCssClass))
            {
                // For a column keyed "name" the class goes under "name$CssClass".
                var cssClassKey = $"{column.Key}$CssClass";
                mapped[cssClassKey] = cellCssClass;
            }
        }

        return mapped;
    }

    /// <summary>
    /// The draw counter sent by DataTables.js, echoed back in the response.
    /// </summary>
    public int? Draw
    {
        get;
        private set;
    }

    /// <summary>
    /// The total number of rows before filtering.
    /// </summary>
    public long RecordsTotal
    {
        get;
        private set;
    }

    /// <summary>
    /// The number of rows after filtering.
    /// </summary>
    public long RecordsFiltered
    {
        get;
        private set;
    }

    /// <summary>
    /// Set from the model's IsNumberOfRowsLowerBound by FromRows only; the other factories leave it
    /// false.
    /// </summary>
    public bool RecordsFilteredIsLowerBound
    {
        get;
        private set;
    }

    /// <summary>
    /// The columns the data rows are mapped to.
    /// </summary>
    public IDataTablesColumn[] Columns
    {
        get;
        private set;
    }

    /// <summary>
    /// The rows, each as a dictionary of column key to value.
    /// </summary>
    public IEnumerable<Dictionary<string, object>> Data
    {
        get;
        private set;
    }

    /// <summary>
    /// An error message when the request could not be fulfilled.
    /// </summary>
    public string Error
    {
        get;
        private set;
    }
}
