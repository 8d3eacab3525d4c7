/*
 * Turns a query's nested filter groups into OData filters for an HTTP request, keeping conditions
 * the server can evaluate and handing the rest to RegisterClientSideFilter, which fills the
 * clientSideFilters dictionary that every level of recursion shares. One path goes
 * PrepareODataFilters, then PrepareODataFilterRecursive per group, then CombineFilters, and builds
 * a tree of ODataFilter objects whose lengths are measured afterwards. The other path,
 * GetServerSideFiltersRecursive, writes the filter text straight into a StringBuilder. The file
 * also holds the limits for the number of filters, IN lists and join-set values, and builds the
 * query string from table function parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.Http;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// Abstract class for providers using JSON from HTTP.
/// </summary>
/// <remarks>
/// AKA OData v4.
/// </remarks>
public abstract partial class JsonProviderFromHttpBase 
    : HttpBasedProvider, IJsonConsumingProvider, IDmlProvider
{
    /// <summary>
    /// Prepares an ODataFilter from filter group.
    /// </summary>
    private ODataFilter? PrepareODataFilterRecursive(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        FilterGroup       filterGroup,
        JsonDatabaseColumnDefinitionCollection fields,
        string            dataObject,
        Dictionary<string, List<SimpleFilter>> clientSideFilters
        )
    {

        // A group with neither child groups nor simple filters yields null at once; a group whose
        // lists exist but are empty still reaches CombineFilters, which returns null for zero
        // elements.
        if(filterGroup.FilterGroups == null
           && filterGroup.SimpleFilters == null
          )
        {
            return null;
        }

        // Each entry pairs a term with the operator that joins it to the term before it; a null
        // Filter marks a term the server cannot evaluate, which CombineFilters treats differently
        // under and and or. The capacity counts a missing list as zero.
        var items = new List<(LogicalOperator LogicalOperator, ODataFilter? Filter)>(
          (filterGroup.FilterGroups?.Count ?? 0)
          + (filterGroup.SimpleFilters?.Count ?? 0)
        );

        if (filterGroup.FilterGroups != null)
        {
            foreach (var childFilterGroup in filterGroup.FilterGroups)
            {
                // The same clientSideFilters dictionary is passed down, so conditions that a
                // nested group cannot send to the server collect in one place.
                var childFilter = PrepareODataFilterRecursive(
                    owner,
                    executionOptions,
                    childFilterGroup,
                    fields,
                    dataObject,
                    clientSideFilters);

                // An empty child result is kept as a null entry rather than dropped, so that under
                // or the enclosing combination gives up its server-side filter instead of
                // narrowing the result.
                items.Add((childFilterGroup.LogicalOperator, IsEmptyFilter(childFilter) ? null : childFilter));
            }
        }

        if (filterGroup.SimpleFilters != null)
        {
            foreach (var simpleFilter in filterGroup.SimpleFilters)
            {
                try
                {
                    if (simpleFilter.Field == null)
                    {
                        // A filter without a field becomes an unevaluable term, but unlike the
                        // cases below it is not registered for client-side evaluation.
                        items.Add((simpleFilter.LogicalOperator, null));
                        continue;
                    }

                    // Field names match case-insensitively, and the first matching column
                    // definition wins.
                    var odaField = fields.Fields.FirstOrDefault(
                        a => string.Equals(a.Name, simpleFilter.Field.Name, StringComparison.OrdinalIgnoreCase));

                    if (odaField == null)
                    {
                        // An unknown column is a validation error; the tip about similar columns
                        // is appended only when GetHintsForColumn returns text.
                        var hintsForColumn = GetHintsForColumn(owner, executionOptions, fields, simpleFilter.Field.Name);

                        var hintMessage = string.IsNullOrEmpty(hintsForColumn)
                            ? string.Empty
                            : $" {Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(hintsForColumn)}";

                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenoda298",
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3")
                                                                .FormatSafe(simpleFilter.Field.Name, dataObject, hintMessage));
                    }

                    if (CanFilterServerSide(owner, executionOptions, simpleFilter, odaField, dataObject))
                    {
                        // A column that can be filtered server-side may still have no OData form
                        // for this particular comparison, which is handled below.
                        var odaFilter = GetODataFilter(
                            owner,
                            executionOptions,
                            simpleFilter,
                            odaField,
                            fields,
                            dataObject);

                        if (odaFilter != null)
                        {
                            items.Add((simpleFilter.LogicalOperator, odaFilter));
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner,
                                executionOptions,
                                $"Skipping field '{odaField.Name}' from object '{dataObject}' for server-side filtering, since we can't determine its OData filter.",
                                "itgenoda679",
                                LoggingLevel.Debug,
                                contextIdentifier1: this.Name);

                            // The condition is evaluated on the client, and its null entry tells
                            // CombineFilters that this term is missing from the server filter.
                            RegisterClientSideFilter(owner, executionOptions, clientSideFilters, simpleFilter);

                            items.Add((simpleFilter.LogicalOperator, null));
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner,
                            executionOptions,
                            $"Skipping field '{odaField.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.",
                            "itgenoda680",
                            LoggingLevel.Debug,
                            contextIdentifier1: this.Name);

                        RegisterClientSideFilter(owner, executionOptions, clientSideFilters, simpleFilter);

                        items.Add((simpleFilter.LogicalOperator, null));
                    }
                }
                catch (Exception ex)
                {
                    // Attaches the filter's details to the exception's Data; the values and the
                    // constant are added only when their type is serializable. The bare throw
                    // keeps the original stack trace.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-compare-operator"     , simpleFilter.CompareOperator                 , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-equation-operation"   , simpleFilter.EquationOperation              , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-name"            , simpleFilter.Field?.Name                     , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-database-data-type", simpleFilter.Field?.DatabaseDataType        , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-dotnet-data-type"  , simpleFilter.Field?.DotnetDataType          , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-logical-operator"   , simpleFilter.LogicalOperator                , false);
                    if (simpleFilter.Value != null && simpleFilter.Value.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value"         , simpleFilter.Value                           , false);
                    }
                    if (simpleFilter.Value2 != null && simpleFilter.Value2.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value2"         , simpleFilter.Value2                          , false);
                    }
                    if (simpleFilter.Constant != null && simpleFilter.Constant.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-constant"             , simpleFilter.Constant                        , false);
                    }

                    throw;
                }
            }
        }

        // The flag for a shared operator is not needed here; only the combined filter is used.
        var result = CombineFilters(filterGroup.LogicalOperator, items, out var allUseSameOperator);

        // A combination that holds no filters and no filter text counts as no filter at all.
        if (result == null
            || (!result.AllFilters.Any()
                && string.IsNullOrEmpty(result.FilterText)
               )
           )
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Prepares the OData filters of the filter groups of a query, combined as the groups are; null when none can be
    /// sent to the server. Filters that cannot be sent are added to the client-side filters.
    /// </summary>
    private ODataFilterCollection? PrepareODataFilters(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        QueryObject       queryObject,
        JsonDatabaseColumnDefinitionCollection fields,
        string            dataObject,
        Dictionary<string, List<SimpleFilter>> clientSideFilters
        )
    {
        // ToList runs the recursion for every group, and so registers all client-side filters,
        // before combining. Each group carries its own operator toward the previous group, while
        // the outer node gets And.
        var filter = CombineFilters(
            LogicalOperator.And,
            queryObject.FilterGroups.Select(i => (i.LogicalOperator, PrepareODataFilterRecursive(owner, executionOptions, i, fields, dataObject, clientSideFilters))).ToList(),
            out _);

        if (IsEmptyFilter(filter))
        {
            return null;
        }

        // The lengths decide whether and how the filters go into the request URLs.
        var oDataFilters = new ODataFilterCollection(1) { filter };
        oDataFilters.CalculateLengthAndProbability(owner, executionOptions);

        return oDataFilters;
    }

    /// <summary>
    /// True when there is no filter, or when it has neither child filters nor filter text;
    /// NotNullWhen(false) lets callers use the filter without a null check after a false result.
    /// </summary>
    private static bool IsEmptyFilter([System.Diagnostics.CodeAnalysis.NotNullWhen(false)] ODataFilter? filter)
    {
        // ChildFilters?.Count > 0 is false when ChildFilters is null, so a filter without children
        // and with empty text is empty.
        return filter == null
               || (!(filter.ChildFilters?.Count > 0)
                   && string.IsNullOrEmpty(filter.FilterText)
                  );
    }

    /// <summary>
    /// Folds terms into one ODataFilter whose LogicalOperator is the caller's operator, or returns
    /// null when nothing can go to the server. A null term under and is skipped, since that only
    /// widens the server result; a null term under or discards the combination, since the server
    /// would otherwise leave out rows that only that term would match.
    /// </summary>
    private static ODataFilter? CombineFilters(
        LogicalOperator logicalOperator,
        List<(LogicalOperator LogicalOperator, ODataFilter? Filter)> elements,
        out bool allUseSameOperator)
    {
        allUseSameOperator = true;

        // The first element's operator is ignored because it has no left neighbour, so the check
        // starts at index 2 and compares with element 1. With fewer than three elements the loop
        // does not run and the flag stays true.
        for (var index = 2; index < elements.Count; index++)
        {
            if (elements[index].LogicalOperator != elements[1].LogicalOperator)
            {
                allUseSameOperator = false;
                break;
            }
        }

        if (elements.Count == 0)
        {
            return null;
        }

        if (allUseSameOperator)
        {
            // A single element has no joining operator and is treated as and, so a lone null term
            // ends up as an empty collection and a null result.
            var commonLogicalOperator = elements.Count > 1 ? elements[1].LogicalOperator : LogicalOperator.And;

            var collection = new ODataFilterCollection(elements.Count);
            foreach (var tuple in elements)
            {
                var filter = tuple.Filter;
                if (filter != null)
                {
                    collection.Add(filter);
                }
                else if (commonLogicalOperator == LogicalOperator.Or)
                {
                    // Example: [(And,A),(Or,null),(Or,B)] returns null, because A or B alone would
                    // hide rows that match only the missing term.
                    return null;
                }
            }

            // Under and, when every term was null, nothing is left to send.
            if (collection.Count == 0)
            {
                return null;
            }

            // In this branch the child filters keep whatever LogicalOperator they already had;
            // only the new parent node gets the caller's operator.
            return new ODataFilter
            {
                LogicalOperator = logicalOperator,
                ChildFilters = collection
            };
        }

        {

            // Mixed operators are folded strictly left to right, with no precedence of and over
            // or. Example: [(And,A),(And,B),(Or,C)] first wraps A and B into a node, then wraps
            // that node with C, giving (A and B) or C.
            ODataFilter? foundFilter = elements[0].Filter;
            bool isEmpty = foundFilter == null;
            ODataFilterCollection? collection = null;
            // Records which operator the current collection joins, so that a run of equal
            // operators is added to one node instead of nesting.
            LogicalOperator activeCollectionOperator = LogicalOperator.And;

            for (var index = 1; index < elements.Count; index++)
            {
                var (elementLogicalOperator, filter) = elements[index];
                if (elementLogicalOperator == LogicalOperator.And)
                {
                    // An and term after an empty accumulation replaces it. Example:
                    // [(And,A),(Or,null),(And,B)] leaves only B, since (A or unknown) and B cannot
                    // be narrowed past B.
                    if (isEmpty)
                    {
                        foundFilter = filter;
                        isEmpty = filter == null;
                        // Clearing the collection makes the next term wrap this filter in a new
                        // node instead of adding to a node it does not belong to.
                        collection = null;
                        continue;
                    }

                    if (filter == null)
                    {
                        continue;
                    }
                }
                else if (isEmpty || filter == null)
                {
                    foundFilter = null;
                    isEmpty = true;
                    collection = null;
                    continue;
                }

                // filter is non-null here because both branches continue when it is null;
                // foundFilter is non-null too, since isEmpty is false.
                filter!.LogicalOperator = elementLogicalOperator;

                // Extends the current node while the operator repeats. Example: A and B and C
                // gives one node with three children rather than ((A and B) and C).
                if (collection != null && activeCollectionOperator == elementLogicalOperator)
                {
                    collection.Add(filter);
                }
                else
                {
                    // When the operator changes, the accumulated filter becomes the left child of
                    // a new node, taking the operator that joins it to the new term.
                    foundFilter!.LogicalOperator = elementLogicalOperator;
                    collection = new ODataFilterCollection(2) { foundFilter, filter };
                    activeCollectionOperator = elementLogicalOperator;
                    foundFilter = new ODataFilter
                    {
                        ChildFilters = collection
                    };
                }
            }

            if (isEmpty || foundFilter == null)
            {
                return null;
            }

            // The caller's operator describes how this whole combination joins its own siblings
            // one level up.
            foundFilter.LogicalOperator = logicalOperator;
            return foundFilter;
        }
    }

    /// <summary>
    /// Indicates the maximum number of values in one HTTP request for a 'join set'-table by single get request, typically in the range of 0 up to 500.
    /// </summary>
    /// <remarks>
    /// If the value is 0, then no 'join set' transformation is performed in the provider.
    /// If the value is greater than 0, then the set of values on the 'join set' table is
    /// split over multiple requests.
    /// </remarks>
    public virtual int ValuesCountPerRequestOnJoinSet
    {
        get
        {
            // Returns the stored value; the setter is private, so only this class can change it.
            return defaultJoinSetPointsPerRequest;
        }
        private set
        {
            defaultJoinSetPointsPerRequest = value;
        }
    }

    /// <summary>
    /// Indicates the default maximum number of ODataFilters for server-side evaluation.
    /// </summary>
    public virtual int GetDefaultMaxCountODataFilters()
    {
        // The default limit on the number of OData filters; a subclass may return another number.
        return 100;
    }

    /// <summary>
    /// Indicates the maximum number of ODataFilters for server-side evaluation.
    /// </summary>
    public virtual int MaxCountODataFilters
    {
        get
        {
            // Returns the stored maximum; it can be set only from within this class.
            return defaultMaxOdataFilters;
        }
        private set
        {
            defaultMaxOdataFilters = value;
        }
    }

    /// <summary>
    /// Indicates whether the provider has a standard support for the 'IN' operator.
    /// </summary>
    /// <remarks>
    /// As long as this setting indicates a support, the provider defers the handling to
    /// the base class, which implements a rewrite method.
    /// </remarks>
    public bool SupportsFilterInOperator
    {
        get
        {
            // Backed by a private field that only this class can set.
            return isNativeScalarSupported;
        }
        private set
        {
            isNativeScalarSupported = value;
        }
    }

    /// <summary>
    /// Indicates the default support for the 'IN' operator.
    /// </summary>
    public virtual bool GetDefaultSupportsFilterInOperator()
    {
        // By default the IN operator is reported as not supported; a subclass can override this.
        return false;
    }

    /// <summary>
    /// Number of values which can be used with IN filter type in Server (1 - 500) Filtering.
    /// </summary>
    public virtual int MaxRewriteInCount
    {
        get
        {
            // Returns the stored IN-list limit, which only this class can set.
            return defaultPartitionCallsLimit;
        }
        private set
        {
            defaultPartitionCallsLimit = value;
        }
    }

    /// <summary>
    /// Number of default values which can be used with IN filter type in Server (1 - 500) Filtering.
    /// </summary>
    public virtual int GetDefaultMaxRewriteInCount()
    {
        // The default IN-list size limit; a subclass may return another value.
        return 500;
    }

    /// <summary>
    /// True when the filter's IN list has more values than the limit allows.
    /// </summary>
    bool ExceedsMaxRewriteInCount(ODataFilter filter)
    {
        // A filter without an IN list gives a null count, and a comparison with null is false, so
        // such a filter never exceeds the limit.
        var filters = filter.InListValueTexts?.Count;

        // The limit is at least 1. Example: with MaxRewriteInCount 0, a list of two values
        // compares 2 > 1 and exceeds it; with the default of 500, a list of 501 values exceeds it.
        var maxRewriteInCount = Math.Max(1, MaxRewriteInCount);

        return filters > maxRewriteInCount;
    }

    bool AnyExceedsMaxRewriteInCount(ODataFilterCollection filter)
    {
        // An empty collection has no filter that exceeds the limit and returns false.
        return filter.AllFilters.Any(ExceedsMaxRewriteInCount);
    }

    /// <summary>
    /// Template method returning an URL invocation part with the parameters (?a=b&amp;...) of the service based on the provided filters or empty string.
    /// </summary>
    protected virtual string? GetParametersAsQueryString(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        ODataObjectDefinition objectDefinition,
        ParameterList parameters,
        string[]             parametersThatMaybeMissing = null
    )
    {
        // Null parameters give null, while a definition without table function parameters gives an
        // empty string, so callers can tell the two cases apart.
        if (parameters == null)
        {
            return null;
        }

        var builderQueryString = new StringBuilder(64);
        var firstParameter = true;

        if (objectDefinition.TableFunctionParameters != null)
        {
            foreach (var parameter in objectDefinition.TableFunctionParameters)
            {
                var currentParameter = parameters.GetParameterOrDefault(owner, executionOptions, parameter.Name);

                // A required parameter counts as missing when it is absent, when its value is
                // null, or when its value is an empty string.
                if (parameter.IsPresenceRequired
                    && (currentParameter?.Value is null
                        || (currentParameter.Value is string valueAsString
                            && string.IsNullOrEmpty(valueAsString)))
                   )
                {
                    // A missing parameter that the caller allows to be missing is skipped entirely
                    // and adds nothing to the query string.
                    if (parametersThatMaybeMissing != null && parametersThatMaybeMissing.Contains(parameter.Name))
                    {
                        continue;
                    }

                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenoda223",
                        Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda223_user_message_par2")
                                                            .FormatSafe(objectDefinition.TableName, parameter.Name));
                }

                // An optional parameter that the list does not contain is skipped without an
                // error.
                if (currentParameter is not null && TableFunctionParameterIsUrlRelevant(parameter))
                {
                    var convertedValue = ConvertValueToEdmTypeValueAsServiceOperationParameter(
                        owner,
                        executionOptions,
                        parameter.SourceDefaulted,
                        currentParameter.Value,
                        parameter);

                    // An empty conversion is left out, together with its separator. Example:
                    // values that convert to "a=1", "", "c=3" give "a=1&c=3".
                    if (!string.IsNullOrEmpty(convertedValue))
                    {
                        if (!firstParameter)
                        {
                            builderQueryString.Append("&");
                        }
                        else
                        {
                            firstParameter = false;
                        }

                        builderQueryString.Append(convertedValue);
                    }
                }
            }
        }

        // This method adds no leading question mark; the result holds only the joined parameter
        // parts.
        return builderQueryString.ToString();
    }

    /// <summary>
    /// Determines whether the parameter should be set in the URL call.
    /// </summary>
    protected virtual bool TableFunctionParameterIsUrlRelevant(TableFunctionParameter par)
    {
        // By default every table function parameter goes into the URL; an override can keep some
        // of them out.
        return true;
    }

    /// <summary>
    /// Adds a part to the filter query adding client-side filters for the table to the total.
    /// </summary>
    private void GetServerSideFiltersRecursive(
        GlobalState                            owner,
        ExecutionOptions                       executionOptions,
        StringBuilder                          filterBuilder,
        FilterGroup                            filterGroup,
        JsonDatabaseColumnDefinitionCollection fields,
        string                                 dataObject,
        Dictionary<string, List<SimpleFilter>> clientSideFilters)
    {
        try
        {
            // These argument checks raise system exceptions, which the outer catch below enriches
            // like any other failure.
            if (filterBuilder == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda088",
                        "Filter builder missing.");
            }

            if (filterGroup == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda089",
                        "Filter group missing.");
            }

            if (fields == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda090",
                        "Fields missing.");
            }

            if (clientSideFilters == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda091",
                        "Client-side filters missing.");
            }

            if (string.IsNullOrEmpty(dataObject))
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda092",
                        "Data object missing.");
            }

            // With no child group list the count prints as empty, and a null count goes to the
            // trace.
            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"There are {filterGroup.FilterGroups?.Count:N0} filter groups on the query.",
                "itgenoda681",
                LoggingLevel.Debug,
                null,
                null,
                null,
                filterGroup.FilterGroups?.Count,
                null,
                contextIdentifier1: this.Name);

            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"There are {filterGroup.SimpleFilters?.Count:N0} filters on the query.",
                "itgenoda682",
                LoggingLevel.Debug,
                null,
                null,
                null,
                filterGroup.SimpleFilters?.Count,
                null,
                contextIdentifier1: this.Name);

            // Shared by child groups and simple filters, so a separator goes only between parts
            // that were actually written, and the operator of the first written part is ignored.
            var firstFilter = true;

            var subBuilder = new StringBuilder(64);

            foreach (var childGroup in filterGroup.FilterGroups ?? Enumerable.Empty<FilterGroup>())
            {
                // The sub-builder is reused for every child group and cleared first, so no text
                // from the previous child leaks into the next.
                subBuilder.Clear();

                GetServerSideFiltersRecursive(
                    owner,
                    executionOptions,
                    subBuilder,
                    childGroup,
                    fields,
                    dataObject,
                    clientSideFilters);

                //
                // Only further handle the child filter part if any was set.
                //

                if (subBuilder.Length == 0)
                {
                    continue;
                }

                // Example: children giving "a eq 1" and, with or, "b eq 2", followed by a simple
                // filter with and giving "c eq 3", produce "(a eq 1) or (b eq 2) and c eq 3".
                if (firstFilter)
                {
                    firstFilter = false;
                }
                else if (childGroup.LogicalOperator == LogicalOperator.And)
                {
                    filterBuilder.Append(" and ");
                }
                else
                {
                    filterBuilder.Append(" or ");
                }

                // The parentheses keep a child group's own and/or terms together inside the parent
                // expression.
                filterBuilder.Append('(');
                filterBuilder.Append(subBuilder);
                filterBuilder.Append(')');
            }

            foreach (var filter in filterGroup.SimpleFilters ?? Enumerable.Empty<SimpleFilter>())
            {
                try
                {
                    // A filter without a field is ignored here, neither written to the text nor
                    // registered for client-side evaluation.
                    if (filter.Field != null)
                    {

                        var odaField = fields.Fields.FirstOrDefault(
                            a => string.Equals(a.Name, filter.Field.Name, StringComparison.OrdinalIgnoreCase));

                        if (odaField == null)
                        {
                            var hintsForColumn = GetHintsForColumn(owner, executionOptions, fields, filter.Field.Name);

                            var hintMessage = string.IsNullOrEmpty(hintsForColumn)
                                ? string.Empty
                                : $" {Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(hintsForColumn)}";

                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda888",
                                Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3")
                                                                    .FormatSafe(filter.Field.Name, dataObject, hintMessage));
                        }

                        if (CanFilterServerSide(owner, executionOptions, filter, odaField, dataObject))
                        {
                            var odaFilter = GetODataFilter(
                                owner,
                                executionOptions,
                                filter,
                                odaField,
                                fields,
                                dataObject);

                            // A filter with empty text is handled like a missing one and goes to
                            // client-side evaluation; unlike the tree path, the omitted term
                            // leaves no trace in the text, whatever its operator.
                            if (odaFilter != null && !string.IsNullOrEmpty(odaFilter.FilterText))
                            {
                                if (firstFilter)
                                {
                                    firstFilter = false;
                                }
                                else if (filter.LogicalOperator == LogicalOperator.And)
                                {
                                    filterBuilder.Append(" and ");
                                }
                                else
                                {
                                    filterBuilder.Append(" or ");
                                }

                                filterBuilder.Append(odaFilter.FilterText);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    $"Skipping field '{odaField.Name}' from object '{dataObject}' for server-side filtering, since we can't determine its OData filter.",
                                    "itgenoda683",
                                    LoggingLevel.Debug,
                                    contextIdentifier1: this.Name);

                                RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner,
                                executionOptions,
                                $"Skipping field '{odaField.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.",
                                "itgenoda684",
                                LoggingLevel.Debug,
                                contextIdentifier1: this.Name);

                            RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Adds the failing filter's details to the exception; values and the constant
                    // are included only when their type is serializable.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-compare-operator"     , filter.CompareOperator                 , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-equation-operation"   , filter.EquationOperation              , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-name"            , filter.Field?.Name                     , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-database-data-type", filter.Field?.DatabaseDataType        , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-dotnet-data-type"  , filter.Field?.DotnetDataType          , false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-logical-operator"   , filter.LogicalOperator                , false);
                    if (filter.Value != null && filter.Value.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value"         , filter.Value                           , false);
                    }
                    if (filter.Value2 != null && filter.Value2.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value2"         , filter.Value2                          , false);
                    }
                    if (filter.Constant != null && filter.Constant.GetType().IsSerializable())
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-constant"             , filter.Constant                        , false);
                    }

                    throw;
                }
            }
        }
        catch (Exception exSource)
        {
            // Adds the text built so far, the data object, the group and a summary of the
            // client-side filters, then rethrows with the original stack trace.
            exSource.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-builder"    , filterBuilder.ToString()                               , false);
            exSource.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-data-object"        , dataObject                                             , false);
            exSource.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-group"       , filterGroup?.ToString()                                , false);
            exSource.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-client-side-filters", StringifyFormat.JoinNull(", ", clientSideFilters.Select(i => $"{i.Key}: {StringifyFormat.JoinNull(" / ", i.Value)}")), false);

            throw;
        }
    }
}
