using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Swagger/OpenAPI based HTTP provider.
/// </summary>
public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
{
    /// <summary>
    /// Sets the PSQL packages for Swagger actions included in the cache.
    ///
    /// The set packages are not otherwise changed by the provider.
    /// </summary>
    private void SetPackagesForSwaggerActions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackages packagesForSwaggerActions)
    {
        swaggerActionPackages = packagesForSwaggerActions;

        // Registered per type only for static data models, whose packages are the same for every
        // instance of the type.
        if (IsDataModelStatic)
            packagesByDataModelType[GetType()] = packagesForSwaggerActions;
    }

    /// <inheritdoc />
    public override PredefinedPackages GetPsqlPackages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        // The cache is built once per instance under the lock and never reset here, so packages
        // set by SetPackagesForSwaggerActions after the first call are not reflected until a new
        // instance is used.
        if (psqlPackagesCache == null)
            lock (psqlPackagesLock)
            {
                // Checked again inside the lock because another thread may have built the cache
                // while this one waited.
                if (psqlPackagesCache == null)
                {
                    // Always a copy by create new.

                    var result = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                    // Not yet available in the cache.

                    var packagesForSwaggerActions = swaggerActionPackages;

                    // An instance of a static data model type may not have loaded the
                    // specification itself; it then reuses the packages another instance of the
                    // same type registered.
                    if (packagesForSwaggerActions == null && IsDataModelStatic)
                        packagesByDataModelType.TryGetValue(GetType(), out packagesForSwaggerActions);

                    if (packagesForSwaggerActions != null)
                        result.AddRange(owner, executionOptions, packagesForSwaggerActions);

                    // Assigned only after the Swagger packages are added, so the cached list is
                    // complete when it becomes visible to other callers.
                    psqlPackagesCache = result;
                }
            }

        return psqlPackagesCache;
    }

    /// <summary>
    /// Adds a table function parameter to the list.
    /// </summary>
    protected virtual void AddSwaggerTableFunctionParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        NSwag.OpenApiOperationDescription selectOperation,
        TableFunctionParameterList tableFunctionParameters,
        string name,
        string dotnetDataType,
        bool isRequired,
        object defaultValue,
        string documentation,
        string source)
    {
        try
        {
            // Duplicates get a numeric suffix starting at 2: with "id" and "id2" present, the name
            // becomes "id3". The base name is kept so suffixes never pile up as "id23".
            int postfixCounter = 2;
            string nameBase = name;

            // Uniqueness follows SqlUtility.ColumnNameComparer, so names differing only in a way
            // that comparer ignores count as duplicates.
            while (tableFunctionParameters.Any(i => SqlUtility.ColumnNameComparer.Equals(i.Name, name)))
            {
                name = $"{nameBase}{postfixCounter}";
                postfixCounter++;
            }

            tableFunctionParameters.Add(
                owner,
                executionOptions,
                name,
                dotnetDataType,
                isRequired,
                defaultValue,
                documentation,
                source: source);
        }
        catch (Exception ex)
        {
            // Context is attached to the exception data and rethrown with "throw;" so the original
            // stack trace stays intact.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-name", name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-type", dotnetDataType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-documentation", documentation);

            throw;
        }
    }

    /// <summary>
    /// Gets the name of the parameter based upon the Swagger parameter; i.e. QueryOptionsPrefix prefixed and skipping apostrophe.
    /// </summary>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        NSwag.OpenApiParameter swaggerParameter,
        string prefix)
    {
        return
            GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
    }

    /// <summary>
    /// Gets the name of the parameter based upon the Swagger parameter; i.e. QueryOptionsPrefix prefixed and skipping
    /// apostrophe.
    /// </summary>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        NJsonSchema.JsonSchemaProperty swaggerParameter,
        string prefix)
    {
        return
            GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
    }

    /// <summary>
    /// Gets the name of the parameter based upon the Swagger parameter; i.e. QueryOptionsPrefix prefixed and skipping apostrophe.
    /// </summary>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string swaggerParameterName,
        string prefix)
    {
        // A null or empty name would otherwise produce a parameter that is just the prefix, or an
        // empty name.
        if (string.IsNullOrEmpty(swaggerParameterName))
            throw new DraritixSystemException(owner, executionOptions, "itgensgr203", "Missing parameter name.");

        // A null or empty prefix leaves the name unchanged; otherwise the prefix "q_" and name
        // "id" give "q_id".
        if (!string.IsNullOrEmpty(prefix))
            return prefix + swaggerParameterName;

        return swaggerParameterName;
    }

    /// <summary>
    /// If the individual operations use the same key field, then use that field name.
    /// </summary>
    protected virtual string GetPrimaryKeyFieldOfSwaggerOperation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SwaggerObjectDefinition objectDefinition,
        SwaggerOperationGroup operationGroup,
        NSwag.OpenApiResponse response,
        NJsonSchema.JsonSchema responseSchema,
        bool topLevel)
    {
        if (!topLevel)
            //
            // Only for the top-level response do key parameters indicate the object to affect by updating or deleting.
            //
            return null;

        // Apparently different update and delete operations could be registered.
        // Therefore we need to compare all of those.

        var updateParametersKeyOnly =
            operationGroup.UpdateOperation?
                .Operation
                .ActualParameters
                .Where(
                    i =>
                        i.Kind == NSwag.OpenApiParameterKind.Path)
                .ToArray();

        var deleteParametersKeyOnly =
            operationGroup.DeleteOperation?
                .Operation
                .ActualParameters
                .Where(
                    i =>
                        i.Kind == NSwag.OpenApiParameterKind.Path)
                .ToArray();

        // With both update and delete present, a key is returned only when each has exactly one
        // path parameter and both have the same name. PUT /items/{id} and DELETE /items/{itemId}
        // give null.
        if (updateParametersKeyOnly != null && deleteParametersKeyOnly != null)
        {
            // We have an update and a delete.

            if (updateParametersKeyOnly.Length == 1 && deleteParametersKeyOnly.Length == 1)
            {
                // Both update and delete operate on one key only.

                var updateKeyOnly = updateParametersKeyOnly[0];
                var deleteKeyOnly = deleteParametersKeyOnly[0];

                if (updateKeyOnly.Name == deleteKeyOnly.Name)
                    //
                    // Not conflicting key name, so set it as a key name indicator...
                    //
                    return updateKeyOnly.Name;
            }

            // Undetermined; fall back onto something we desire to be stable.
            return null;
        }

        // Update only: the single path parameter is the key. Zero or several path parameters give
        // null.
        if (updateParametersKeyOnly != null)
        {
            // Only an update.

            if (updateParametersKeyOnly.Length == 1)
                //
                // Not conflicting key name, so set it as a key name indicator...
                //
                return updateParametersKeyOnly[0].Name;

            // Undetermined; fall back onto something we desire to be stable.
            return null;
        }

        if (deleteParametersKeyOnly != null)
        {
            if (deleteParametersKeyOnly.Length == 1)
                //
                // Not conflicting key name, so set it as a key name indicator...
                //
                return deleteParametersKeyOnly[0].Name;

            // Undetermined; fall back onto something we desire to be stable.
            return null;
        }

        // Neither update nor delete is present, so nothing indicates a key.
        return null;
    }

    /// <summary>
    /// Gets the responses to enumerate in table function.
    ///
    /// See https://github.com/RicoSuter/NSwag/issues/2911 .
    /// </summary>
    protected virtual IEnumerable<(string statusCode, NSwag.OpenApiResponse response, string mediaType, NJsonSchema.JsonSchema schema)> GetResponsesToEnumerate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        NSwag.OpenApiOperationDescription operation)
    {
        // The lowest 2xx status code wins, so "200" is chosen over "201". Without any 2xx response
        // the default pair has a null key and nothing is yielded.
        var successResponse =
            operation.Operation
                .Responses
                .Where(i => i.Key.StartsWith("2"))
                .OrderBy(i => int.TryParse(i.Key, out var code) ? code : int.MaxValue)
                .FirstOrDefault();

        if (!string.IsNullOrEmpty(successResponse.Key) && successResponse.Value != null)
        {
            // ActualParameters is preferred, with Parameters as a fallback when it is null.
            var declaredParameters = (IEnumerable<NSwag.OpenApiParameter>)operation.Operation.ActualParameters ?? operation.Operation.Parameters;

            var hasContentTypeParameter =
                declaredParameters != null &&
                declaredParameters.Any(
                    i => i.Name == HeaderNames.ContentType && i.Kind == NSwag.OpenApiParameterKind.Header);

            var statusCode = successResponse.Key;
            var response = successResponse.Value;

            // When the caller supplies Content-Type as a header parameter, only one media type is
            // requested, so a single entry with the preferred type is yielded.
            if (hasContentTypeParameter)
            {
                var preferredMimeType = GetPreferredMimeType(owner, executionOptions, operation);
                var schema = response.ActualResponse?.Schema;

                yield return (statusCode, response, preferredMimeType, schema);
            }
            else
            {
                // We need to enumerate over all.

                if (response.Content != null && response.Content.Count > 0)
                {
                    // One entry is yielded per media type of the success response, so a response
                    // offering both JSON and XML is enumerated twice.
                    foreach (var contentModel in
                             response.Content.GroupBy(i => i.Key, i => i.Value))
                    {
                        var mimeType = contentModel.Key;
                        var schema = contentModel.First().Schema;

                        yield return (statusCode, response, mimeType, schema);
                    }
                }
                else
                {
                    // The response declares no content map, so the preferred media type is paired
                    // with the resolved response schema.
                    var preferredMimeType = GetPreferredMimeType(owner, executionOptions, operation);
                    var schema = response.ActualResponse?.Schema;

                    yield return (statusCode, response, preferredMimeType, schema);
                }
            }
        }
    }

    /// <summary>
    /// Gets the base path of the object to process.
    ///
    /// Null for top level.
    /// </summary>
    /// <param name="owner">Statement execution state.</param>
    /// <param name="executionOptions">Options for the statement execution.</param>
    /// <param name="swaggerSpecification">Specification loaded / to load for this operation/.</param>
    /// <param name="responseSchema">Schema of the response; possibly of the underlying object.</param>
    protected virtual string GetBasePath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification,
        NSwag.OpenApiOperationDescription selectOperation,
        NSwag.OpenApiResponse successResponse,
        NJsonSchema.JsonSchema responseSchema)
    {
        if (responseSchema != null)
        {
            // We descend from json schemas and ignore any higher OpenApi structures unless they are a reference.

            if (responseSchema.ActualSchema != null)
                responseSchema = responseSchema.ActualSchema;

            // A top-level array maps to "[*]", meaning every element becomes a row.
            if (responseSchema.IsArray)
                return "[*]";

            var properties = responseSchema.GetActualPropertiesSafe();

            // An object whose only property is an array is treated as a wrapper: {"items": [...]}
            // gives "items[*]". A single non-array property, or any other shape, gives null for
            // the top level.
            if (properties is { Count: 1 })
            {
                var singleSubObject = properties.FirstOrDefault().Value;

                if (singleSubObject.IsArray)
                    return $"{singleSubObject.Name}[*]";

                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the cleaned Swagger specification; by default unchanged.
    /// </summary>
    protected virtual string GetCleanedSwaggerSpecification(
        string uncleanedSwaggerSpecification)
    {
        return uncleanedSwaggerSpecification;
    }

    /// <summary>
    /// Gets the table name for the provided Swagger operation group.
    /// </summary>
    /// <param name="owner">Statement execution state.</param>
    /// <param name="executionOptions">Options for the statement execution.</param>
    /// <param name="swaggerSpecification">Specification loaded / to load for this operation/.</param>
    /// <param name="entity">Operation group concerned.</param>
    /// <param name="defaultSchemaName">Default schema name to use if providing no custom information.</param>
    /// <returns>The full name of the table name including schema. Null, when this operation should be skipped.</returns>
    protected virtual (string schemaName, string packageName, bool isTable, string name) GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification,
        SwaggerOperationGroup entity,
        string responseContentType,
        string defaultSchemaName,
        string path)
    {
        // The same generated name serves as both package and table name, always as a table in the
        // default schema.
        var swaggerName = SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, entity.SelectOperation, path, true, null);

        return (defaultSchemaName, swaggerName, true, swaggerName);
    }

    /// <summary>
    /// Whether the provided operation is path dependent; i.e. imports rows in the scope the user is currently in.
    /// </summary>
    protected virtual bool IsPartitionSpecific(NSwag.OpenApiOperationDescription operation)
    {
        // By default every operation is treated as partition specific.
        return true;
    }

    /// <summary>
    /// Group the operations per path.
    ///
    /// Some root paths are declared multiple times. We collect the operations for them.
    /// https://github.com/RicoSuter/NSwag/issues/2911
    /// </summary>
    protected virtual IEnumerable<IGrouping<string, NSwag.OpenApiOperationDescription>> GroupOperationsPerSchemaForTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification)
    {
        // Operations are grouped by their first tag; untagged operations share the null key.
        return
            swaggerSpecification.SwaggerDocument.Operations
                .GroupBy(i => i.Operation.Tags.FirstOrDefault());
    }

    /// <summary>
    /// Gets a <see cref="SwaggerOperationGroup"/> enumeration; i.e. separate select/insert/update/delete endpoints for
    /// the same object.
    /// </summary>
    /// <param name="owner">Statement execution state.</param>
    /// <param name="executionOptions">Options for the statement execution.</param>
    /// <param name="operations">Operations to categorize.</param>
    /// <returns>Operation groups being part of the same endpoints.</returns>
    protected virtual IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<NSwag.OpenApiOperationDescription> operations)
    {
        return GroupOperationsPerEntity(owner, executionOptions, operations, GetCollectionPath);
    }

    protected IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<NSwag.OpenApiOperationDescription> operations,
        Func<NSwag.OpenApiOperationDescription, string> groupFunction)
    {
        var objectGroups =
            operations.GroupBy(groupFunction);

        foreach (var objectWithOperations in objectGroups)
        {
            // Operations whose group key is null or empty are not imported as tables.
            if (string.IsNullOrEmpty(objectWithOperations.Key))
                continue;

            var operationsOfEntity = objectWithOperations.ToArray();

            // Only the first operation per HTTP method in a group is used; further operations with
            // the same method are not added.
            var selectOperation =
                operationsOfEntity
                    .FirstOrDefault(i => i.Method == "get");

            var insertOperation =
                operationsOfEntity
                    .FirstOrDefault(i => i.Method == "post");

            var updateOperation =
                operationsOfEntity
                    .FirstOrDefault(i => i.Method == "put");

            var deleteOperation =
                operationsOfEntity
                    .FirstOrDefault(i => i.Method == "delete");

            var patchOperation =
                operationsOfEntity
                    .FirstOrDefault(i => i.Method == "patch");

            // The group becomes one table only when its GET is included; the other methods are
            // then attached only if their own setting allows it within a select group.
            if (selectOperation != null && GetIncludeOperationForTable(owner, executionOptions, selectOperation, true))
            {
                //
                // Is importable.
                //

                yield return
                    new SwaggerOperationGroup(
                        owner,
                        executionOptions,
                        SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, selectOperation, null, true, null),
                        selectOperation)
                    {
                        InsertOperation = GetIncludeOperationForTable(owner, executionOptions, insertOperation, true) ? insertOperation : null,
                        // A PATCH serves as the update when no PUT is included.
                        UpdateOperation = GetIncludeOperationForTable(owner, executionOptions, updateOperation, true) ? updateOperation : GetIncludeOperationForTable(owner, executionOptions, patchOperation, true) ? patchOperation : null,
                        DeleteOperation = GetIncludeOperationForTable(owner, executionOptions, deleteOperation, true) ? deleteOperation : null
                    };

                // All operations of this group are covered by the table, so none is also emitted
                // as a separate function.
                continue;
            }

            // Select/.. operation only matters but is not importable.

            foreach (var operation in operationsOfEntity)
            {
                // Passing false selects the "AsSingleTable" settings for POST, PUT, PATCH and
                // DELETE, since these operations stand alone.
                if (GetIncludeOperationForTable(owner, executionOptions, operation, false))
                {
                    //
                    // Is importable as package function.
                    //

                    yield return
                        new SwaggerOperationGroup(
                            owner,
                            executionOptions,
                            SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, operation, null, true, null),
                            operation);

                    continue;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Excluding swagger operation '{operation.Operation.OperationId}' since method '{operation.Method}' should not be included in the data model.",
                    "itgensgr132",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    null,
                    Name,
                    null,
                    null,
                    DataContainerAlias);
            }
        }
    }

    /// <summary>
    /// Gets a value whether the provided operation should be included as table function in a package.
    /// </summary>
    protected bool GetIncludeOperationForTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
    // ReSharper disable once AnnotateCanBeNullParameter
    // ReSharper disable once AnnotateCanBeNullTypeParameter
    [NotNullWhen(true)]
    NSwag.OpenApiOperationDescription operation,
        bool isPartOfSelectGroup)
    {
        // Absent methods arrive as null from FirstOrDefault; [NotNullWhen(true)] lets callers rely
        // on a non-null operation after a true result.
        if (operation == null)
            return false;

        // Method names are compared case-sensitively in lower case. GET ignores
        // isPartOfSelectGroup; any unlisted method falls back to the exotic setting.
        switch (operation.Method)
        {
            case "get":
                return IncludeHttpGetEndpoints;
            // The POST cases are listed with the inverted guard compared to the others, but map
            // the same way: outside a select group means the "AsSingleTable" setting.
            case "post" when !isPartOfSelectGroup:
                return IncludeHttpPostEndpointsAsSingleTable;
            case "post":
                return IncludeHttpPostEndpoints;
            case "put" when isPartOfSelectGroup:
                return IncludeHttpPutEndpoints;
            case "put":
                return IncludeHttpPutEndpointsAsSingleTable;
            case "patch" when isPartOfSelectGroup:
                return IncludeHttpPatchEndpoints;
            case "patch":
                return IncludeHttpPatchEndpointsAsSingleTable;
            case "delete" when isPartOfSelectGroup:
                return IncludeHttpDeleteEndpoints;
            case "delete":
                return IncludeHttpDeleteEndpointsAsSingleTable;
            default:
                return IncludeExoticHttpEndpoints;
        }
    }

    /// <summary>
    /// Group the operations per action/path.
    ///
    /// Some paths are declared multiple times. We collect the operations for those.
    /// https://github.com/RicoSuter/NSwag/issues/2911
    /// </summary>
    protected virtual IEnumerable<IGrouping<string, NSwag.OpenApiOperationDescription>> GroupOperationsPerSchemaForPackageFunction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification,
        List<NSwag.OpenApiOperationDescription> operationsAlreadyAdded)
    {
        // Operations already imported as tables are tracked by (path, method) so they are not
        // added again as package functions.
        HashSet<(string path, string method)> operationsAlreadyAddedHashset = new();

        foreach (var added in operationsAlreadyAdded)
        {
            operationsAlreadyAddedHashset.Add((added.Path, added.Method));
        }

        return
            swaggerSpecification.SwaggerDocument.Operations
                .Where(
                    // Don't add it a second time.
                    i =>
                        operationsAlreadyAddedHashset.Contains((i.Path, i.Method)) == false)
                .Where(i => GetIncludeOperationForPackageFunction(owner, executionOptions, i))
                .GroupBy(i => i.Operation.Tags.FirstOrDefault());
    }

    /// <summary>
    /// Gets a value whether the provided operation should be included as package function.
    /// </summary>
    protected bool GetIncludeOperationForPackageFunction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        NSwag.OpenApiOperationDescription operation)
    {
        // Unlike the table variant, this does not depend on grouping, so each method has a single
        // setting.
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
            default:
                return IncludeExoticHttpEndpointsAsPackageFunction;
        }
    }

    /// <summary>
    /// Specification of fields per table not to descend.
    ///
    /// In some cases the fields are formally merged into a table but actually constitute child tables with no PK to parent.
    /// Even worse, two fields with the same structure may overlap partly.
    /// In those case in order to generate valid SQL we need to stop descending in the tree of JSON objects.
    /// </summary>
    protected virtual IgnoreRuleForType[] JsonPathsNotToBeDescended
    {
        get
        {
            return jsonPathsNotToBeDescendedRules;
        }
    }

    /// <summary>
    /// Per statement one can determine what to descend or not.
    /// </summary>
    protected Dictionary<string, List<IgnoreRuleForType>> GetJsonPathsNotToBeDescendedLookup(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Built once under a lock; checked again inside it because another thread may have built
        // it while this one waited.
        if (jsonPathsNotToBeDescendedLookup == null)
            lock (jsonPathsLookupLock)
            {
                if (jsonPathsNotToBeDescendedLookup == null)
                {
                    var result = new Dictionary<string, List<IgnoreRuleForType>>();

                    if (JsonPathsNotToBeDescended != null)
                        foreach (var tableFieldInformation in JsonPathsNotToBeDescended)
                        {
                            // Rules without a table name are dropped; the generic "~" rules must
                            // use "~" as their table name to take effect.
                            if (string.IsNullOrEmpty(tableFieldInformation.RequestedTableName))
                                continue;

                            var tableName = tableFieldInformation.RequestedTableName;

                            if (!result.TryGetValue(tableName, out var lookup))
                            {
                                lookup = new List<IgnoreRuleForType>();

                                result.AddSafe(
                                    owner,
                                    executionOptions,
                                    tableName,
                                    lookup);
                            }

                            lookup.Add(tableFieldInformation);
                        }

                    jsonPathsNotToBeDescendedLookup = result;
                }
            }

        return jsonPathsNotToBeDescendedLookup;
    }

    /// <summary>
    /// Checks whether the descend is allowed of the JSON path for the table.
    ///
    /// In some cases we need to prevent descending nested information into a nested type.
    ///
    /// Say a Gaps/Agenda/Lesson can contain Gaps/Agenda/Lesson/TimeTable. So:
    ///
    ///    Gaps/Agenda/Lesson/TimeTable/Timeslots/Items/Period
    ///
    /// and:
    ///
    ///    Gaps/Agenda/Lesson/TimeTable/ActiveTimeslots/Period
    ///
    /// both would be a separate type and with:
    ///
    /// "Period" : {
    ///      "type" : "object",
    ///      "additionalProperties" : false,
    ///      "properties" : {
    ///        "Start" : {
    ///          "description" : "Start time in ISO 8601 format",
    ///          "type" : [ "string", "null" ]
    ///        },
    ///        "End" : {
    ///          "description" : "End time in ISO 8601 format",
    ///          "type" : [ "string", "null" ]
    ///        },
    ///        "MovedTo" : {
    ///          "$ref" : "#/components/schemas/Period",
    ///          "description" : "If not null the appointment has been moved to this period.\nThe appointment is now part of another timetable. To work with the main timetable use UseTimeTable() or UseTimeTableByCode().",
    ///          "nullable" : true
    ///        },
    ///        "Reference" : {
    ///          "description" : "Description for the appointment",
    ///          "type" : [ "string", "null" ]
    ///        }
    ///      },
    ///      "required" : [ "Start", "End" ]
    ///    },
    ///
    /// 'MovedTo' would always loop capturing two times the subsequent 'MovedTo'.
    /// </summary>
    protected virtual bool IsJsonPathToBeDescended(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fullQualifiedName,
        string fieldPath)
    {
        try
        {
            // An empty field path is the object itself and is always descended.
            if (string.IsNullOrEmpty(fieldPath))
                return true;

            var lookup = GetJsonPathsNotToBeDescendedLookup(owner, executionOptions);

            if (lookup.TryGetValue(fullQualifiedName, out var rulesSet))
            {
                // A rule without a path blocks every field of the table. Otherwise matching is by
                // prefix only, so a rule "A/B" also blocks "A/BC".
                var result = rulesSet.Any(i =>
                    string.IsNullOrEmpty(i.Path) ||
                    fieldPath.StartsWith(i.Path)) == false;

                return result;
            }

            // Check for generic mark 'all'

            if (lookup.TryGetValue("~", out rulesSet))
            {
                return rulesSet.Any(i =>
                    string.IsNullOrEmpty(i.Path) ||
                    fieldPath.StartsWith(i.Path)) == false;
            }

            return true;
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-table-name", fullQualifiedName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-field-path", fieldPath);

            throw;
        }
    }

    /// <summary>
    /// Sets the window on which the row count is tested.
    /// </summary>
    protected virtual void SetRowCountProbeWindow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerObjectDefinition objectDefinition,
        SwaggerRequest swaggerRequest,
        long offset,
        int limit)
    {
        // The base provider cannot set a row window; providers that count rows by probing offsets
        // must override this.
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenagg100",
            $"'{Name}' counts by probing offsets without setting the window of a request.");
    }
}
