using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Draritix.Basics; 
using Draritix.Data.Providers.OData;
using Draritix.Sql;

using Microsoft.Data.SqlClient;

using Microsoft.Net.Http.Headers;
using Microsoft.OData.Edm;

using NJsonSchema;

using NSwag;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Exposes Swagger / OpenAPI endpoints as tables in Draritix SQL
/// based on the Swagger / OpenApi specifications of a RESTful construction.
/// </summary>
public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider, IJsonConsumingProvider
{
    #region Packages

    /// <summary>
    /// Sets the packages based on the swagger callable providing path functions.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="packagesForSwaggerActions"></param>
    private void SetPackagesForSwaggerActions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackages packagesForSwaggerActions)
    {
        // The instance copy is always kept. It takes precedence over the shared cache when
        // GetPsqlPackages runs.
        kkf = packagesForSwaggerActions;

        // The shared cache is keyed by the concrete type, so each derived provider type has its
        // own entry. A later call for the same type overwrites the earlier one.
        if (IsDataModelStatic)
        {
            // If the data model uses the same schema for all connections of the same provider,
            // reuse the functions for existing connection of the same type.

            kke[GetType()] = packagesForSwaggerActions;
        }
    }

    #endregion Packages
    #region Metadata

    /// <summary>
    /// Gets predefined OData packages, including custom columns.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step for which the packaging are requested. Null when unknown.</param>
    public override PredefinedPackages GetPsqlPackages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Built once per instance with double-checked locking on kkh. After kkg is set, this
        // method returns it without reading kkf or kke again, so packages passed to
        // SetPackagesForSwaggerActions afterwards are not merged into the result.
        if (kkg == null)
        {
            lock (kkh)
            {
                if (kkg == null)
                {
                    PredefinedPackages packages =
                        base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                    PredefinedPackages? prePackagesForSwaggerActions = kkf;

                    // The type-keyed cache is read only when this instance has no packages of its
                    // own and the data model is static. A dynamic model must never borrow another
                    // connection's functions.
                    if (prePackagesForSwaggerActions == null && IsDataModelStatic)
                    {
                        // Probe from cache of other provider instances.
                        kke.TryGetValue(
                            GetType(),
                            out prePackagesForSwaggerActions);
                    }

                    // When neither source has packages, the base packages are cached and returned
                    // unchanged.
                    if (prePackagesForSwaggerActions != null)
                    {
                        packages.AddRange(owner, executionOptions, prePackagesForSwaggerActions);
                    }

                    kkg = packages;
                }
            }
        }

        return kkg;
    }

    /// <summary>
    /// Add a single parameter.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step for which the packaging are requested. Null when unknown.</param>
    /// <param name="selectOperation">Select operation.</param>
    /// <param name="tableFunctionParameters">Table function parameters.</param>
    /// <param name="name">Name.</param>
    /// <param name="dotnetDataType">.NET data type.</param>
    /// <param name="isRequired">Whether the parameter must be supplied.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <param name="documentation">Documentation.</param>
    /// <param name="source">Reference to location, e.g. an Open API schema, a file or URL. Can be used in error messages.</param>
    protected virtual void AddSwaggerTableFunctionParameter(
        GlobalState owner, 
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        OpenApiOperationDescription selectOperation,
        TableFunctionParameterList tableFunctionParameters,
        string name,
        string dotnetDataType,
        bool isRequired,
        object? defaultValue,
        string documentation,
        string? source)
    {
        try
        {
            int nameSuffix = 2;
            string? initialName = name;

            // Appends a counter until the name is free under the column name comparer. For
            // example, when "id" and "id2" exist, the new parameter becomes "id3".
            while (tableFunctionParameters.Any(i => SqlUtility.ColumnNameComparer.Equals(i.Name, name)))
            {
                name = $"{initialName}{nameSuffix}";
                nameSuffix++;
            }

            tableFunctionParameters.Add(
                owner, executionOptions,
                name,
                dotnetDataType,
                isRequired,
                defaultValue,
                documentation,
                source: source);
        }
        catch (Exception e)
        {
            // The recorded name is the last candidate tried, so it may already carry a numeric
            // suffix.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-name", name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-type", dotnetDataType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-add-tpr-documentation", documentation);

            throw;
        }
    }

    /// <summary>
    /// Gets the parameter name for a Swagger parameter allowing for prefixes to prevent naming clashes.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerParameter">Swagger parameter for which to determine the name.</param>
    /// <param name="prefix">Prefix to parameter name.</param>
    /// <returns>The parameter name.</returns>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        OpenApiParameter swaggerParameter,
        string? prefix)
    {
        return GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
    }

    /// <summary>
    /// Gets the parameter name for a Swagger parameter allowing for prefixes to prevent naming clashes.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerParameter">Swagger parameter for which to determine the name.</param>
    /// <param name="prefix">Prefix to parameter name.</param>
    /// <returns>The parameter name.</returns>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonSchemaProperty swaggerParameter,
        string? prefix)
    {
        return GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
    }

    /// <summary>
    /// Gets the parameter name for a Swagger parameter allowing for prefixes to prevent naming clashes.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerParameterName">Name of the Swagger parameter for which to determine the name.</param>
    /// <param name="prefix">Prefix to parameter name.</param>
    /// <returns>The parameter name.</returns>
    protected virtual string GetSwaggerParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string swaggerParameterName,
        string? prefix)
    {
        // Checked before the prefix is applied, so a prefix on its own never becomes a parameter
        // name.
        if (string.IsNullOrEmpty(swaggerParameterName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr203", "Missing parameter name.");
        }

        // The prefix is joined without a separator. For example, prefix "body_" and name "id" give
        // "body_id".
        if (!string.IsNullOrEmpty(prefix))
        {
            return prefix + swaggerParameterName;
        }

        return swaggerParameterName;
    }

    /// <summary>
    /// Gets the primary key of a Swagger operation.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step for which the packaging are requested. Null when unknown.</param>
    /// <param name="objectDefinition">Object definition of swagger operation.</param>
    /// <param name="operationGroup">Operation.</param>
    /// <param name="response">Response definition.</param>
    /// <param name="responseSchema">Response schema, for JSON; should be of an array type.</param>
    /// <param name="topLevel">Look at top level of JSON or not.</param>
    /// <returns>The name of the primary key of the swagger operation or <c>null</c> when the key is unknown.</returns>
    protected virtual string? GetPrimaryKeyFieldOfSwaggerOperation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SwaggerObjectDefinition objectDefinition,
        SwaggerOperationGroup operationGroup,
        OpenApiResponse? response,
        JsonSchema? responseSchema,
        bool topLevel)
    {
        if (!topLevel)
        {
            return null;
        }

        // Only path parameters of the PUT and DELETE operations are considered as key candidates.
        // Query and body parameters never form the key.
        OpenApiParameter[]? updatePrimaryKeyParameters = operationGroup.UpdateOperation?.Operation.Parameters
            .Where(i => i.Kind == OpenApiParameterKind.Path).ToArray();
        OpenApiParameter[]? deletePrimaryKeyParameters = operationGroup.DeleteOperation?.Operation.Parameters
            .Where(i => i.Kind == OpenApiParameterKind.Path).ToArray();

        // When both operations exist, each must have exactly one path parameter with the same
        // case-sensitive name. On a mismatch the result is null, without falling back to either
        // operation alone.
        if (updatePrimaryKeyParameters != null && deletePrimaryKeyParameters != null)
        {
            if (updatePrimaryKeyParameters.Length == 1
                && deletePrimaryKeyParameters.Length == 1)
            {
                OpenApiParameter updateKey = updatePrimaryKeyParameters[0];
                OpenApiParameter deleteKey = deletePrimaryKeyParameters[0];

                if (updateKey.Name == deleteKey.Name)
                {
                    return updateKey.Name;
                }
            }

            // Multiple primary keys ?      
            return null;
        }

        // Only one of the two operations exists, so its single path parameter is taken as the key.
        if (updatePrimaryKeyParameters != null)
        {
            if (updatePrimaryKeyParameters.Length == 1)
            {
                return updatePrimaryKeyParameters[0].Name;
            }

            // Multiple primary keys ?
            return null;
        }

        if (deletePrimaryKeyParameters != null)
        {
            if (deletePrimaryKeyParameters.Length == 1)
            {
                return deletePrimaryKeyParameters[0].Name;
            }

            // Multiple primary keys ?
            return null;
        }

        return null;
    }

    /// <summary>
    /// Gets the responses to enumerate.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="operation">Operation.</param>
    /// <returns>Responses with collection of strings.</returns>
    protected virtual IEnumerable<(string StatusCode, OpenApiResponse Response, string? content, JsonSchema? schema)>
        GetResponsesToEnumerate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiOperationDescription operation)
    {
        // Only the lowest 2xx status is used. For example, responses 200, 201 and 204 yield 200
        // only. A key starting with "2" that is not numeric, such as the range "2XX", comes after
        // the numeric ones.
        KeyValuePair<string, OpenApiResponse> successResponseWithPayload = operation.Operation.Responses
            .Where(i => i.Key.StartsWith("2"))
            .OrderBy(i => int.TryParse(i.Key, out var code) ? code : int.MaxValue)
            .FirstOrDefault();

        // With no 2xx response, FirstOrDefault returns a default pair with a null Key, and nothing
        // is yielded.
        if (!string.IsNullOrEmpty(successResponseWithPayload.Key)
            && successResponseWithPayload.Value != null)
        {
            // ActualParameters is preferred over Parameters. An operation that declares a
            // Content-Type header parameter yields one tuple with the preferred MIME type,
            // ignoring the media types listed in the response.
            bool includeHeaders = (operation.Operation.ActualParameters
                                   ?? operation.Operation.Parameters as IReadOnlyList<OpenApiParameter>)?.Any(i =>
                i.Name == HeaderNames.ContentType && i.Kind == OpenApiParameterKind.Header) == true;

            if (includeHeaders)
            {
                string mimeType = GetPreferredMimeType(owner, executionOptions, operation);

                JsonSchema? responseSchema = successResponseWithPayload.Value.ActualResponse?.Schema;

                yield return (successResponseWithPayload.Key, successResponseWithPayload.Value, mimeType,
                    responseSchema);
            }
            else
            {
                OpenApiResponse responseWithoutHeaders = successResponseWithPayload.Value;

                if (responseWithoutHeaders.Content != null && responseWithoutHeaders.Content.Count > 0)
                {
                    // Content keys are unique dictionary keys, so each group holds exactly one
                    // media type, and one tuple is yielded per media type.
                    foreach (IGrouping<string, OpenApiMediaType> content in responseWithoutHeaders.Content.GroupBy(
                                 i => i.Key, i => i.Value))
                    {
                        string mimeType = content.Key;
                        // The first element is sufficient, since multiple media types do not exist
                        // in a response.

                        JsonSchema? responseSchema = content.First().Schema;

                        yield return (successResponseWithPayload.Key, successResponseWithPayload.Value, mimeType,
                            responseSchema);
                    }
                }
                else
                {
                    // A response without content still yields one tuple, using the preferred MIME
                    // type and the schema of the resolved response.
                    string mimeType = GetPreferredMimeType(owner, executionOptions, operation);
                    JsonSchema? responseSchema = responseWithoutHeaders.ActualResponse?.Schema;

                    yield return (successResponseWithPayload.Key, successResponseWithPayload.Value, mimeType,
                        responseSchema);
                }
            }
        }
    }

    /// <summary>
    /// Gets the base path for the provided request on the given schema.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerSpecification">Specification of schema.</param>
    /// <param name="selectOperation">Select operation.</param>
    /// <param name="successResponse">Success response.</param>
    /// <param name="responseSchema">Schema of the response; should be of an array type.</param>
    /// <returns>The base path or <c>null</c> for no base path.</returns>
    protected virtual string? GetBasePath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification,
        OpenApiOperationDescription selectOperation,
        OpenApiResponse successResponse,
        JsonSchema? responseSchema)
    {
        if (responseSchema != null)
        {
            if (responseSchema.ActualSchema != null)
            {
                // Resolves a schema reference so the array and property checks see the target
                // schema.
                responseSchema = responseSchema.ActualSchema;
            }

            // A response that is an array at the root maps each element to a row.
            if (responseSchema.IsArray)
            {
                return "[*]";
            }

            IReadOnlyDictionary<string, JsonSchemaProperty>? properties = responseSchema.GetActualPropertiesSafe();

            // An object with exactly one array property is unwrapped. For example, {"value":
            // [...]} gives "value[*]". With zero or several properties, or a single non-array
            // property, no base path is used.
            if (properties != null && properties.Count == 1)
            {
                JsonSchemaProperty propertySchema = properties.FirstOrDefault().Value;

                if (propertySchema.IsArray)
                {
                    return $"{propertySchema.Name}[*]";
                }

                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Cleans the Swagger specification.
    /// </summary>
    /// <param name="uncleanedSwaggerSpecification">Uncleaned Swagger specifications.</param>
    /// <returns>Cleaned Swagger specification.</returns>
    protected virtual string GetCleanedSwaggerSpecification(string uncleanedSwaggerSpecification)
    {
        return uncleanedSwaggerSpecification;
    }

    /// <summary>
    /// Gets the Table name. Default: use path of OpenAPI Operation.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerSpecification">Swagger specification.</param>
    /// <param name="entity">Tag.</param>
    /// <param name="responseContentType">Response Content Type.</param>
    /// <param name="defaultSchemaName">Schema name.</param>
    /// <param name="path">Path.</param>
    /// <returns>Name of table and schema name. The third element signals whether this is
    /// the actual table for the object in Swagger, because some backends may have
    /// derived tables.</returns>
    protected virtual (string SchemaName, string Name, bool IsPrimaryTable, string Path) GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification,
        SwaggerOperationGroup entity,
        string responseContentType,
        string defaultSchemaName,
        string path)
    {
        // The normalized name is returned both as Name and as the fourth element, so the raw path
        // never reaches the caller.
        string name = OAuth2UriUtility.NormalizeForTableName(
            owner, executionOptions, entity.SelectOperation, path);

        return (
            defaultSchemaName,
            name,
            true,
            name
        );
    }

    /// <summary>
    /// Whether the operation applies to a single partition, indicated usually by a
    /// partition key and / or sort key.
    /// </summary>
    protected virtual bool IsPartitionSpecific(OpenApiOperationDescription operation)
    {
        return true;
    }

    /// <summary>
    /// Groups operations per schema for table.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerSpecification">Swagger specification.</param>
    /// <returns>Grouped operations per schema.</returns>
    protected virtual IEnumerable<IGrouping<string, OpenApiOperationDescription>> GroupOperationsPerSchemaForTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SwaggerSpecificationBase swaggerSpecification)
    {
        // Operations are grouped by their first tag only. Operations without tags fall into a
        // single group with a null key.
        return swaggerSpecification.SwaggerDocument.Operations.GroupBy(i => i.Operation.Tags.FirstOrDefault());
    }

    /// <summary>
    /// Groups operations per entity.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="operations">Operations to group.</param>
    protected virtual IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<OpenApiOperationDescription> operations)
    {
        return GroupOperationsPerEntity(owner, executionOptions, operations, i => i.Operation.OperationId);
    }

    /// <summary>
    /// Groups operations per entity.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="operations">Operations to group.</param>
    protected IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<OpenApiOperationDescription> operations,
        Func<OpenApiOperationDescription, string> groupFunction)
    {
        IEnumerable<IGrouping<string, OpenApiOperationDescription>> operationGroups =
            operations.GroupBy(groupFunction);

        foreach (IGrouping<string, OpenApiOperationDescription> grouping in operationGroups)
        {
            // Groups with a null or empty key are dropped entirely, without a trace message. With
            // the default OperationId grouping, this skips operations that have no OperationId.
            if (!string.IsNullOrEmpty(grouping.Key))
            {
                OpenApiOperationDescription[] groupSwaggerOperations = grouping.ToArray();

                // Only the first operation of each method in a group is used. A second GET or POST
                // in the same group is ignored.
                OpenApiOperationDescription? selectOperation =
                    groupSwaggerOperations.FirstOrDefault(i => i.Method == OpenApiOperationMethod.Get);
                OpenApiOperationDescription? insertOperation =
                    groupSwaggerOperations.FirstOrDefault(i => i.Method == OpenApiOperationMethod.Post);
                OpenApiOperationDescription? updateOperation =
                    groupSwaggerOperations.FirstOrDefault(i => i.Method == OpenApiOperationMethod.Put);
                OpenApiOperationDescription? deleteOperation =
                    groupSwaggerOperations.FirstOrDefault(i => i.Method == OpenApiOperationMethod.Delete);
                OpenApiOperationDescription? patchOperation =
                    groupSwaggerOperations.FirstOrDefault(i => i.Method == OpenApiOperationMethod.Patch);

                // A group with an included GET becomes one composite table. The other methods are
                // attached only when their grouped flags allow them, and otherwise stay null.
                if (
                    selectOperation != null
                    && GetIncludeOperationForTable(owner, executionOptions, selectOperation, true))
                {
                    // Going for composite primary table, e.g. Project with an Update option for a Project.
                    string aliasTreeEntityName = OAuth2UriUtility.NormalizeForTableName(
                        owner, executionOptions, selectOperation);

                    yield return new SwaggerOperationGroup(
                        owner, executionOptions, aliasTreeEntityName, selectOperation)
                    {
                        InsertOperation = GetIncludeOperationForTable(owner, executionOptions, insertOperation, true)
                            ? insertOperation
                            : null,
                        // A PATCH serves as the update when no PUT is included.
                        UpdateOperation = GetIncludeOperationForTable(owner, executionOptions, updateOperation, true)
                            ? updateOperation
                            : GetIncludeOperationForTable(owner, executionOptions, patchOperation, true)
                                ? patchOperation
                                : null,
                        DeleteOperation = GetIncludeOperationForTable(owner, executionOptions, deleteOperation, true)
                            ? deleteOperation
                            : null,
                    };
                }
                else
                {
                    // Without an included GET, each operation in the group becomes a separate
                    // table and is judged by the *AsSingleTable flags. This also applies to a GET
                    // excluded by IncludeHttpGetEndpoints, which is then traced as excluded.
                    foreach (OpenApiOperationDescription swaggerOperation in groupSwaggerOperations)
                    {
                        if (GetIncludeOperationForTable(owner, executionOptions, swaggerOperation, false))
                        {
                            // Going for single primary table in the grouping.
                            string tableName = OAuth2UriUtility.NormalizeForTableName(
                                owner, executionOptions, swaggerOperation);

                            yield return new SwaggerOperationGroup(
                                owner, executionOptions, tableName, swaggerOperation);
                        }
                        else
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Excluding swagger operation '{swaggerOperation.Operation.OperationId}' since method '{swaggerOperation.Method}' should not be included in the data model.",
                                "itgensgr132", LoggingLevel.Debug, providerName: Name, dataContainerAlias: DataContainerAlias);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Whether to construct a table for the operation.
    /// </summary>
    protected bool GetIncludeOperationForTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        [NotNullWhen(true)]
        OpenApiOperationDescription? operation,
        bool isPartOfSelectGroup)
    {
        // Returning false for null lets callers pass absent operations directly. NotNullWhen(true)
        // tells the compiler that the operation is non-null after true.
        if (operation == null)
        {
            return false;
        }

        // isPartOfSelectGroup chooses between the flag for a composite table and the
        // *AsSingleTable flag. GET has a single flag for both cases.
        switch (operation.Method)
        {
            case OpenApiOperationMethod.Get:
                {
                    return IncludeHttpGetEndpoints;
                }

            case OpenApiOperationMethod.Post:
                {
                    return isPartOfSelectGroup ? IncludeHttpPostEndpoints : IncludeHttpPostEndpointsAsSingleTable;
                }

            case OpenApiOperationMethod.Put:
                {
                    return isPartOfSelectGroup ? IncludeHttpPutEndpoints : IncludeHttpPutEndpointsAsSingleTable;
                }

            case OpenApiOperationMethod.Patch:
                {
                    return isPartOfSelectGroup ? IncludeHttpPatchEndpoints : IncludeHttpPatchEndpointsAsSingleTable;
                }

            case OpenApiOperationMethod.Delete:
                {
                    return isPartOfSelectGroup ? IncludeHttpDeleteEndpoints : IncludeHttpDeleteEndpointsAsSingleTable;
                }

            default:
                {
                    return IncludeExoticHttpEndpoints;
                }
        }
    }

    /// <summary>
    /// Groups operations per schema for functions.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="swaggerSpecification">Swagger specification.</param>
    /// <param name="operationsAlreadyAdded">Operations already added.</param>
    /// <returns>Grouped operations per schema.</returns>
    protected virtual IEnumerable<IGrouping<string, OpenApiOperationDescription>>
        GroupOperationsPerSchemaForPackageFunction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerSpecificationBase swaggerSpecification,
            List<OpenApiOperationDescription> operationsAlreadyAdded)
    {
        // Operations already turned into tables are identified by path and method. They are
        // excluded here so an endpoint never becomes both a table and a function.
        HashSet<(string? path, string? operation)> operationsAlreadyAddedHashset = [];

        foreach (OpenApiOperationDescription operation in operationsAlreadyAdded)
        {
            operationsAlreadyAddedHashset.Add((operation.Path, operation.Method));
        }

        // The function flags are applied only after excluding table operations. Grouping is by
        // first tag, and untagged operations share the null key.
        return swaggerSpecification.SwaggerDocument.Operations
            .Where(i => !operationsAlreadyAddedHashset.Contains((i.Path, i.Method)))
            .Where(i => GetIncludeOperationForPackageFunction(owner, executionOptions, i))
            .GroupBy(i => i.Operation.Tags.FirstOrDefault());
    }

    /// <summary>
    /// Whether to construct a function for the operation.
    /// </summary>
    protected bool GetIncludeOperationForPackageFunction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        OpenApiOperationDescription operation)
    {
        switch (operation.Method)
        {
            case OpenApiOperationMethod.Get:
                {
                    return IncludeHttpGetEndpointsAsPackageFunction;
                }

            case OpenApiOperationMethod.Post:
                {
                    return IncludeHttpPostEndpointsAsPackageFunction;
                }

            case OpenApiOperationMethod.Put:
                {
                    return IncludeHttpPutEndpointsAsPackageFunction;
                }

            case OpenApiOperationMethod.Patch:
                {
                    return IncludeHttpPatchEndpointsAsPackageFunction;
                }

            case OpenApiOperationMethod.Delete:
                {
                    return IncludeHttpDeleteEndpointsAsPackageFunction;
                }

            default:
                {
                    return IncludeExoticHttpEndpointsAsPackageFunction;
                }
        }
    }

    /// <summary>
    /// Redefine to return a list of IgnoreRuleForType.
    /// </summary>
    protected virtual IgnoreRuleForType[]? JsonPathsNotToBeDescended
    {
        get
        {
            return kki;
        }
    }

    /// <summary>
    /// Gets the lookup of JSON paths not to be descended based on the table name.
    /// </summary>
    protected Dictionary<string, List<IgnoreRuleForType>> GetJsonPathsNotToBeDescendedLookup(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Built once per instance with double-checked locking on kkk. Changes to
        // JsonPathsNotToBeDescended after the first call are not picked up.
        if (kkl == null)
        {
            lock (kkk)
            {
                if (kkl == null)
                {
                    Dictionary<string, List<IgnoreRuleForType>> jsonPathsNotToBeDescendedLookup = [];

                    if (JsonPathsNotToBeDescended != null)
                    {
                        foreach (IgnoreRuleForType ignoreRuleForType in JsonPathsNotToBeDescended)
                        {
                            // Rules without a RequestedTableName are ignored. Use "~" as the table
                            // name for rules that apply to every table without its own entry.
                            if (!string.IsNullOrEmpty(ignoreRuleForType.RequestedTableName))
                            {
                                string tableName = ignoreRuleForType.RequestedTableName;

                                if (!jsonPathsNotToBeDescendedLookup.TryGetValue(tableName,
                                        out List<IgnoreRuleForType>? ignoreRuleForTypes))
                                {
                                    ignoreRuleForTypes = [];
                                    // The list is added only when the key is absent. Later rules
                                    // for the same table are appended to the same list.
                                    jsonPathsNotToBeDescendedLookup.AddSafe(
                                        owner, executionOptions, tableName, ignoreRuleForTypes);
                                }

                                ignoreRuleForTypes.Add(ignoreRuleForType);
                            }
                        }
                    }

                    kkl = jsonPathsNotToBeDescendedLookup;
                }
            }
        }

        return kkl;
    }

    /// <summary>
    /// Whether to descend to the table.
    /// </summary>
    protected virtual bool IsJsonPathToBeDescended(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fullQualifiedName,
        string fieldPath)
    {
        try
        {
            // This is checked before any rule, so the root stays descendable even when a rule has
            // an empty Path.
            if (string.IsNullOrEmpty(fieldPath))
            {
                // Empty root always allowed for single field.
                return true;
            }

            Dictionary<string, List<IgnoreRuleForType>> jsonPathsNotToBeDescended
                = GetJsonPathsNotToBeDescendedLookup(owner, executionOptions);

            // Table-specific rules take precedence. The "~" rules apply only when the table has no
            // entry at all, so a table with any rule of its own ignores every "~" rule.
            if (jsonPathsNotToBeDescended.TryGetValue(
                    fullQualifiedName, out List<IgnoreRuleForType>? jsonFieldPaths))
            {
                // A rule with an empty Path blocks every non-empty field path of the table.
                // Matching is a plain string prefix, not a path-segment match: a rule path "addr"
                // also blocks "address.city".
                if (jsonFieldPaths.Any(i => string.IsNullOrEmpty(i.Path) || fieldPath.StartsWith(i.Path)))
                {
                    return false;
                }
            }
            else if (jsonPathsNotToBeDescended.TryGetValue("~", out jsonFieldPaths))
            {
                if (jsonFieldPaths.Any(i => string.IsNullOrEmpty(i.Path) || fieldPath.StartsWith(i.Path)))
                {
                    return false;
                }
            }

            return true;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-table-name", fullQualifiedName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-json-descend-field-path", fieldPath);

            throw;
        }
    }

    /// <summary>
    /// Set row count probe window.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Object definition of swagger operation.</param>
    /// <param name="swaggerRequest">Request.</param>
    /// <param name="limit">Fetch.</param>
    /// <param name="offset">Skip.</param>
    protected virtual void SetRowCountProbeWindow(
        GlobalState owner, 
        ExecutionOptions executionOptions, 
        SwaggerObjectDefinition objectDefinition,
        SwaggerRequest swaggerRequest,
        long offset, 
        int limit)
    {
        // The base implementation always throws. A provider that counts rows by probing offsets
        // must override this to set the offset and limit on the request.
        throw new DraritixSystemException(owner, executionOptions, "itgenagg100", $"'{Name}' counts by probing offsets without setting the window of a request.");
    }

    #endregion Metadata
}
