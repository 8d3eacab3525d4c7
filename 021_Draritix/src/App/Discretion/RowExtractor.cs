/*
 * Turns one JSON payload into rows of named values for a JSON-consuming provider and returns how
 * many rows were added to the caller's list. ExtractRows builds a FieldPlan once from the walk
 * information, then passes each entry of the payload's top-level object or array to BuildRow,
 * either in a loop or in parallel. BuildRow fills fields whose path is a single plain name by
 * matching root property names, then fills the remaining fields by selecting their paths. Each
 * value is converted through ExtractRowFromRowConvert, and pseudo columns are added after the row
 * is built. Scalar values whose names no field uses go into one dictionary keyed by JSON path,
 * shared by every row, and are logged once at the end when the provider reports unmapped values.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace App.Discretion;

/// <summary>
/// Row materialisation: extraction of rows from a JSON payload, field plan building and
/// reporting of unmapped values.
/// </summary>
internal static class RowExtractor
{
    /// <summary>
    /// Limits how far ReportUnmappedJsonObject recurses. A top-level object property starts at
    /// depth 1, so objects nested up to 8 levels are inspected and anything deeper is ignored.
    /// </summary>
    private const int MaxUnmappedObjectDepth = 8;

    /// <summary>
    /// Appends one row per entry of data to rows and returns the number added. The plan is built
    /// once and shared read-only by every row, including rows built on other threads. When the
    /// provider reports unmapped values, they are collected across all rows and logged once after
    /// the last row.
    /// </summary>
    public static long ExtractRows(
        GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        ParameterList parameters,
        List<NamedArray> rows,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        JsonElement data,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation additionalInfo,
        string? partitionCode,
        HashSet<string>? selectFields,
        string? url,
        string? callSafeNameOverrule,
        JsonCheckRules jsonCheckRules,
        NamedArrayPool namedArrayPool)
    {
        if (!string.IsNullOrEmpty(basePath))
        {
            //
            // The document reader does not walk a base path into the payload. Reject it rather
            // than return no rows without an error.
            //
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy042",
                StringifyFormat.FormatSafe(
                    "The table '{0}' reads its rows from the base path '{1}', which the document reader does not walk. Have the driver read with a document model which builds nodes.",
                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? callSafeNameOverrule,
                    basePath));
        }

        // Any failure below, including the no-values error from BuildRow, gets the base path
        // attached to its Data before it propagates.
        try
        {
            long rowsRetrieved = 0;
            // One dictionary for the whole payload. In the parallel branch several rows write to
            // it at once, which is why ReportUnmappedValue locks on it.
            Dictionary<string, List<object>> unmappedValuesPerPath = new();

            //
            // Extract rows.
            //
            var plan = FieldPlan.Create(allFieldTypes);

            // A value above 1 selects the parallel branch and is used as its degree of
            // parallelism. Any lower value uses the sequential loop.
            int maxParallelFillPseudoColumns = self.GetMaxParallelFillPseudoColumns(owner, executionOptions);

            if (maxParallelFillPseudoColumns > 1)
            {
                // List<T> is not thread-safe, so appends from the parallel body are serialised on
                // this private lock.
                object rowLock = new object();

                ParallelOptions po =
                    new()
                    {
                        MaxDegreeOfParallelism = maxParallelFillPseudoColumns
                    };

                try
                {
                    // Failures from individual rows arrive here combined in an AggregateException,
                    // which the catch below reduces.
                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner,
                        executionOptions,
                        EnumerateRowsAtPath(data),
                        po,
                        (dataElement, loopState, _) =>
                        {
                            // allowEmptyRow is false, so an entry that yields no values and has no
                            // null mapped property raises an error instead of adding an empty row.
                            NamedArray namedArray = BuildRow(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                self,
                                objectDefinition,
                                queryObject,
                                parameters,
                                allFieldTypes,
                                dataElement,
                                partitionCode,
                                url,
                                callSafeNameOverrule,
                                jsonCheckRules,
                                plan,
                                unmappedValuesPerPath,
                                namedArrayPool,
                                false);

                            //
                            // Due to mutation by convert; process later and using an updated row.
                            //
                            JsonFieldConversion.FillInPseudoColumnsDuringProcess(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                JsonValueRef.Of(owner, executionOptions, dataElement),
                                namedArray,
                                fields,
                                additionalInfo,
                                selectFields,
                                callSafeNameOverrule);

                            lock (rowLock)
                            {
                                rows.Add(namedArray);
                            }

                            // rowsRetrieved is a local captured by every concurrent body, so it is
                            // incremented atomically rather than with ++.
                            Interlocked.Increment(ref rowsRetrieved);
                        },
                        false,
                        true,
                        false);
                }
                catch (AggregateException ae)
                {
                    //
                    // Rethrow the simplified exception to keep messages terse.
                    //
                    var simplified = ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae);
                    // Capture(...).Throw() raises the simplified exception while keeping its own
                    // stack trace, instead of resetting the trace as a plain throw would.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(simplified).Throw();
                }
            }
            else
            {
                // Same steps as the parallel body but on one thread, so no lock or atomic
                // increment is needed and rows are appended in payload order.
                foreach (JsonElement dataElement in EnumerateRowsAtPath(data))
                {
                    NamedArray namedArray = BuildRow(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        self,
                        objectDefinition,
                        queryObject,
                        parameters,
                        allFieldTypes,
                        dataElement,
                        partitionCode,
                        url,
                        callSafeNameOverrule,
                        jsonCheckRules,
                        plan,
                        unmappedValuesPerPath,
                        namedArrayPool,
                        false);

                    //
                    // Due to mutation by convert; process later and using an updated row.
                    //
                    JsonFieldConversion.FillInPseudoColumnsDuringProcess(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        JsonValueRef.Of(owner, executionOptions, dataElement),
                        namedArray,
                        fields,
                        additionalInfo,
                        selectFields,
                        callSafeNameOverrule);

                    rows.Add(namedArray);
                    rowsRetrieved++;
                }
            }

            // Runs only after every row is built, so the log covers the unmapped values of the
            // whole payload in one call.
            if (self.ReportUnmappedJsonValues)
            {
                JsonFieldConversion.LogUnmappedJsonValues(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    self,
                    objectDefinition,
                    partitionCode,
                    url,
                    callSafeNameOverrule,
                    unmappedValuesPerPath);
            }

            return rowsRetrieved;
        }
        catch (Exception ex)
        {
            // Adds the base path to the exception data under a fixed key; the bare throw keeps the
            // original stack trace.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-rows-from-data-base-path", basePath, false);
            throw;
        }
    }

    /// <summary>
    /// Builds the set of names that count as covered for unmapped-value reporting. For each field
    /// it adds every plain name of its parsed simple path, or the field name when there is no
    /// parsed path or it has no plain names. Comparison is ordinal, so names differing only in case
    /// are distinct.
    /// </summary>
    internal static HashSet<string> CollectPlainNames(List<JsonWalkInfo> allFieldTypes)
    {
        var result = new HashSet<string>(StringComparer.Ordinal);

        foreach (var info in allFieldTypes)
        {
            // SimplePath may be null, for example when the path could not be parsed as a simple
            // path. That case falls back to the field name.
            var simple = info.SimplePath;
            if (simple?.PlainNames != null)
            {
                foreach (var n in simple.PlainNames)
                {
                    result.Add(n);
                }
            }
            else
            {
                result.Add(info.Name);
            }
        }

        return result;
    }

    /// <summary>
    /// Builds one row from a single JSON entry in two passes. First, root properties are matched to
    /// fields whose path is one plain name. Then each complex path is selected from the entry. The
    /// first value stored under a field name wins, so later fields with the same name, or the
    /// complex pass, never overwrite it. The row comes from the pool and starts with capacity 0. An
    /// exception gets table, query, parameter and partition context added before it propagates.
    /// </summary>
    internal static NamedArray BuildRow(
        GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition? objectDefinition,
        QueryObject queryObject,
        ParameterList parameters,
        List<JsonWalkInfo> allFieldTypes,
        JsonElement row,
        string? partitionCode,
        string? url,
        string? callSafeNameOverrule,
        JsonCheckRules jsonCheckRules,
        FieldPlan plan,
        Dictionary<string, List<object>> unmappedValuesPerPath,
        NamedArrayPool namedArrayPool,
        bool allowEmptyRow = false)
    {
        // Evaluated once per row rather than once per field, then passed down to every conversion.
        var needsClean = self.CanCleanFieldValueProviderSpecific(owner, executionOptions, sqlExecutionStep, objectDefinition, url);
        var reportUnmappedJsonValues = self.ReportUnmappedJsonValues;

        var namedArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 0);
        var hasExpandedNavigation = false;

        try
        {
            //
            // Copy values from walk information using root covering plus leaf lookup.
            //
            if (row.ValueKind == JsonValueKind.Object)
            {
                foreach (var prop in row.EnumerateObject())
                {
                    var propertyValue = prop.Value;

                    // A JSON null on a mapped property counts as a navigation that was expanded
                    // but empty. The field stays unset, but the row is then allowed to have no
                    // values.
                    if (propertyValue.ValueKind == JsonValueKind.Null
                        && plan.ByPlainName.ContainsKey(prop.Name))
                    {
                        hasExpandedNavigation = true;
                    }

                    // Null and undefined values are skipped, so those columns stay absent from the
                    // row rather than holding a null.
                    if (propertyValue.ValueKind != JsonValueKind.Null && propertyValue.ValueKind != JsonValueKind.Undefined && plan.ByPlainName.TryGetValue(prop.Name, out var infos))
                    {
                        foreach (var fieldInfo in infos)
                        {
                            // Skips a field name that is already filled; of several walk infos
                            // sharing a name, only the first to produce a value is stored.
                            var alreadyFilled = namedArray.TryGetValue(fieldInfo.Name, out var dummy);

                            if (!alreadyFilled)
                            {
                                ExtractRowFromRowConvert(owner, executionOptions, sqlExecutionStep, self, objectDefinition, queryObject, parameters, fieldInfo, propertyValue, partitionCode, needsClean, url, namedArray);
                            }
                        }
                    }

                    // Only nested objects and scalars are inspected. Arrays and nulls have no case
                    // below and are never reported.
                    if (reportUnmappedJsonValues)
                    {
                        switch (propertyValue.ValueKind)
                        {
                            case JsonValueKind.Object:
                                // Paths start with a dot and the root name, for example
                                // ".address", at depth 1.
                                ReportUnmappedJsonObject(
                                    owner,
                                    executionOptions,
                                    jsonCheckRules,
                                    plan.AllNames,
                                    propertyValue,
                                    $".{prop.Name}",
                                    unmappedValuesPerPath,
                                    1);
                                break;

                            case JsonValueKind.False:
                            case JsonValueKind.True:
                            case JsonValueKind.Number:
                            case JsonValueKind.String:
                                // A root scalar is reported only when no field path uses its name
                                // anywhere, since the check is against AllNames rather than the
                                // root buckets.
                                if (!plan.AllNames.Contains(prop.Name))
                                {
                                    ReportUnmappedValue(owner, executionOptions, jsonCheckRules, $".{prop.Name}", propertyValue, unmappedValuesPerPath);
                                }

                                break;
                        }
                    }
                }
            }

            //
            // Now fill in the possibly nested json fields.
            //
            foreach (var fieldInfo in plan.Complex)
            {
                // Falls back to the field name when the field has no path, matching how
                // FieldPlan.Create classified it.
                string path = fieldInfo.Path != null && fieldInfo.Path.Length > 0 ? fieldInfo.Path : fieldInfo.Name;

                // Reached when both path and name are empty: FieldPlan.Create cannot parse an
                // empty path, so such a field lands in Complex and fails here.
                if (string.IsNullOrEmpty(path))
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy001",
                            $"Path is empty.");
                }

                // A null result, or an element of kind Undefined, leaves the field unset without
                // error.
                var nestedElement = JsonValueRef.SelectFromElement(owner, executionOptions, row, path);

                if (nestedElement != null)
                {
                    var element = nestedElement.Value;

                    if (element.ValueKind != JsonValueKind.Undefined)
                    {
                        // As in the root pass, an explicit null marks an empty expanded navigation
                        // and exempts the row from the no-values error.
                        if (element.ValueKind == JsonValueKind.Null)
                        {
                            hasExpandedNavigation = true;
                        }
                        else
                        {
                            var alreadyFilled = namedArray.TryGetValue(fieldInfo.Name, out var dummy);

                            if (!alreadyFilled)
                            {
                                ExtractRowFromRowConvert(owner, executionOptions, sqlExecutionStep, self, objectDefinition, queryObject, parameters, fieldInfo, element, partitionCode, needsClean, url, namedArray);
                            }
                        }
                    }
                }
            }

            // Example: the entry {"x":1}, where no field maps x, leaves Count at 0 and
            // hasExpandedNavigation false, so this throws unless allowEmptyRow is true.
            if (namedArray.Count == 0 && !hasExpandedNavigation && !allowEmptyRow)
            {
                var payload = row.GetRawText();
                // The message shows at most 256 characters on one line with whitespace collapsed;
                // the full raw payload is stored in the exception data instead.
                var displayPayload = payload.CutOutWithEllipsis(256).ReplaceLineEndings2(" ").RemoveDuplicateWhiteSpaces();

                var errorNoValues = new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenjuy051",
                    $"The {self.Name} API returned no values for any of the {allFieldTypes.Count:N0} fields.",
                    $"Contact {self.Name} Support regarding the payload '{displayPayload}'.",
                    naturalKey: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                errorNoValues.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-payload", payload, false);

                throw errorNoValues;
            }
        }
        catch (Exception ex)
        {
            //
            // Add much context information.
            //
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);
            // Null-conditional calls keep a missing query object or parameter list from raising a
            // second exception inside the catch.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-query-object", queryObject?.ToString(), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-parameters", parameters?.ToString(), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-partition-code", partitionCode, false);

            throw;
        }

        return namedArray;
    }

    /// <summary>
    /// Converts one JSON value and stores it under the field name. Nothing is stored when the value
    /// cannot be converted or converts to null. An object or array is stored as its raw JSON text,
    /// but only for string or object fields; for any other type the column stays absent.
    /// </summary>
    private static void ExtractRowFromRowConvert(
        GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        ParameterList parameters,
        JsonWalkInfo fieldInfo,
        JsonElement propertyValue,
        string? partitionCode,
        bool needsClean,
        string? url,
        NamedArray namedArray)
    {
        if (propertyValue.ValueKind == JsonValueKind.Object
         || propertyValue.ValueKind == JsonValueKind.Array)
        {
            if (fieldInfo.Type == typeof(string) || fieldInfo.Type == typeof(object))
            {
                ((IDictionary<string, object>)namedArray).AddSafe(owner, executionOptions, fieldInfo.Name, propertyValue.GetRawText());
            }
            else
            {
                // Do not add; will result in null.
            }

            return;
        }

        // Filled by exactly one of the two branches below: the typed fast path or the provider
        // conversion.
        object? value;

        //
        // Fast path: when the declared CLR type matches the element and no format/converter
        // requires the boxed-token layer, skip the JsonValue wrap.
        //
        if (fieldInfo.DataFormat is null
         && fieldInfo.Converter is null
         && propertyValue.TryValueAs(fieldInfo.Type, out var alreadyTyped))
        {
            // Fast path: the element converts straight to the declared type. Generic cleaning is
            // applied, then provider-specific cleaning only when needsClean was true for this row.
            value = self.CleanFieldValue(owner, executionOptions, fieldInfo, alreadyTyped);

            if (needsClean)
            {
                value = self.CleanFieldValueProviderSpecific(owner, executionOptions, sqlExecutionStep, fieldInfo, value, objectDefinition, url);
            }
        }
        else
        {
            // Slow path: used when a data format or converter is set, or the direct conversion
            // failed. The provider receives the wrapped value and needsClean, and does its own
            // cleaning.
            var jsonValue = JsonValue.Create(propertyValue);

            if (jsonValue == null)
            {
                return;
            }

            value = self.ExtractAndConvertField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                queryObject,
                parameters,
                fieldInfo,
                jsonValue,
                partitionCode,
                needsClean,
                url);
        }

        // A null result is not stored, so the column stays absent and does not count toward the
        // row's value count in BuildRow.
        if (value != null)
        {
            ((IDictionary<string, object>)namedArray).AddSafe(owner, executionOptions, fieldInfo.Name, value);
        }
    }

    /// <summary>
    /// Records one unmapped scalar under its dotted path when the check rules include that path.
    /// Every occurrence is appended, so a path that is unmapped in every row collects one value per
    /// row.
    /// </summary>
    private static void ReportUnmappedValue(
        GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        JsonCheckRules jsonCheckRules,
        string path,
        JsonElement propertyValue,
        Dictionary<string, List<object>> unmappedValuesPerPath)
    {
        if (!jsonCheckRules.IsPathIncludedInUsageCheck(owner, executionOptions, 0, path))
        {
            return;
        }

        // Locks on the shared dictionary itself because BuildRow may run for several rows at once.
        lock (unmappedValuesPerPath)
        {
            if (!unmappedValuesPerPath.TryGetValue(path, out var list))
            {
                list = new List<object>();
                unmappedValuesPerPath[path] = list;
            }

            list.Add(JsonValue.Create(propertyValue).RawValue());
        }
    }

    /// <summary>
    /// Walks a nested object recursively and reports its scalar properties whose names are not
    /// covered. Only the leaf name is checked against the covered names, not the full path.
    /// Example: with {"addr":{"city":"X"}}, ".addr.city" is reported unless "city" occurs as a
    /// plain name in some field path. Arrays and nulls are skipped.
    /// </summary>
    private static void ReportUnmappedJsonObject(
        GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        JsonCheckRules jsonCheckRules,
        HashSet<string> coveredRootPropertyNames,
        JsonElement element,
        string path,
        Dictionary<string, List<object>> unmappedValuesPerPath,
        int depth)
    {
        // Also stops the recursion once depth passes MaxUnmappedObjectDepth.
        if (element.ValueKind != JsonValueKind.Object || depth > MaxUnmappedObjectDepth)
        {
            return;
        }

        foreach (var prop in element.EnumerateObject())
        {
            switch (prop.Value.ValueKind)
            {
                case JsonValueKind.Object:
                    ReportUnmappedJsonObject(owner, executionOptions, jsonCheckRules, coveredRootPropertyNames, prop.Value, $"{path}.{prop.Name}", unmappedValuesPerPath, depth + 1);
                    break;

                case JsonValueKind.False:
                case JsonValueKind.True:
                case JsonValueKind.Number:
                case JsonValueKind.String:
                    if (!coveredRootPropertyNames.Contains(prop.Name))
                    {
                        ReportUnmappedValue(owner, executionOptions, jsonCheckRules, $"{path}.{prop.Name}", prop.Value, unmappedValuesPerPath);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Splits the walk information into fields that can be filled by a direct root-name lookup and
    /// fields that need a path selection. The plan is built once per payload and only read while
    /// rows are built.
    /// </summary>
    internal sealed class FieldPlan
    {
        private FieldPlan(
            Dictionary<string, List<JsonWalkInfo>> byPlainName,
            List<JsonWalkInfo> complex,
            HashSet<string> allNames)
        {
            ByPlainName = byPlainName;
            Complex = complex;
            AllNames = allNames;
        }

        /// <summary>
        /// Walk information per root property name, for paths which consist of a single plain name.
        /// </summary>
        public Dictionary<string, List<JsonWalkInfo>> ByPlainName { get; }

        /// <summary>
        /// Paths which require traversal through one or more intermediate objects.
        /// </summary>
        public List<JsonWalkInfo> Complex { get; }

        /// <summary>
        /// All plain names occurring in the paths of the fields; values under these names are not
        /// reported as unmapped.
        /// </summary>
        public HashSet<string> AllNames { get; }

        /// <summary>
        /// Example: a path "name" that parses to one plain name with no ancestor steps goes into
        /// roots["name"]. Paths like "a.b", paths with ancestor steps, and paths that fail to parse
        /// go into nested. Several fields with the same root name share one bucket, in input order.
        /// </summary>
        public static FieldPlan Create(List<JsonWalkInfo> allFieldTypes)
        {
            var roots = new Dictionary<string, List<JsonWalkInfo>>(StringComparer.Ordinal);
            var nested = new List<JsonWalkInfo>();

            foreach (var info in allFieldTypes)
            {
                string path = info.Path;

                // An empty path falls back to the name. If that is empty too, simple stays null
                // and the field goes to nested, where BuildRow raises "Path is empty."
                if (string.IsNullOrEmpty(path))
                {
                    path = info.Name;
                }

                var simple = string.IsNullOrEmpty(path) ? null : JsonPathParts.TryParseCached(path);

                if (simple != null && simple.IsPlainChain && simple.AncestorSteps == 0 && simple.PlainNames != null && simple.PlainNames.Length == 1)
                {
                    string segment = simple.PlainNames[0];

                    if (!roots.TryGetValue(segment, out var bucket))
                    {
                        bucket = new List<JsonWalkInfo>(capacity: 1);
                        roots[segment] = bucket;
                    }

                    bucket.Add(info);
                }
                else
                {
                    nested.Add(info);
                }
            }

            // AllNames is computed from the full field list, independent of the split into roots
            // and nested.
            return new FieldPlan(roots, nested, CollectPlainNames(allFieldTypes));
        }
    }

    /// <summary>
    /// Enumerates the property values when <paramref name="container"/> is a JSON object and the
    /// entries when it is a JSON array; yields nothing otherwise.
    /// </summary>
    private static IEnumerable<JsonElement> EnumerateRowsAtPath(JsonElement container)
    {
        // The iterator is lazy, and property names of an object container are discarded. A scalar
        // or null payload yields nothing, so ExtractRows returns 0 without error.
        switch (container.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (var prop in container.EnumerateObject())
                {
                    yield return prop.Value;
                }

                break;

            case JsonValueKind.Array:
                foreach (var item in container.EnumerateArray())
                {
                    yield return item;
                }

                break;
        }
    }
}
