using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using System.Linq;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// Vertaalt een tabelverzoek met bladeren, sorteren, filteren en zoeken naar een vraagobject.
///
/// Sortering wordt verwezenlijkt met ORDER BY; elke zoekterm moet in ten minste één zoekkolom voorkomen; het bladeren door schermpagina's wordt verwezenlijkt met STARTINDEX.
/// Optioneel wordt daarnaast gefilterd op een geïndexeerde commons_search_document kolom.
/// </summary>
public static class PagingQuery
{
    //<summary>
    // Minimum number of characters in a word that has contains mode.
    //</summary>
    public const int MinimumContainsWordLength = 2;

    //<summary>
    // Minimum length for a search term to actually filter commons_search_document (trigram index minimum).
    //</summary>
    public const int MinimumSearchDocumentTermLength = 3;

    /// <summary>
    /// Bouwt een vraagobject van pagingparameters.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="page">Pagina-index vanaf 0. Zonder pagina en aantal rijen wordt niet gebladerd.</param>
    /// <param name="numberOfRows">Rijen per pagina. null = 50.</param>
    /// <param name="sorting">Sorteertekst, gescheiden door komma's, bijv. `naam desc`.</param>
    /// <param name="mandatoryFilters">Verplichte filters die altijd worden toegepast, bijv. het huurderfilter.</param>
    /// <param name="search">Zoektekst.</param>
    /// <param name="resolveColumn">Zet een kolomnaam om naar een kolom.</param>
    /// <param name="searchColumns">Kolommen die met de zoektekst worden doorzocht.</param>
    /// <returns>Het samengestelde vraagobject.</returns>
    /// <exception cref="DraritixSystemException">Bij een niet-ondersteunde operator in een filter.</exception>
    public static Draritix.Data.QueryObject Compose(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? page,
        int? numberOfRows,
        string sorting,
        IEnumerable<PagingFilter> mandatoryFilters,
        string search,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn,
        IEnumerable<Draritix.Data.DatabaseColumn> searchColumns)
    {
        return Compose(
            owner,
            executionOptions,
            page,
            numberOfRows,
            sorting,
            mandatoryFilters,
            null,
            search,
            resolveColumn,
            searchColumns.Select(column => new ListSearchColumn(column, "contains")));
    }

    /// <summary>
    /// Bouwt een vraagobject van pagingparameters.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="page">Pagina-index vanaf 0. Zonder pagina en aantal rijen wordt niet gebladerd.</param>
    /// <param name="numberOfRows">Rijen per pagina. null = 50.</param>
    /// <param name="sorting">Sorteertekst, gescheiden door komma's, bijv. `naam desc`.</param>
    /// <param name="mandatoryFilters">Verplichte filters die altijd worden toegepast, bijv. het huurderfilter.</param>
    /// <param name="columnFilters">Filters per kolom.</param>
    /// <param name="search">Zoektekst.</param>
    /// <param name="resolveColumn">Zet een kolomnaam om naar een kolom.</param>
    /// <param name="searchColumns">Zoekmodus per kolom.</param>
    /// <returns>Het samengestelde vraagobject.</returns>
    /// <exception cref="DraritixSystemException">Bij een niet-ondersteunde operator in een filter.</exception>
    public static Draritix.Data.QueryObject Compose(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? page,
        int? numberOfRows,
        string sorting,
        IEnumerable<PagingFilter> mandatoryFilters,
        IEnumerable<PagingFilter> columnFilters,
        string search,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn,
        IEnumerable<ListSearchColumn> searchColumns)
    {
        return Compose(
            owner,
            executionOptions,
            page,
            numberOfRows,
            sorting,
            mandatoryFilters,
            columnFilters,
            search,
            resolveColumn,
            searchColumns,
            null,
            out _);
    }

    /// <summary>
    /// Bouwt een vraagobject van pagingparameters.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="page">Pagina-index vanaf 0. Zonder pagina en aantal rijen wordt niet gebladerd.</param>
    /// <param name="numberOfRows">Rijen per pagina. null = 50.</param>
    /// <param name="sorting">Sorteertekst, gescheiden door komma's, bijv. `naam desc`.</param>
    /// <param name="mandatoryFilters">Verplichte filters die altijd worden toegepast, bijv. het huurderfilter.</param>
    /// <param name="columnFilters">Filters per kolom.</param>
    /// <param name="search">Zoektekst.</param>
    /// <param name="resolveColumn">Zet een kolomnaam om naar een kolom.</param>
    /// <param name="searchColumns">Zoekmodus per kolom.</param>
    /// <param name="searchDocument">Optionele geïndexeerde commons_search_document kolom voor een extra filter.</param>
    /// <param name="searchDocumentFilter">Het toegevoegde filter op het zoekdocument; null als er geen is toegevoegd.</param>
    /// <returns>Het samengestelde vraagobject.</returns>
    /// <exception cref="DraritixSystemException">Bij een niet-ondersteunde operator in een filter.</exception>
    public static Draritix.Data.QueryObject Compose(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int? page,
        int? numberOfRows,
        string sorting,
        IEnumerable<PagingFilter> mandatoryFilters,
        IEnumerable<PagingFilter> columnFilters,
        string search,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn,
        IEnumerable<ListSearchColumn> searchColumns,
        Draritix.Data.DatabaseColumn searchDocument,
        out Draritix.Data.FilterGroup searchDocumentFilter)
    {
        Draritix.Data.QueryObject result;

        // Paging applies as soon as either value is given. With page 2 and 25 rows, StartIndex is
        // 2 × 25 = 50. With only page 3, StartIndex is 3 × 50 = 150. With only 25 rows, the first
        // 25 rows are returned.
        if (page != null || numberOfRows != null)
        {
            var realNumberOfRows = numberOfRows ?? 50;

            result = new Draritix.Data.QueryObject(
                    owner,
                    executionOptions)
            {
                StartIndex = (page ?? 0) * realNumberOfRows,
                NumberOfRows = realNumberOfRows
            };
        }
        else
        {
            // Without page and row count, StartIndex and NumberOfRows keep the QueryObject
            // defaults, and no paging is requested here.
            result = new Draritix.Data.QueryObject(
                owner,
                executionOptions);
        }

        // Sorting comes first, so the sort order follows the order of the sorting text. All filter
        // groups are added afterwards.
        AddSortings(
            owner,
            executionOptions,
            result,
            sorting,
            resolveColumn);

        AddFilters(
            owner,
            executionOptions,
            result,
            mandatoryFilters,
            resolveColumn);

        AddColumnFilters(
            owner,
            executionOptions,
            result,
            columnFilters,
            resolveColumn);

        // The out value is set on every path, to null when no search-document filter was added.
        searchDocumentFilter = AddSearch(
            owner,
            executionOptions,
            result,
            search,
            searchColumns,
            searchDocument);

        return result;
    }

    /// <summary>
    /// Bouwt een vraagobject van een server-side processing verzoek van een tabel. Er worden hoogstens 2000 rijen per pagina opgevraagd.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="request">Het verzoek met start, lengte, sortering en zoektekst.</param>
    /// <param name="resolveColumn">Zet een kolomnaam om naar een kolom.</param>
    /// <param name="searchColumns">Kolommen die met de zoektekst worden doorzocht.</param>
    /// <returns>Het samengestelde vraagobject.</returns>
    public static Draritix.Data.QueryObject Compose(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataTablesRequest request,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn,
        IEnumerable<Draritix.Data.DatabaseColumn> searchColumns)
    {
        // A negative length is treated as "all", capped at 2000 rows. A length of 0 becomes 1 row
        // through Math.Max below. For example, -1 gives 2000, 5000 gives 2000 and 0 gives 1.
        var realLength = request.length < 0 ? 2000 : Math.Min(request.length, 2000);

        // A negative start is clamped to 0.
        var result = new Draritix.Data.QueryObject(
            owner,
            executionOptions)
        {
            StartIndex = Math.Max(0, request.start),
            NumberOfRows = Math.Max(1, realLength)
        };

        if (request.order != null)
        {
            foreach (var ordering in request.order)
            {
                // Order entries point into request.columns by index. Out-of-range indexes, missing
                // columns and names that do not resolve are skipped without error.
                var columnName = request.columns != null && ordering.column >= 0 && ordering.column < request.columns.Count ? request.columns[ordering.column].data : null;
                var databaseColumn = string.IsNullOrEmpty(columnName) ? null : resolveColumn(columnName);
                if (databaseColumn != null)
                    result.AddSort(owner, executionOptions, databaseColumn, ordering.dir == "desc" ? SortDirection.Descending : SortDirection.Ascending);
            }
        }

        // Table requests always use contains mode on every search column and never filter a search
        // document.
        AddSearch(owner, executionOptions, result, request.search?.value, searchColumns);

        return result;
    }

    /// <summary>
    /// Voegt de sleutelkolom toe als laatste sortering, zodat de volgorde over pagina's heen deterministisch is.
    ///
    /// Er wordt niets toegevoegd als er niet wordt gebladerd of als de sleutel al in de sortering staat.
    /// De sorteerrichting volgt de laatste bestaande sortering.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="queryObject">Het aan te vullen vraagobject.</param>
    /// <param name="key">De sleutelkolom.</param>
    public static void AddKeyAsTieBreaker(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        Draritix.Data.DatabaseColumn key)
    {
        // A NumberOfRows of 0 or less is taken to mean no paging, and then no tie-breaker is
        // needed.
        if (key == null || queryObject.NumberOfRows <= 0)
            return;

        var sortings = queryObject.SortExpressions;

        // Niet toevoegen als de sleutel al in de sortering staat.
        if (sortings != null && sortings.Any(sortExpression => string.Equals(sortExpression.Field.Name, key.Name, StringComparison.OrdinalIgnoreCase)))
            return;

        // Richting van de laatste sortering overnemen.
        var sortDirection = sortings != null && sortings.Count > 0 ? sortings[sortings.Count - 1].SortDirection : SortDirection.Ascending;
        // The key is added last, so rows with equal values in earlier sort columns keep a stable
        // order between pages.
        queryObject.AddSort(owner, executionOptions, key, sortDirection);
    }

    //<summary>
    // Voegt de sortering toe aan het vraagobject.
    //</summary>
    private static void AddSortings(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        string sorting,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn)
    {
        if (string.IsNullOrEmpty(sorting)) return;

        // Parts are split on commas and trimmed, and empty parts are skipped. For example, "naam
        // desc, ,id" gives two parts.
        foreach (var part in sorting.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var items = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A part with more than two words, such as "naam desc x", is ignored completely.
            if (items.Length is < 1 or > 2) continue;
            var columnName = items[0];
            var databaseColumn = resolveColumn(columnName);
            if (databaseColumn != null)
                queryObject.AddSort(owner, executionOptions, databaseColumn,
                    items.Length == 2 && items[1] != "asc" ? SortDirection.Descending : SortDirection.Ascending);
        }
    }

    //<summary>
    // Voegt de verplichte filters toe aan het vraagobject.
    //</summary>
    private static void AddFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        IEnumerable<PagingFilter> mandatoryFilters,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn)
    {
        // A null list is treated as empty, and no filter group is added for it.
        var filters = mandatoryFilters?.ToList() ?? new List<PagingFilter>();

        if (filters.Count == 0) return;

        var filterGroup = new Draritix.Data.FilterGroup(owner, executionOptions);

        foreach (var filter in filters)
        {
            var databaseColumn = string.IsNullOrEmpty(filter.Name) ? null : resolveColumn(filter.Name);
            // Filters whose column name is empty or unknown are silently skipped. The operator
            // checks below only run for resolved columns.
            if (databaseColumn == null) continue;

            var compareOperator = filter.Operator switch
            {
                "eq" => CompareOperator.Equals,
                "neq" => CompareOperator.NotEqual,
                _ => throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpqy001",
                    $"Unsupported operator '{filter.Operator}'.")
            };

            // A missing logical operator defaults to AND. Each filter carries its own connector,
            // so an "or" filter joins only its neighbour inside this group. The group itself is
            // always AND-ed with the rest of the query.
            var logicalOperator = filter.LogicalOperator switch
            {
                null or "and" => LogicalOperator.And,
                "or" => LogicalOperator.Or,
                _ => throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpqy002",
                    $"Unsupported logical operator '{filter.LogicalOperator}'.")
            };

            var type = DotnetDataType.GetType(
                owner,
                executionOptions,
                databaseColumn.DotnetDataTypeChecked,
                true);

            var converter = TypeUtility.GetTypeConverter(
                owner,
                executionOptions,
                databaseColumn,
                type,
                null,
                filter.Value?.GetType() ?? typeof(string));

            filterGroup.SimpleFilters.Add(new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator,
                converter != null ? converter(filter.Value) : filter.Value,
                null,
                logicalOperator
            ));
        }
        queryObject.AddFilterGroup(filterGroup, LogicalOperator.And);
    }

    /// <summary>
    /// Voegt de filters per kolom toe aan het vraagobject.
    /// </summary>
    /// <param name="owner">De actieve sessie.</param>
    /// <param name="executionOptions">De actieve uitvoeringsopties.</param>
    /// <param name="queryObject">Het aan te vullen vraagobject.</param>
    /// <param name="columnFilters">De toe te voegen filters per kolom.</param>
    /// <param name="resolveColumn">Zet een kolomnaam om naar een kolom.</param>
    public static void AddColumnFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        IEnumerable<PagingFilter> columnFilters,
        Func<string, Draritix.Data.DatabaseColumn> resolveColumn)
    {
        var filters = columnFilters?.ToList() ?? new List<PagingFilter>();

        if (filters.Count == 0) return;

        var filterGroup = new Draritix.Data.FilterGroup(owner, executionOptions);

        foreach (var filter in filters)
        {
            var databaseColumn = string.IsNullOrEmpty(filter.Name) ? null : resolveColumn(filter.Name);
            // Filters with a null value are skipped. Column filters without a value therefore
            // never exclude rows.
            if (databaseColumn == null || filter.Value == null) continue;

            // Values are turned into text with the invariant culture, so numbers and dates convert
            // the same way on every server culture.
            var valueString = Convert.ToString(filter.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            
            switch (filter.Operator)
            {
                // Text operators lowercase the value and compare against the lowercased column.
                // They do not go through the type converter. "sw" means starts with and "ct" means
                // contains.
                case "sw":
                    {
                        filterGroup.SimpleFilters.Add(new SimpleFilter(
                            owner,
                            executionOptions,
                            databaseColumn,
                            CompareOperator.Like,
                            valueString.ToLowerInvariant() + "%",
                            null,
                            LogicalOperator.And,
                            null,
                            EquationOperation.ToLower
                        ));
                        continue;
                    }
                case "ct":
                    {
                        filterGroup.SimpleFilters.Add(new SimpleFilter(
                            owner,
                            executionOptions,
                            databaseColumn,
                            CompareOperator.Like,
                            "%" + valueString.ToLowerInvariant() + "%",
                            null,
                            LogicalOperator.And,
                            null,
                            EquationOperation.ToLower
                        ));
                        continue;
                    }
                case "nct":
                    {
                        // "nct" also keeps rows where the column is NULL, through the nullable
                        // group.
                        filterGroup.AddFilterGroup(BuildNullableFilterGroup(
                            owner,
                            executionOptions,
                            databaseColumn,
                            CompareOperator.NotLike,
                            "%" + valueString.ToLowerInvariant() + "%"
                        ), LogicalOperator.And);
                        continue;
                    }
            }

            // Only the operators listed here, plus the text operators above, are accepted. Any
            // other operator throws, even when its value is present.
            var compareOperator = filter.Operator switch
            {
                "eq" => CompareOperator.Equals,
                "neq" => CompareOperator.NotEqual,
                "gt" => CompareOperator.MoreThan,
                "ge" => CompareOperator.MoreThanOrEqual,
                "lt" => CompareOperator.LessThan,
                "le" => CompareOperator.LessThanOrEqual,
                _ => throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpqy001",
                    $"Unsupported operator '{filter.Operator}'.")
            };

            var type = DotnetDataType.GetType(
                owner,
                executionOptions,
                databaseColumn.DotnetDataTypeChecked,
                true);

            var converter = TypeUtility.GetTypeConverter(
                owner,
                executionOptions,
                databaseColumn,
                type,
                null,
                filter.Value?.GetType() ?? typeof(string));

            filterGroup.SimpleFilters.Add(new SimpleFilter(
                owner,
                executionOptions,
                databaseColumn,
                compareOperator,
                converter != null ? converter(valueString) : valueString
            ));
        }
        queryObject.AddFilterGroup(filterGroup, LogicalOperator.And);
    }

    //<summary>
    // Voegt zoekfilters toe op basis van de zoektekst; elke kolom wordt doorzocht met de modus contains.
    //</summary>
    public static void AddSearch(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        string search,
        IEnumerable<Draritix.Data.DatabaseColumn> searchColumns)
    {
        AddSearch(owner, executionOptions, queryObject, search,
            searchColumns.Select(column => new ListSearchColumn(column, "contains")));
    }

    //<summary>
    // Voegt zoekfilters toe op basis van de zoektekst en de zoekmodus per kolom.
    //</summary>
    public static void AddSearch(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        string search,
        IEnumerable<ListSearchColumn> searchColumns)
    {
        AddSearch(owner, executionOptions, queryObject, search, searchColumns, null);
    }

    //<summary>
    // Voegt zoekfilters toe: elke term moet in ten minste één kolom voorkomen, uitgesloten termen in geen enkele.
    // Als searchDocument is opgegeven, wordt daarnaast gefilterd op het zoekdocument; dat filter wordt teruggegeven,
    // anders null.
    //</summary>
    public static Draritix.Data.FilterGroup AddSearch(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.QueryObject queryObject,
        string search,
        IEnumerable<ListSearchColumn> searchColumns,
        Draritix.Data.DatabaseColumn searchDocument)
    {
        // Columns in mode "none" are removed before parsing, so they never take part in the
        // search.
        var searchColumnsArray = searchColumns.Where(searchColumn => searchColumn.Mode != "none").ToArray();
        var searchTerms = ParseSearch(search);

        // An empty search text or an empty column list adds no filter and returns null.
        if (searchColumnsArray.Length == 0 || searchTerms.Count == 0) return null;

        var termGroup = new Draritix.Data.FilterGroup(owner, executionOptions);
        var anyTermAdded = false;

        foreach (var (term, isPhrase, isNegated) in searchTerms)
        {
            var normalized = term.ToLowerInvariant();
            var columnGroup = new Draritix.Data.FilterGroup(owner, executionOptions);
            var anyColumnAdded = false;

            foreach (var searchColumn in searchColumnsArray)
            {
                // Te korte losse woorden worden niet met contains gezocht.
                if (!isPhrase && searchColumn.Mode == "contains" && term.Length < MinimumContainsWordLength) continue;

                // Every mode compares against the lowercased term. The filters use
                // EquationOperation.ToLower, so matching ignores case on both sides. Any mode other
                // than exact or prefix, including unknown ones, falls back to contains.
                var (compareOperator, compareNotOperator, compareValue) = searchColumn.Mode switch
                {
                    "exact" => (CompareOperator.Equals, CompareOperator.NotEqual, normalized),
                    "prefix" => (CompareOperator.Like, CompareOperator.NotLike, normalized + "%"),
                    _ => (CompareOperator.Like, CompareOperator.NotLike, "%" + normalized + "%")
                };

                // An excluded term must not match, yet rows where the column is NULL still pass.
                // NOT LIKE on NULL is not true in SQL, so without the ISNULL branch those rows
                // would vanish.
                if (isNegated)
                {
                    // Ook records zonder waarde meenemen.
                    columnGroup.AddFilterGroup(BuildNullableFilterGroup(owner, executionOptions,
                        searchColumn.Column, compareNotOperator, compareValue));
                }
                else
                {
                    columnGroup.SimpleFilters.Add(new SimpleFilter(
                        owner,
                        executionOptions,
                        searchColumn.Column,
                        compareOperator,
                        compareValue,
                        null,
                        LogicalOperator.Or,
                        null,
                        EquationOperation.ToLower
                    ));
                }
                anyColumnAdded = true;
            }

            // A term with no usable column, such as a single letter when every column is contains,
            // adds no group. It is therefore ignored instead of filtering everything out.
            if (anyColumnAdded)
            {
                termGroup.AddFilterGroup(columnGroup);
                anyTermAdded = true;
            }
        }

        // If every term was skipped, no filter at all is added and the query stays unfiltered by
        // search.
        if (!anyTermAdded) return null;

        queryObject.AddFilterGroup(termGroup);

        // Extra filter op het geïndexeerde zoekdocument voor termen die lang genoeg zijn voor de trigram-index.
        if (searchDocument == null) return null;

        // Only positive, unquoted words of at least three characters filter the search document.
        // Excluded words and phrases are already handled by the column filters above. The returned
        // group lets the caller see that this extra filter is present.
        var subqueryInParts = new Draritix.Data.FilterGroup(owner, executionOptions);

        foreach (var (term, isPhrase, isNegated) in searchTerms)
        {
            // Phrases are left out here and rely only on the column filters.
            if (isNegated || isPhrase || term.Length < MinimumSearchDocumentTermLength) continue;

            subqueryInParts.SimpleFilters.Add(new SimpleFilter(
                owner,
                executionOptions,
                searchDocument,
                CompareOperator.Like,
                "%" + term.ToLowerInvariant() + "%"));
        }

        // When no term qualifies, nothing is added and null is returned, even though the column
        // filters above were applied.
        if (subqueryInParts.SimpleFilters.Count == 0) return null;

        queryObject.AddFilterGroup(subqueryInParts);

        return subqueryInParts;
    }

    //<summary>
    // Splitst de zoektekst in termen: losse woorden, frasen tussen aanhalingstekens en met een '-' uitgesloten termen.
    //</summary>
    public static List<(string Value, bool IsPhrase, bool IsNegated)> ParseSearch(string search)
    {
        var terms = new List<(string Value, bool IsPhrase, bool IsNegated)>();
        // Null, empty or whitespace-only text yields an empty list.
        if (string.IsNullOrWhiteSpace(search)) return terms;

        var index = 0;

        while (index < search.Length)
        {
            while (index < search.Length && char.IsWhiteSpace(search[index])) index++;
            if (index >= search.Length) break;

            var isNegated = false;
            // A '-' counts as an exclusion marker only when a non-whitespace character follows it.
            // A lone "-" or a trailing "-" is kept as an ordinary one-character word. For example,
            // "a -b -" yields a, b (excluded) and "-".
            if (search[index] == '-' && index + 1 < search.Length && !char.IsWhiteSpace(search[index + 1]))
            {
                isNegated = true;
                index++;
            }

            if (search[index] == '"')
            {
                var closeIndex = search.IndexOf('"', index + 1);
                // An unclosed quote takes the rest of the text as the phrase. For example, `x "foo
                // bar` yields x and the phrase "foo bar". Phrases that are empty or only
                // whitespace are dropped, so `""` adds no term.
                var phrase = closeIndex < 0 ? search[(index + 1)..] : search.Substring(index + 1, closeIndex - index - 1);
                index = closeIndex < 0 ? search.Length : closeIndex + 1;

                if (phrase.Trim().Length > 0)
                    terms.Add((phrase.Trim(), true, isNegated));
            }
            else
            {
                var start = index;
                while (index < search.Length && !char.IsWhiteSpace(search[index])) index++;
                // Plain words are not trimmed further, and a word may still contain '"' or '-'
                // after its first character.
                terms.Add((search[start..index], false, isNegated));
            }
        }

        return terms;
    }

    //<summary>
    // Bouwt een filtergroep voor een ontkende tekstvergelijking: records zonder waarde of zonder overeenkomst.
    //</summary>
    private static Draritix.Data.FilterGroup BuildNullableFilterGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.DatabaseColumn searchColumn,
        CompareOperator compareNotOperator,
        string compareValue)
    {
        var filterGroup = new Draritix.Data.FilterGroup(owner, executionOptions);

        filterGroup.SimpleFilters.Add(new SimpleFilter(
            owner,
            executionOptions,
            searchColumn,
            compareNotOperator,
            compareValue,
            null,
            LogicalOperator.And,
            null,
            EquationOperation.ToLower));
        // This NULL check is OR-ed with the NOT comparison, so the group matches either no match
        // or no value.
        filterGroup.SimpleFilters.Add(new SimpleFilter(
            owner,
            executionOptions,
            searchColumn,
            CompareOperator.IsNull,
            null,
            null,
            LogicalOperator.Or));

        return filterGroup;
    }
}
