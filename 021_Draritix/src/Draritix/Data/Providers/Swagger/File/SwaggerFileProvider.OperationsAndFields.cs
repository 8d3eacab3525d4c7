/*
 * Decides which operations of a Swagger/OpenAPI document become tables or package functions,
 * builds JSON column definitions, and picks the query filters that can be checked while a file is
 * read. GroupOperationsPerEntity and GroupOperationsPerSchemaForPackageFunction sort NSwag
 * operations by HTTP method, using the Include flags through GetIncludeOperationForTable and
 * GetIncludeOperationForPackageFunction. IsJsonPathToBeDescended consults a rule lookup that
 * GetJsonPathsNotToBeDescendedLookup builds once from JsonPathsNotToBeDescended and caches in a
 * shared field under a lock. AddField validates and appends one column, counting successful
 * additions in a shared counter used for tracing. GetReadFilters and GetReadFiltersWithLikePrefix
 * both delegate to CollectReadFilters, which keeps only AND-combined filters on known,
 * non-metadata columns whose operators IsIndexableOperator accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Data provider for Swagger files.
/// </summary>
public abstract partial class SwaggerFileProvider : TextProviderFromFileBase
    , ISwaggerProvider
{
    /// <summary>
    /// Lazy iterator: nothing is grouped or traced until the caller enumerates, and each
    /// enumeration repeats the whole work. Every group yields either one combined select group or
    /// one group per included operation.
    /// </summary>
    protected IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        IEnumerable<NSwag.OpenApiOperationDescription>    operations,
        Func<NSwag.OpenApiOperationDescription, string>   groupFunction)
    {
        // Each distinct key from groupFunction is one candidate entity; groups come out in the
        // order their keys first appear in operations.
        var operationsPerTable = operations.GroupBy(groupFunction);

        foreach (var operationsForTable in operationsPerTable)
        {
            // Operations whose key is null or empty are skipped without any trace message.
            if (string.IsNullOrEmpty(operationsForTable.Key))
            {
                continue;
            }

            // Copied to an array because it is scanned five times below and possibly once more in
            // the fallback loop.
            var operations1 = operationsForTable
               .ToArray();

            // Only the first operation of each method is used, matched by exact, case-sensitive
            // string. If the select branch is taken, a second GET or POST in the same group is
            // neither attached nor emitted on its own.
            var selectOperation             = operations1.FirstOrDefault(i => i.Method == "get");
            var insertOperation             = operations1.FirstOrDefault(i => i.Method == "post");
            var updateOperation             = operations1.FirstOrDefault(i => i.Method == "put");
            var deleteOperation             = operations1.FirstOrDefault(i => i.Method == "delete");
            var exoticOperation             = operations1.FirstOrDefault(i => i.Method == "patch");

            // Example: a group with GET, POST and PATCH but no PUT, with IncludeHttpGetEndpoints
            // true. One group is yielded; updateOperation is null so the PUT check is false, and
            // PATCH becomes the update when IncludeHttpPatchEndpoints is true.
            if (selectOperation is                       not null &&
                GetIncludeOperationForTable(owner, executionOptions, selectOperation, true))
            {
                // The combined group is named after the GET operation, and the insert, update and
                // delete slots are filled only when their select-group flags allow them.
                yield return new SwaggerOperationGroup(
                    owner,
                    executionOptions,
                    SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, selectOperation, null, true, null),
                    selectOperation
                )

                    {
                        InsertOperation = GetIncludeOperationForTable(owner, executionOptions, insertOperation, true)
                            ? insertOperation
                            : null,

                        // A PATCH serves as the update when no PUT is included.
                        UpdateOperation = GetIncludeOperationForTable(owner, executionOptions, updateOperation, true)
                            ? updateOperation
                            : GetIncludeOperationForTable(owner, executionOptions, exoticOperation, true)
                                ? exoticOperation
                                : null,

                        DeleteOperation = GetIncludeOperationForTable(owner, executionOptions, deleteOperation, true)
                            ? deleteOperation
                            : null
                    };
            }
            else
            {
                // Reached when the group has no GET or GET is not included; each operation then
                // stands as its own group.
                foreach (var descriptionOperation in operations1)
                {
                    // Passing false selects the AsSingleTable flags for POST, PUT, PATCH and
                    // DELETE, while GET still uses IncludeHttpGetEndpoints, so a GET rejected
                    // above is rejected again here and traced.
                    if (GetIncludeOperationForTable(owner, executionOptions, descriptionOperation, false))
                    {
                        yield return new SwaggerOperationGroup(
                                owner,
                                executionOptions,
                                SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, descriptionOperation, null, true, null),
                                descriptionOperation
                            );
                    }
                    else
                    {
                        // One warning per excluded operation, carrying its operation id and
                        // method.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Excluding swagger operation '{descriptionOperation.Operation.OperationId}' since method '{descriptionOperation.Method}' should not be included in the data model.", "itgensgr265", LoggingLevel.Warning);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps an operation's HTTP method to the provider flag that decides whether it is used in a
    /// table; the same method can be allowed inside a select group but not as a table of its own.
    /// </summary>
    protected bool GetIncludeOperationForTable(
        GlobalState                     owner,
        ExecutionOptions                executionOptions,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)]
        NSwag.OpenApiOperationDescription? operation,
        bool                            isPartOfSelectGroup
    )
    {
        // A method missing from the group arrives as null and counts as not included;
        // NotNullWhen(true) lets callers use the operation without a null check after a true
        // result.
        if (operation is null)
        {
            return false;
        }

        // Exact, lowercase string comparison; any other spelling falls through to the exotic flag.
        switch (operation.Method)
        {
            case "get":
                return IncludeHttpGetEndpoints;
            case "post":
                return isPartOfSelectGroup ? IncludeHttpPostEndpoints : IncludeHttpPostEndpointsAsSingleTable;
            case "put":
                return isPartOfSelectGroup ? IncludeHttpPutEndpoints : IncludeHttpPutEndpointsAsSingleTable;
            case "patch":
                return isPartOfSelectGroup ? IncludeHttpPatchEndpoints : IncludeHttpPatchEndpointsAsSingleTable;
            case "delete":
                return isPartOfSelectGroup ? IncludeHttpDeleteEndpoints : IncludeHttpDeleteEndpointsAsSingleTable;
        }

        // Every method not listed above, such as any other verb, is governed by the single
        // IncludeExoticHttpEndpoints flag.
        return IncludeExoticHttpEndpoints;
    }

    /// <summary>
    /// Collects operations not already used for tables and groups them by their first tag, so each
    /// group can become one package of functions.
    /// </summary>
    protected virtual IEnumerable<IGrouping<string, NSwag.OpenApiOperationDescription>> GroupOperationsPerSchemaForPackageFunction(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SwaggerSpecificationBase     swaggerSpecification,
        List<NSwag.OpenApiOperationDescription> operationsAlreadyAdded)
    {
        // The set is filled eagerly from the list, so later changes to operationsAlreadyAdded do
        // not affect the query returned here.
        var operationsAlreadyAddedHashset = new HashSet<(string, string)>();

        foreach (var addedOperation in operationsAlreadyAdded)
        {
            operationsAlreadyAddedHashset
                .Add((addedOperation.Path, addedOperation.Method));
        }

        // The returned query is lazy: the document and the flags are read at enumeration time.
        // Matching is on the exact (Path, Method) pair; operations without any tag are grouped
        // under a null key.
        return swaggerSpecification.SwaggerDocument.Operations
            .Where(i => !operationsAlreadyAddedHashset.Contains((i.Path, i.Method)))
            .Where(i => GetIncludeOperationForPackageFunction(owner, executionOptions, i))
            .GroupBy(i => i.Operation.Tags.FirstOrDefault());
    }

    protected bool GetIncludeOperationForPackageFunction(
        GlobalState                  owner,
        ExecutionOptions             executionOptions,
        NSwag.OpenApiOperationDescription operation
    )
    {
        // Same method mapping as GetIncludeOperationForTable, but with the AsPackageFunction flags
        // and no select-group distinction.
        switch (operation.Method)
        {
            case "get":
                return IncludeHttpGetEndpointsAsPackageFunction;
            case "post":
                return IncludeHttpPostEndpointsAsPackageFunction;
            case "put":
                return IncludeHttpPutEndpointsAsPackageFunction;
            case "patch":
                return IncludeHttpPatchEndpointsAsPackageFunction;
            case "delete":
                return IncludeHttpDeleteEndpointsAsPackageFunction;
        }

        // Any method not listed above uses IncludeExoticHttpEndpointsAsPackageFunction.
        return IncludeExoticHttpEndpointsAsPackageFunction;
    }

    /// <summary>
    /// Define which endpoint fields are not to be descended and in which context.
    /// </summary>
    protected virtual IgnoreRuleForType[]? JsonPathsNotToBeDescended
    {
        get
        {
            // Read by GetJsonPathsNotToBeDescendedLookup only while the cache is still empty, so
            // an override or a change to jsonPathRules after the first lookup has no effect.
            return jsonPathRules;
        }
    }

    /// <summary>
    /// Lookup using the endpoint full name as key and the rules as entries.
    /// </summary>
    protected Dictionary<string, List<IgnoreRuleForType>>? GetJsonPathsNotToBeDescendedLookup(
        GlobalState      owner,
        ExecutionOptions executionOptions)
    {
        // Checked once outside the lock to avoid locking on every call and again inside it, so
        // only one thread builds the dictionary.
        if (jsonPathLookupCache is null)
        {
            lock (lookupLock)
            {
                if (jsonPathLookupCache is null)
                {
                    var jsonPathsLookup = new Dictionary<string, List<IgnoreRuleForType>>();

                    if (JsonPathsNotToBeDescended != null)
                    {
                        foreach (var jsonPathNotToBeDescended in JsonPathsNotToBeDescended)
                        {
                            // Rules without a RequestedTableName are dropped here and never match
                            // any endpoint.
                            if (!string.IsNullOrEmpty(jsonPathNotToBeDescended.RequestedTableName))
                            {
                                var tableNameLookupKey = jsonPathNotToBeDescended.RequestedTableName;

                                // Several rules for the same endpoint name accumulate in one list;
                                // AddSafe is only called for a name seen for the first time.
                                if (!jsonPathsLookup.TryGetValue(tableNameLookupKey, out var jsonPathsForTable))
                                {
                                    jsonPathsForTable = new List<IgnoreRuleForType>();
                                    jsonPathsLookup.AddSafe(owner, executionOptions, tableNameLookupKey, jsonPathsForTable);
                                }

                                jsonPathsForTable.Add(jsonPathNotToBeDescended);
                            }
                        }
                    }

                    // Published only after it is fully built, so a reader sees either no cache or
                    // a complete one.
                    jsonPathLookupCache = jsonPathsLookup;
                }
            }
        }

        return jsonPathLookupCache;
    }

    /// <summary>
    /// Check whether an collection, object or property has to be followed while describing
    /// the JSON response.
    /// </summary>
    protected virtual bool IsJsonPathToBeDescended(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fullQualifiedName,
        string           fieldPath)
    {
        try
        {
            // An empty path stands for the root of the response, which is always descended
            // regardless of any rule.
            if (string.IsNullOrEmpty(fieldPath))
            {
                return true;
            }

            var jsonPathsNotToBeDescendedLookup =
                GetJsonPathsNotToBeDescendedLookup(owner, executionOptions);

            // Rules registered under the endpoint's full name take precedence over the generic
            // ones.
            if (jsonPathsNotToBeDescendedLookup.TryGetValue(fullQualifiedName, out var jsonPathsForTable))
            {
                // A rule with an empty Path blocks every non-empty path of the endpoint; otherwise
                // matching is a plain string prefix, not per path segment. Example: rule Path
                // "address" blocks "address" and "address.street", while "name" passes.
                if (jsonPathsForTable.Any(
                        i => string.IsNullOrEmpty(i.Path) || fieldPath.StartsWith(i.Path)))
                {
                    return false;
                }
            }
            else
            {
                // The "~" entry acts as the fallback rule set and is consulted only when the
                // endpoint has no rules of its own, so specific rules replace it instead of adding
                // to it.
                if (jsonPathsNotToBeDescendedLookup.TryGetValue("~", out jsonPathsForTable))
                {
                    if (jsonPathsForTable.Any(
                            i => string.IsNullOrEmpty(i.Path) || fieldPath.StartsWith(i.Path)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (Exception e)
        {
            // Attaches the endpoint name and field path to the exception data before rethrowing,
            // so the failing combination can be identified.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-table-name", fullQualifiedName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-field-path", fieldPath);

            // Rethrowing with throw; keeps the original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Add field to an object definition.
    /// </summary>
    /// <param name="sqlExecutionStep">To report errors.</param>
    /// <param name="objectDefinitionFields">The fields to add to.</param>
    /// <param name="fullQualifiedNameForLogging">The object for logging and exceptions.</param>
    /// <param name="fieldName">The identifier of the field.</param>
    /// <param name="edmDataType">The OData Edm data type of the field (denotable in C#).</param>
    /// <param name="nullable">Whether the field can be empty.</param>
    /// <param name="sourcePath">Can contain array IDs represented with the !index! syntax.</param>
    /// <returns>A database column definition.</returns>
    protected internal virtual JsonDatabaseColumnDefinition AddField(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string                      fullQualifiedNameForLogging,
        string                      fieldName,
        string                      edmDataType,
        bool                        nullable,
        string?                     displayControl = null,
        int?                        minLength = null,
        TextPadding?                minLengthPadding = null,
        string?                     sourcePath = null,
        DataFormat?                 format = null,
        string?                     labelSingular = null,
        string?                     updatePath = null,
        JsonGetValueDelegate?       getValue = null,
        bool                        canFilterServerSide = true,
        int?                        maxLength = null,
        string?                     documentation = null,
        string?                     example = null,
        short?                      precision = null,
        short?                      scale = null,
        string?                     labelPlural = null,
        string?                     labelSingularPrefix = null,
        string?                     labelSingularPostfix = null,
        string?                     labelPluralPrefix = null,
        string?                     labelPluralPostfix = null,
        bool?                       userChangeable = null,
        bool?                       presenceRequiredOnUpdate = null,
        bool?                       influencesInsert = null,
        string?                     sourceAdditionalInfo1 = null,
        string?                     sourceAdditionalInfo2 = null,
        string?                     sourceAdditionalInfo3 = null,
        string?                     filterName = null,
        bool                        derivedValue = false
    )
    {
        // Builds one JsonDatabaseColumnDefinition from the EDM type and options, appends it to
        // objectDefinitionFields, and returns it; every failure is rethrown with the field's
        // context attached.
        try
        {
            var perfTrace =
                false;

            if (perfTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Pre-condition check on {fullQualifiedNameForLogging}.{fieldName}.", "itgensgr282", LoggingLevel.Info);
            }

            // Name, EDM type and target collection are validated before any work, each with its
            // own message code.
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr271", "The column name is not specified.");
            }

            if (string.IsNullOrEmpty(edmDataType))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensgr272",
                    $"The EDM data type is missing on the field '{fieldName}'.");
            }

            if (objectDefinitionFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr273", "Object definition missing.");
            }

            // Traces only the first additions and then every thousandth. Example: with the counter
            // at 0 to 5, 1000 or 2000 the addition is logged; at 6 or 999 it is not.
            if (addedFieldCount <= 5 || addedFieldCount % 1000 == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{addedFieldCount:N0} ({fullQualifiedNameForLogging}.{fieldName}).", "itgensgr274", LoggingLevel.Info, null, null, null, addedFieldCount);
            }

            // The EDM type must map to a .NET type; an empty result means the type is unknown.
            var dotNetType =
                EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

            // The unknown-type message is built from a translation key with the EDM type and the
            // object.field name filled in.
            if (!string.IsNullOrEmpty(edmDataType) && string.IsNullOrEmpty(dotNetType))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensgr275",
                    StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2"), edmDataType, StringifyFormat.FormatSafe("{0}.{1}", fullQualifiedNameForLogging, fieldName)));
            }

            if (perfTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Get database data type on {fullQualifiedNameForLogging}.{fieldName}.", "itgensgr276", LoggingLevel.Info);
            }

            // The database type comes from the same EDM type; the field and object names are
            // passed along for that conversion's own messages.
            var databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(
                owner, executionOptions, edmDataType, fieldName, fullQualifiedNameForLogging);

            // Without a label, a resource placeholder is formed. Example: fieldName "OrderId"
            // gives "{res:" + ColumnLabelPrefix + "orderid}".
            if (string.IsNullOrEmpty(labelSingular))
            {
                labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
            }

            string? label = null;

            // The constructor receives false for influencesInsert and for all the finer
            // server-side capabilities; the initializer below then overwrites several properties,
            // because an object initializer runs after the constructor.
            var columnDefinition = new JsonDatabaseColumnDefinition(
                    owner,
                    executionOptions,
                    0,
                    fieldName,
                    dotNetType,
                    databaseDataType,
                    sourcePath,
                    updatePath,
                    format,
                    getValue,
                    maximumLengthCharacters: maxLength,
                    documentation: documentation,
                    example: example,
                    displayControl: displayControl,
                    precision: precision,
                    scale: scale,
                    labelSingular: labelSingular,
                    labelPlural: labelPlural,
                    labelSingularPrefix: labelSingularPrefix,
                    labelSingularPostfix: labelSingularPostfix,
                    labelPluralPrefix: labelPluralPrefix,
                    labelPluralPostfix: labelPluralPostfix,
                    nullable: nullable,
                    origin: label,
                    canFilterServerSide: canFilterServerSide,
                    sourceAdditionalInfo1: sourceAdditionalInfo1,
                    sourceAdditionalInfo2: sourceAdditionalInfo2,
                    sourceAdditionalInfo3: sourceAdditionalInfo3,
                    filterName: filterName,
                    derivedValue: derivedValue,
                    influencesInsert: false, sourceAlias: null,
                    canFilterServerSideLessThan: false, canFilterServerSideLessThanOrEqual: false, canFilterServerSideEquals: false,
                    canFilterServerSideNotEquals: false, canFilterServerSideGreaterThan: false, canFilterServerSideGreaterThanOrEqual: false,
                    canFilterServerSideContains: false, canFilterServerSideAdjacentTerms: false, canFilterServerSideAllTerms: false,
                    canFilterServerSideAnyTerm: false, canScanServerSide: false, canSortServerSide: false, tag: null)

                {
                    // Defaults when the caller gives nothing: minimum length 0, right padding,
                    // user changeable, not required on update, and InfluencesInsert true only when
                    // there is no getValue delegate.
                    MinimumLengthCharacters    = minLength ?? 0,
                    MinimumLengthPadding       = minLengthPadding ?? TextPadding.Right,
                    CanFilterServerSide        = canFilterServerSide,
                    InfluencesInsert           = influencesInsert ?? getValue is null,
                    UserChangeable             = userChangeable ?? true,
                    PresenceRequiredOnUpdate   = presenceRequiredOnUpdate ?? false
                }
                ;

            if (perfTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add to fields list: {fullQualifiedNameForLogging}.{fieldName}.", "itgensgr277", LoggingLevel.Info);
            }

            try
            {
                // Position is set to the count before the add, so it equals the column's
                // zero-based index. Example: with 3 existing columns the new one gets position 3.
                columnDefinition.Position = objectDefinitionFields.Count;
                objectDefinitionFields.Add(
                    owner,
                    executionOptions,
                    columnDefinition);
            }
            catch (DraritixSystemException e)
                when (e.MessageCode == "itgendcr004")
            {
                // A failure with code itgendcr004 from the collection is rewrapped with the column
                // and object names as itgensgr278; other failures pass on unchanged.
                throw new DraritixSystemException(owner, executionOptions, "itgensgr278", $"Can not add column '{fieldName}' to '{fullQualifiedNameForLogging}'.", null, null, null, e);
            }

            // Incremented only after a successful add, so failed fields do not advance the trace
            // counter.
            addedFieldCount++;

            return columnDefinition;
        }
        catch (Exception e)
        {
            // Context for diagnosis is attached to any exception; labelSingular may already hold
            // the generated placeholder at this point.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", fullQualifiedNameForLogging);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name", fieldName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type", edmDataType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path", sourcePath);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable", nullable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path", updatePath);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular", labelSingular);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation", documentation);
            throw;
        }
    }

    /// <summary>
    /// The JSON source is not text but a JSON reader. Doctor (as designed) around this fact. But
    /// this method is still invoked, so at least handle that one as dormant.
    /// </summary>
    /// <param name="fileName">Name of the file without extension.</param>
    protected sealed override IEnumerable<NamedArray> FetchDataOnePartitionSpecific(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        string                 text,
        string                 partitionCode,
        ObjectDefinition       objectDefinition,
        QueryObject            queryObject,
        ParameterList          parameters,
        string                 fileName,
        NamedArrayPool         namedArrayPool)
    {
        // Sealed, so derived providers cannot supply a text-based path; every call fails with
        // itgensgr270.
        throw new DraritixSystemException(owner, executionOptions, "itgensgr270", "This method should not be called.");
    }

    /// <summary>
    /// Extracts the filters from a query object that can be evaluated while reading the file
    /// <paramref name="fileName" />, grouped per filtered column.
    /// </summary>
    /// <returns><c>null</c> when there is nothing to filter on while reading.</returns>
    private Dictionary<string, List<SimpleFilter>>? GetReadFilters(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string                 fileName,
        QueryObject?           queryObject)
    {
        // Read-time filtering is switched off entirely when FilterWhileReading is false.
        if (!FilterWhileReading)
        {
            return null;
        }

        return CollectReadFilters(owner, executionOptions, sqlExecutionStep, objectDefinitionFields, fileName, queryObject, allowLikePrefix: false);
    }

    /// <summary>
    /// Extracts the filters like <see cref="GetReadFilters" />, also including LIKE filters
    /// with a plain prefix.
    /// </summary>
    private Dictionary<string, List<SimpleFilter>>? GetReadFiltersWithLikePrefix(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string                 fileName,
        QueryObject?           queryObject)
    {
        // Unlike GetReadFilters, this variant does not consult FilterWhileReading and also accepts
        // LIKE filters that have a plain prefix.
        return CollectReadFilters(owner, executionOptions, sqlExecutionStep, objectDefinitionFields, fileName, queryObject, allowLikePrefix: true);
    }

    private Dictionary<string, List<SimpleFilter>>? CollectReadFilters(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string                 fileName,
        QueryObject?           queryObject,
        bool                   allowLikePrefix)
    {
        // Null means no filter can be applied while reading and every record becomes a row.
        if (queryObject is null || !queryObject.HasAnyFilter)
        {
            return null;
        }

        // With any OR between filters, a record failing one filter may still match through
        // another, so dropping records early could lose results.
        if (!queryObject.AreAllFiltersAnd)
        {
            return null;
        }

        Dictionary<string, List<SimpleFilter>>? filtersByColumnName = null;

        foreach (var filter in queryObject.GetAllFilters())
        {
            // Filters without a field, or comparing against another column, are skipped because
            // their outcome depends on more than one value of the record.
            if (filter.Field is null || filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn)
            {
                continue;
            }

            // A LIKE with a wildcard at its start says nothing about where a matching value begins,
            // so it can not be evaluated while reading.

            var prefixEvaluation =
                allowLikePrefix
                && filter.CompareOperator == CompareOperator.Like
                && FileIndexPruner.GetPlainPrefixOfLike(filter.Value) is not null;

            // Kept only when the operator is in IsIndexableOperator's list, or when LIKE with a
            // plain prefix is allowed. Example: with allowLikePrefix false, a LIKE filter is
            // always skipped.
            if (!IsIndexableOperator(filter.CompareOperator) && !prefixEvaluation)
            {
                continue;
            }

            // Resolves the filter's field name to a column of this object; the column's own name
            // becomes the dictionary key.
            var databaseColumnForFilter =
                objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, filter.Field.Name, true);

            // Filters on names that are not columns of this object are ignored rather than
            // failing.
            if (databaseColumnForFilter is null)
            {
                continue;
            }

            // Columns describing the file itself are skipped.
            if (IsFileMetadataColumn(databaseColumnForFilter.Name))
            {
                continue;
            }

            // Created only when the first filter qualifies, so null is returned when none does;
            // sized for all filters and keyed with the column-name comparer.
            filtersByColumnName ??= new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount, SqlUtility.ColumnNameComparer);

            // Several filters on one column share one list. Example: a = 1 AND a IN (1, 2) gives
            // the key a with two filters.
            if (!filtersByColumnName.TryGetValue(databaseColumnForFilter.Name, out var filters))
            {
                filters = new List<SimpleFilter>(1);

                filtersByColumnName[databaseColumnForFilter.Name] = filters;
            }

            filters.Add(filter);
        }

        // Only the plain variant traces how many of the query's filters will be checked while
        // reading.
        if (filtersByColumnName is not null && !allowLikePrefix)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Evaluate {filtersByColumnName.Sum(x => x.Value.Count):N0} of the {queryObject.FilterCount:N0} filters of '{fileName}' while reading, so that a record which cannot match is dropped before it becomes a row.", "itgensgr298", LoggingLevel.Info, null, null, null, filtersByColumnName.Count, null, null, fileName);
        }

        return filtersByColumnName;
    }

    /// <summary>
    /// Whether a comparison on which a line can be dismissed while reading.
    /// </summary>
    private static bool IsIndexableOperator(CompareOperator compareOperator)
    {
        // Seven operators qualify; every other operator returns false and its filter is left for
        // evaluation after reading.
        switch (compareOperator)
        {
            case CompareOperator.Equals:
            case CompareOperator.In:
            case CompareOperator.NotEqual:
            case CompareOperator.NotIn:
            case CompareOperator.IsNull:
            case CompareOperator.Between:
            case CompareOperator.NotBetween:
                return true;

            default:
                return false;
        }
    }
}
