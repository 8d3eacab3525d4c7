/*
 * Streams the system-column rows (column metadata) for an HTTP JSON data container. It first
 * passes through the rows from EnumerateSystemColumns and records their highest id. It then
 * fetches EDM entity metadata from each distinct metadata endpoint and yields one 41-value pooled
 * row per entity field, numbered after that id. Each entity is matched to registered OData object
 * definitions through a service URL built from the metadata URL, so the row also carries the
 * table-level properties. Private helpers convert values to column or aggregate types, merge
 * grouped aggregate rows by a composite key, combine `$filter` parameters, pick a minimum or
 * maximum, and split a URL from its filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.Http;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provides an abstract base implementation for
/// providers that connect to a data source using an HTTP-based client and
/// retrieve results in JSON format.
/// </summary>
public abstract partial class JsonProviderFromHttpBase: HttpBasedProvider, IJsonConsumingProvider {
    #region Public methods

    /// <inheritdoc/>
    public override IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) {
        // One pool serves every row created further down through CreateWithPooling.
        var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

        // Starting at 0 means that when no existing rows arrive, the first generated id is 1.
        var idMax           = 0;

        foreach (var sparseArray in
                 EnumerateSystemColumns(
                     owner,
                     executionOptions,
                     sqlExecutionStep)) {
            // The id is read before the row is yielded. When the conversion gives null, the
            // comparison below is false, so idMax is left unchanged.
            var currentId = DataUtility.ConvertToInt32(
                owner,
                executionOptions,
                sparseArray[2]); // the id, third value of a system column row (after prefix and object id)

            yield return sparseArray;

            if (currentId > idMax) {
                idMax =  currentId.Value;
            }
        }

        // Generated ids continue after the existing ones: existing ids 3, 7 and 5 give a first new
        // id of 8.
        var id = idMax + 1;

        // Keeps only OData definitions that are outside schema "Draritix" and have a non-empty
        // metadata URL, keyed as in the container metadata.
        var availableObjects =
            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                .Where(
                    i =>
                        i.Value is ODataObjectDefinition
                        {
                            // Objects in schema "Draritix" and objects without a metadata URL take
                            // no part in metadata lookup.
                            SchemaName: not "Draritix", MetadataUrl: not null and { Length: >= 1 } }
                )
                .ToDictionarySafe(
                    owner,
                    executionOptions,
                    i => i.Key,
                    i => (ODataObjectDefinition)i.Value);

        // Groups the definitions by select URL, case-insensitively, because several definitions
        // can share one URL. A definition with a null ServiceUrlForSelect makes the key selector
        // throw "itgenoda843".
        var objectsByServiceUrl =
            availableObjects
                .Values
                .GroupBy(
                    i => i.ServiceUrlForSelect,
                    StringComparer.OrdinalIgnoreCase)
                .ToDictionarySafe(
                    owner,
                    executionOptions,
                    i => i.Key ?? throw new DraritixSystemException(
                        owner, executionOptions, "itgenoda843", "Missing service URL for select."),
                    i => i.ToArray(),
                    StringComparer.OrdinalIgnoreCase);

        // The tuples are compared with ordinal string equality, so the same URL spelled in another
        // case counts as a separate endpoint.
        foreach (var (serviceMetadataUrl, schemaName, catalogName) in
                 GetMetadataEndpoints(
                          owner,
                          executionOptions,
                          sqlExecutionStep,
                          availableObjects)
                      .Distinct()) {
            // The alias becomes the first value of every generated row.
            var prefix = DataContainerAlias;

            List<EdmEntityInformation> entities;

            try {
                // ToList runs inside the try, so errors raised while the metadata is being
                // enumerated are caught as well. The cache key combines schema and catalog, and
                // the cache settings are merged as Temporary together with the public-source flag.
                entities =
                    RetrieveMetadataFromUrl(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            serviceMetadataUrl,
                            "Metadata" + schemaName + catalogName,
                            GetMetadataCacheSettings(
                                owner,
                                executionOptions)
                                .CloneAndMerge(
                                    owner,
                                    executionOptions,
                                    CacheType.Temporary,
                                    IsPublicDataSource),
                            GetTableNameFuncs(owner, executionOptions),
                            5)
                        .ToList();
            }
            catch (Exception ex) {
                // The failure is only traced at Debug level and not rethrown. The empty list makes
                // this endpoint contribute no rows while the other endpoints continue.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieval failed of metadata URL: {ex}",
                    "itgenoda857",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    null,
                    Name);

                entities = new List<EdmEntityInformation>();
            }

            foreach (var entity in entities) {
                // The check runs once per entity, so a null schema or catalog throws only when the
                // endpoint returned at least one entity.
                var (requiredSchemaName, requiredCatalogName) =
                    ValidateSchemaAndCatalog(
                        owner,
                        executionOptions,
                        schemaName,
                        catalogName);

                // The base implementation returns null. In that case only the entity's own field
                // documentation is used.
                var docsForEntity = GetColumnDocumentation(owner,
                    executionOptions,
                    requiredSchemaName,
                    entity.Name);

                // Entities whose Fields is null produce no rows.
                if (entity.Fields != null) {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Add {entity.Fields.Count:N0} column definitions for object '{entity.Name}'.",
                        "itgenoda412",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        entity.Fields.Count,
                        null,
                        Name);

                    // The service URL is built from the metadata URL, for example
                    // ".../svc/$metadata" becomes ".../svc/Accounts". The replacement is ordinal
                    // and replaces every occurrence.
                    var serviceUrl =
                        serviceMetadataUrl.Replace(
                            "$metadata",
                            entity.Name);

                    var callSafeName =
                        entity.Name;

                    var primaryKey =
                        entity.PrimaryKey;

                    var tableType =
                        entity.ObjectType;

                    // The lookup uses the case-insensitive comparer of the grouped dictionary. On
                    // a miss the out value is null.
                    var isTableNew = !objectsByServiceUrl.TryGetValue(
                                                              serviceUrl,
                                                              out var objectDefinitionsForServiceUrl);

                    if (isTableNew) {
                        // Retries with a "beta/" segment, for example
                        // ".../{division}/crm/Accounts" becomes
                        // ".../beta/{division}/crm/Accounts". If the URL has no "{division}/", the
                        // same URL is simply looked up again.
                        var replacedServiceUrl =
                            serviceUrl.Replace("{division}/", "beta/{division}/");

                        isTableNew = !objectsByServiceUrl.TryGetValue(
                                                                  replacedServiceUrl,
                                                                  out objectDefinitionsForServiceUrl);

                        // A missed match is only traced, and rows are still produced for the
                        // entity.
                        if (isTableNew) {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Could not find object information for entity '{entity.Name}' with call safe name '{callSafeName}'.",
                                "itgenoda413",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                null,
                                null,
                                Name);
                        }
                    }

                    // A single null element makes the loop below run once, so an unmatched entity
                    // still yields its columns. All values taken from a definition are then null,
                    // and isCalculated is true.
                    if (objectDefinitionsForServiceUrl == null) {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "There is no table registered yet for the service URL '" + serviceUrl + "'.",
                            "itgenoda414",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            null,
                            null,
                            Name);

                        objectDefinitionsForServiceUrl =
                        [
                            null
                        ];
                    }

                    foreach (var objectDefinitionData in objectDefinitionsForServiceUrl) {
                        // None of the inputs depend on objectDefinitionData, so every definition
                        // gets the same schema, catalog and table name.
                        GetObjectName(
                            owner,
                            executionOptions,
                            serviceUrl,
                            requiredSchemaName,
                            requiredCatalogName,
                            callSafeName,
                            out var newSchema,
                            out var newCatalog,
                            out var newTableName);

                        foreach (var entityField in entity.Fields) {
                            // GetFields is called once per field. A column counts as calculated
                            // when there is no definition or when the definition has no field with
                            // exactly the same name (ordinal, case-sensitive).
                            var isCalculated =
                                objectDefinitionData?.GetFields(owner, executionOptions, sqlExecutionStep)
                                    .Any(i => i.Name == entityField.Name) != true;

                            // When docsForEntity is null, TryGetValue is not called. The explicit
                            // null keeps columnDoc assigned in every case.
                            if (docsForEntity?.TryGetValue(
                                    entityField.Name,
                                    out var columnDoc) != true) {
                                columnDoc = null;
                            }

                            // The value order defines the row layout, and position 2 holds the id
                            // that the first loop reads back. The entity's own documentation, the
                            // definition's table type and the definition's primary key take
                            // precedence; when they are null or empty, the column doc, the
                            // entity's type and the entity's key are used instead. The select URL
                            // falls back to the computed service URL.
                            yield return
                                SparseArray.CreateWithPooling(
                                    owner,
                                    executionOptions,
                                    41,
                                    sparseArrayPool,
                                    prefix,
                                    ObjectId,
                                    id,
                                    entityField.Name,
                                    entityField.Nullable,
                                    entityField.DatabaseDataType,
                                    entityField.LabelSingular,
                                    entityField.Documentation.IfNullOrEmpty(columnDoc),
                                    entityField.Precision,
                                    entityField.Scale,
                                    entityField.MaximumLengthCharacters,
                                    entityField.DotnetDataType,
                                    null,
                                    null,
                                    isCalculated,
                                    newTableName,
                                    (objectDefinitionData?.TableType).IfNullOrEmpty(tableType),

                                    objectDefinitionData?.Description,
                                    objectDefinitionData?.Documentation,
                                    objectDefinitionData?.Example,
                                    objectDefinitionData?.EstimatedNumberOfRows,
                                    objectDefinitionData?.EstimatedSizeBytes,

                                    newTableName,

                                    objectDefinitionData?.CanDelete,
                                    objectDefinitionData?.CanInsert,
                                    objectDefinitionData?.CanSelect,
                                    objectDefinitionData?.CanUpdate,

                                    newCatalog,
                                    objectDefinitionData?.CreationDateUtc,
                                    objectDefinitionData?.IsPartitionSpecific,
                                    objectDefinitionData?.LabelList,
                                    objectDefinitionData?.LabelPlural,
                                    objectDefinitionData?.LabelSingular,
                                    objectDefinitionData?.LastUpdateDateUtc,
                                    newSchema,
                                    objectDefinitionData?.ShortName,
                                    objectDefinitionData?.Valid,
                                    isTableNew,
                                    objectDefinitionData?.ServiceUrlForSelect ?? serviceUrl,
                                    objectDefinitionData?.ClientSideCacheable,
                                    (objectDefinitionData?.PrimaryKeyField)
                                        .IfNullOrEmpty(primaryKey)
                                );

                            // Ids rise per emitted row. With two definitions for one URL, each
                            // field is emitted twice under different ids.
                            id++;
                        }
                    }
                }
            }
        }

        yield break;
    }

    #endregion Public methods

    // Default implementation: no column docs. Override in subclass if needed.
    internal virtual Dictionary<string, string> GetColumnDocumentation(
        GlobalState owner,
        ExecutionOptions rowLevelTraceOption,
        string requiredSchemaName,
        string entityName)
    {
        // Callers treat null as "no column documentation" and skip the lookup.
        return null;
    }

    #region Protected methods

    /// <summary>
    /// Turns a null schema or catalog into an exception with code "itgenoda921" or "itgenoda922".
    /// Otherwise both values are returned unchanged.
    /// </summary>
    private static (string, string) ValidateSchemaAndCatalog(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string schemaName,
        string catalogName) {

        var requiredSchemaName =
            schemaName ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda921", "Missing schema name.");

        var requiredCatalogName =
            catalogName ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda922", "Missing catalog name.");

        return
            (requiredSchemaName, requiredCatalogName);
    }
    

    /// <summary>
    /// Returns the metadata endpoints to use.
    /// </summary>
    /// <param name="owner">The GlobalState.</param>
    /// <param name="executionOptions">Specification of the (row-level) trace used.</param>
    /// <param name="sqlExecutionStep">The SQL execution (trace) step.</param>
    /// <param name="availableObjects">Available metadata objects.</param>
    /// <returns>Collection of metadata endpoints to use.</returns>
    protected virtual IEnumerable<(string, string, string)> GetMetadataEndpoints(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Dictionary<string, ODataObjectDefinition> availableObjects)
        =>
            availableObjects.Values.Where(i => !string.IsNullOrEmpty(i.MetadataUrl))
                .Select(
                    i =>
                        (
                            i.MetadataUrl                                                          ??
                            throw new DraritixSystemException(
                                owner, executionOptions, "itgenoda909", "Missing metadata URL."), i.SchemaName,
                            i.CatalogName))
                .Distinct();

    #endregion Protected methods

    #region Private methods

    /// <summary>
    /// Tries to convert a value to the .NET data type of a column.
    /// </summary>
    private static (bool Success, object Value) TryConvertToColumnType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object value,
        DatabaseColumn column) {
        // A null value counts as a successful conversion to null.
        if (value == null) {
            return (true, null);
        }

        try {
            // Nullable types are unwrapped (int? becomes int) because a boxed nullable is boxed as
            // its underlying type. Without this, IsInstanceOfType would reject valid values.
            var columnType =
                DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false);

            var targetType =
                Nullable.GetUnderlyingType(columnType) ?? columnType;

            if (targetType.IsInstanceOfType(value)) {
                return (true, value);
            }

            // The conversion only succeeds if it produces a non-null value of exactly the target
            // type.
            var convertedValue =
                DataUtility.ConvertTo(owner, executionOptions, targetType, value, null, false);

            return
                convertedValue != null && targetType.IsInstanceOfType(convertedValue)
                    ? (true, convertedValue)
                    : (false, null);
        }
        catch (Exception) {
            // Any exception is reported as a failure instead of being propagated.
            return (false, null);
        }
    }

    /// <summary>
    /// Converts an aggregated value to the type matching the aggregate function.
    /// </summary>
    private static object ConvertAggregateValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object value,
        AggregateRequest aggregateRequest) {
        // Null aggregates stay null whatever the function.
        if (value == null) {
            return null;
        }

        try {
            // Count results are always returned as long, whatever the column type.
            if (aggregateRequest.Function == AggregateFunction.Count) {
                return DataUtility.ConvertToLong(owner, executionOptions, value);
            }

            var column = aggregateRequest.Column;

            // A non-Count aggregate without a column cannot be typed and yields null.
            if (column == null) {
                return null;
            }

            // Sum is decimal only for a column whose type is "decimal". Every other column type is
            // returned as long.
            if (aggregateRequest.Function == AggregateFunction.Sum) {
                return
                    column.DotnetDataTypeChecked == "decimal"
                        ? DataUtility.ConvertToDecimal(owner, executionOptions, value)
                        : DataUtility.ConvertToLong(owner, executionOptions, value);
            }

            // Min, Max and the other functions keep the column's own type, converted with the
            // invariant culture.
            var columnType =
                DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false);

            var targetType =
                Nullable.GetUnderlyingType(columnType) ?? columnType;

            return
                targetType.IsInstanceOfType(value)
                    ? value
                    : Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
        catch (Exception) {
            // A failed conversion yields null instead of throwing.
            return null;
        }
    }

    /// <summary>
    /// Adds a group to the collected groups or merges its aggregates into an existing group with the same key values.
    /// </summary>
    private static void AccumulateGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object[]> groupsByKey,
        List<object[]> groups,
        object[] group,
        int groupColumnCount,
        AggregateRequest[] aggregateRequests) {
        // The value 24 per key column is only the initial capacity of the builder.
        var keyBuilder = new StringBuilder(groupColumnCount * 24);

        for (var groupColumnIndex = 0; groupColumnIndex < groupColumnCount; groupColumnIndex++) {
            keyBuilder.Append(
                group[groupColumnIndex] == null
                    ? "\0"
                    : "\u0001" + Convert.ToString(group[groupColumnIndex], CultureInfo.InvariantCulture));

            // The separator after each column keeps values from running together: ("AB","C") and
            // ("A","BC") give different keys.
            keyBuilder.Append('\u0002');
        }

        var key = keyBuilder.ToString();

        // The first group with a key is stored and kept in order in the groups list. Later groups
        // with the same key are merged into that first array in place.
        if (!groupsByKey.TryGetValue(key, out var existingGroup)) {
            groupsByKey.Add(key, group);
            groups.Add(group);
            return;
        }

        // The aggregate values come after the group columns in each array, at groupColumnCount +
        // aggregateIndex.
        for (var aggregateIndex = 0; aggregateIndex < aggregateRequests.Length; aggregateIndex++) {
            var position = groupColumnCount + aggregateIndex;

            var newValue = group[position];

            // A null new value leaves the existing value untouched. A null existing value is
            // simply replaced.
            if (newValue == null) {
                continue;
            }

            var existingValue = existingGroup[position];

            if (existingValue == null) {
                existingGroup[position] = newValue;
                continue;
            }

            switch (aggregateRequests[aggregateIndex].Function) {
                case AggregateFunction.Count:
                case AggregateFunction.Sum: {
                    // Both values are added as decimals. The total stays decimal if the existing
                    // value was a decimal and otherwise becomes Int64: for example, 3L plus 4
                    // gives 7L. If either value fails to convert, the existing value is kept.
                    var existingNumber = DataUtility.ConvertToDecimal(owner, executionOptions, existingValue);
                    var newNumber      = DataUtility.ConvertToDecimal(owner, executionOptions, newValue);

                    if (existingNumber.HasValue && newNumber.HasValue) {
                        var total = existingNumber.Value + newNumber.Value;

                        existingGroup[position] =
                            existingValue is decimal
                                ? (object)total
                                : Convert.ToInt64(total);
                    }

                    break;
                }

                case AggregateFunction.Min:
                case AggregateFunction.Max: {
                    // With Max the larger value replaces the existing one, with Min the smaller.
                    // Ties keep the existing value, and functions not listed here are not merged.
                    var comparison = SqlUtility.ValueComparer.Compare(newValue, existingValue);

                    if (aggregateRequests[aggregateIndex].Function == AggregateFunction.Max
                            ? comparison > 0
                            : comparison < 0) {
                        existingGroup[position] = newValue;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Combines an existing filter query parameter with an additional filter.
    /// </summary>
    private static string CombineFilterQueries(
        string filterQueryParameter,
        string additionalFilter) {
        // With no existing filter, the additional filter becomes the whole parameter.
        if (string.IsNullOrEmpty(filterQueryParameter)) {
            return "$filter=" + additionalFilter;
        }

        // Removes the first eight characters by length, not by content, then joins both filters
        // with an encoded " and ". For example, "$filter=Name eq 'x'" and "Id gt 5" give
        // "$filter=(Name eq 'x')%20and%20Id gt 5".
        return
            "$filter="
            + "("
            + filterQueryParameter.Substring("$filter=".Length)
            + ")%20and%20"
            + additionalFilter;
    }

    /// <summary>
    /// Returns the smallest or largest of two values; a null value is ignored.
    /// </summary>
    private static object PickByComparison(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object first,
        object second,
        bool pickLargest) {
        // If both values are null, the result is null.
        if (first == null) {
            return second;
        }

        if (second == null) {
            return first;
        }

        int comparison;

        // Two strings use SQL text comparison. Values of the same type use their own CompareTo.
        // Mixed types are compared by their string forms.
        if (first is string firstText && second is string secondText) {
            comparison = SqlTextComparison.Compare(firstText, secondText);
        }
        else if (first.GetType() == second.GetType() && first is IComparable comparable) {
            comparison = comparable.CompareTo(second);
        }
        else {
            comparison =
                SqlTextComparison.Compare(
                    DataBasicUtility.ConvertToString(owner, executionOptions, first),
                    DataBasicUtility.ConvertToString(owner, executionOptions, second));
        }

        // On a tie both branches return first.
        if (!pickLargest) {
            return comparison > 0 ? second : first;
        }

        return comparison < 0 ? second : first;
    }

    /// <summary>
    /// Splits a URL into the part before the query string and the filter query parameter, if any.
    /// </summary>
    private static (string Url, string FilterQueryParameter) SplitUrlAndFilter(string url) {
        // Only the first '?' separates the base URL from the query string.
        var questionMarkPosition = url.IndexOf('?');

        if (questionMarkPosition < 0) {
            return (url, null);
        }

        var baseUrl = url.Substring(0, questionMarkPosition);

        // The first part that starts with "$filter=" (in any case) is returned whole, prefix
        // included. For example, "svc/A?$top=5&$filter=X" gives ("svc/A", "$filter=X").
        foreach (var queryPart in url.Substring(questionMarkPosition + 1).Split('&')) {
            if (queryPart.StartsWith("$filter=", StringComparison.OrdinalIgnoreCase)) {
                return (baseUrl, queryPart);
            }
        }

        // A query string without a filter still returns the URL with the query string removed.
        return (baseUrl, null);
    }

    #endregion Private methods
}
