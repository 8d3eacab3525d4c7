/*
 * Connects a Swagger/OpenAPI-described REST service as SQL tables. The specification comes from
 * the swagger-specification-file setting, or otherwise from a JSON resource embedded in this
 * assembly. During metadata registration, operations are grouped into entities and given table
 * names from cleaned-up operation names. Base JSON paths are chosen from the shape of the response
 * schema. One ticket history object becomes a table function with a required ticketId. At request
 * time, PrepareSwaggerRequest turns operations that take a "search" query parameter into POST
 * requests with a JSON filter body. That body is built from the required parameter, or by
 * recursively translating the query's filter groups through BuildFilterModel,
 * BuildFilterGroupModel and CombineFilterElements.
 */
using System.Net;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.AutoTask.Models.Filtering;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using NJsonSchema;
using NSwag;
using static Draritix.Data.Providers.Swagger.SwaggerExtensionMethods;
using SwaggerSpecification = Draritix.Data.Providers.Swagger.Http.SwaggerSpecification;


namespace Draritix.Data.Providers.AutoTask;

/// <summary>
/// Connector for Autotask REST API.
/// 
/// See 'https://ww3.autotask.net/help/Content/4_APIs/REST/REST_API_Home.htm'.
/// </summary>
public partial class AutoTaskProvider
  : SwaggerHttpProvider,
    IFileManagementProvider
{
  /// <summary>
  /// Maps action names to an alternative object name.
  /// </summary>
  private static readonly Dictionary<string, string> tableNameOverrides = new Dictionary<string, string>
  {
    { "getV1.0TicketNoteById", "TicketNote" },
    { "getV1.0TicketAccountByIdQueryCount", "TicketAccountQueryCount" },
  };

  /// <summary>
  /// Deferred reader of the embedded specification file. Its factory gets owner and options from
  /// the GetValue call in GetSwaggerSpecificationOverride, so the resource is only read when no
  /// specification file is configured.
  /// </summary>
  private static readonly LazyEx<SwaggerSpecification[]> LAZY_SWAGGER_SPECIFICATIONS =
    new LazyEx<SwaggerSpecification[]>(
      (owner, executionOptions) =>
      {
        // The resource holds a JSON list of specifications, which is handed out as an array.
        var swaggerSpecifications = DataFileExtractResource<List<SwaggerSpecification>>(
          owner,
          executionOptions,
          typeof(AutoTaskProvider),
          "AutotaskSwagger.json");

        return swaggerSpecifications.ToArray();
      }
    ); 

  /// <summary>
  /// Names of the objects whose results are found in the items array.
  /// </summary>
  private static readonly string[] ENTITIES_ARRAY = Array.Empty<string>();

  /// <summary>
  /// The object of type <typeparamref name="T"/> in the JSON of the embedded data file of the type's assembly.
  /// </summary>
  private static T DataFileExtractResource<T>(GlobalState owner, ExecutionOptions executionOptions, Type type, string fileName)
  {
    // Matches any manifest resource whose name ends with the file name, ignoring case, so
    // namespace prefixes in resource names do not matter. When several match, the first one
    // returned wins. When none match, the exception with code suffix 045 tells the user to supply
    // the specification through the setting instead.
    string resourceName = type.Assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
      ?? throw new DraritixSystemException(owner, executionOptions, ActionCode + "045", $"The data file '{fileName}' is not in the build: give the specification through the setting swagger-specification-file.");

    // The null-forgiving operator relies on the name coming from this assembly's own resource
    // list. The using declaration disposes the reader, and with it the stream, when the method
    // returns.
    using var reader = new StreamReader(type.Assembly.GetManifestResourceStream(resourceName)!);

    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
  }

  /// <summary>
  /// Create a new instance.
  /// </summary>
  public AutoTaskProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Prefix of the message codes of the provider.
  /// </summary>
  private const string ActionCode = "itgenatr";

  /// <summary>
  /// Identifier of the discovery group.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  /// <summary>
  /// Name of the discovery group defined in the resource file.
  /// </summary>
  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  /// <summary>
  /// Sorting order of the group (ascending) within discovery phase.
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 3000;

  /// <summary>
  /// Icon for a 16x16 pixels.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  /// <summary>
  /// Icon for a 32x32 pixels.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Relative sorting order in a group for discovery phase.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 3110;

  /// <summary>
  /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
  /// with the licence message).
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

  /// <inheritdoc />
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable
  )
  {
    // Partition support is all-or-nothing and depends on the open state.
    PartitionInfo result;
    ActionResultStatus resultStatus;

    if (IsOpened)
    {
      // A single PartitionInfo is created, with no further partition details (the two nulls).
      result = new PartitionInfo(owner, executionOptions, Manager, this, null, null);
      resultStatus = ActionResultStatus.Successful;
    }
    else
    {
      // When closed, the failure is only traced at debug level. Callers must check the returned
      // status, because the PartitionInfo is null in that case.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get partitions uncached not possible since provider not open.",
    ActionCode + "028",
    LoggingLevel.Debug);

      result = null;
      resultStatus = ActionResultStatus.Error;
    }

    return (resultStatus, result);
  }

  /// <inheritdoc/>
  protected override SwaggerSpecification[] GetSwaggerSpecificationOverride(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionStringAttributes connectionAttributes
  )
  {
    // The file of the setting swagger-specification-file comes first; the embedded specification is read without it.
    return base.GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)
      ?? LAZY_SWAGGER_SPECIFICATIONS.GetValue(owner, executionOptions);
  }

  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    // The base registration must run first: RegisterTableFunctionMetadata looks up object
    // definitions by name, and finds nothing until they exist.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    RegisterTableFunctionMetadata(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
  }

  /// <inheritdoc />
  protected override IEnumerable<IGrouping<string, OpenApiOperationDescription>> GroupOperationsPerSchemaForPackageFunction(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SwaggerSpecificationBase swaggerSpecification,
    List<OpenApiOperationDescription> operationsAlreadyAdded)
  {
    // Collects (Path, Method) pairs so that operations already turned into tables are excluded by
    // a set lookup rather than by rescanning the list.
    var operationsAlreadyAddedHashset = new HashSet<(string Path, string Method)>();

    foreach (var operation in operationsAlreadyAdded)
    {
      operationsAlreadyAddedHashset.Add((operation.Path, operation.Method));
    }

    // Leaves out already added operations and every POST whose path ends in "/query" (the method
    // compare ignores case, the path compare does not). The remainder passes the base inclusion
    // check and is grouped by first tag, with a null key when an operation has no tags. For
    // example, POST ".../Tickets/query" never becomes a package function.
    return swaggerSpecification.SwaggerDocument.Operations
      .Where(i => !operationsAlreadyAddedHashset.Contains((i.Path, i.Method)))
      .Where(i => !(
        string.Equals(
          i.Method,
          "POST",
          StringComparison.InvariantCultureIgnoreCase
        )
        &&
        i.Path.EndsWith("/query")
      ))
      .Where(i => GetIncludeOperationForPackageFunction(owner, executionOptions, i))
      .GroupBy(i => i.Operation.Tags.FirstOrDefault());
  }

  protected override IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<OpenApiOperationDescription> operations)
  {
    // All operations whose path ends in "/userDefinedFields" are grouped under one
    // "userDefinedFields" entity whatever their tag. Every other operation is grouped by its first
    // tag.
    return base.GroupOperationsPerEntity(
      owner,
      executionOptions,
      operations,
      operation => operation.Path.EndsWith("/userDefinedFields") ? "userDefinedFields" : operation.Operation.Tags.FirstOrDefault());
  }

  /// <summary>
  /// Registers the information for the table functions.
  /// </summary>
  /// <param name="owner">Owner global state.</param>
  /// <param name="executionOptions">Options to consider during execution.</param>
  /// <param name="sqlExecutionStep">The execution step containing this request for data.</param>
  /// <param name="dataContainerMetadata">Metadata from the remote OData source.</param>
  private void RegisterTableFunctionMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Each named object that exists as a SwaggerObjectDefinition reads its rows from the "items"
    // array of the response.
    foreach (var entityArray in ENTITIES_ARRAY)
    {
      if (dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityArray) is SwaggerObjectDefinition objectDefinition)
      {
        objectDefinition.BasePath = "items[*]";
      }
    }

    // When the ticket history object exists, it is turned into a table function with one required
    // ticketId parameter. Its tag names the same field, which PrepareSwaggerRequest reads to build
    // an "eq" filter from the argument.
    if (dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, "Autotask.TicketHistory.TicketHistory") is ObjectDefinition objectDefinitionTicketHistory)
    {
      objectDefinitionTicketHistory.TableType = "tablefunction";
      // Capacity 1 matches the single parameter added below.
      objectDefinitionTicketHistory.TableFunctionParameters = new TableFunctionParameterList(1)
      {
        new TableFunctionParameter(
          owner,
          executionOptions,
          name: "ticketId",
          dotnetDataType: "string",
          databaseDataType: "varchar2",
          isPresenceRequired: true,
          null,
          null
        )
      };

      objectDefinitionTicketHistory.Tag = new AutoTaskObjectTag(
        requiredFilterField: "ticketId"
      );
    }
  }

  /// <inheritdoc />
  protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
  {
    // No operation is partition specific, consistent with the single partition from
    // GetPartitionsUncached.
    return false;
  }

  /// <inheritdoc />
  protected override string? GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, OpenApiOperationDescription? selectOperation, OpenApiResponse successResponse, JsonSchema? responseSchema)
  {
    if (responseSchema != null)
    {
      // A schema without its own properties may be a reference, so the resolved ActualSchema is
      // inspected instead.
      if (!responseSchema.HasActualProperties || responseSchema.ActualProperties.Count == 0)
      {
        responseSchema = responseSchema.ActualSchema;
      }

      if (responseSchema != null)
      {
        var responseTopLevelProperties = responseSchema.GetActualPropertiesSafe();
        // Item is the element schema when the response is an array, and null otherwise.
        var responseTopLevelSecondaryProperties = responseSchema.Item?.GetActualPropertiesSafe();

        // The first match wins, in this order: "items" (top level, then element schema), "item",
        // "fields". For example, a response with properties {items, pageDetails} yields
        // "items[*]", and one with only {item} yields "item", a single object rather than an array
        // path.
        if (responseTopLevelProperties != null && responseTopLevelProperties.TryGetValue("items", out var _))
        {
          return "items[*]";
        }

        // Input and output examples can have wrong association to the result container.
        if (responseTopLevelSecondaryProperties != null && responseTopLevelSecondaryProperties.TryGetValue("items", out _))
        {
          return "items[*]";
        }

        if (responseTopLevelProperties != null && responseTopLevelProperties.TryGetValue("item", out _))
        {
          return "item";
        }

        if (responseTopLevelSecondaryProperties != null && responseTopLevelSecondaryProperties.TryGetValue("item", out _))
        {
          return "item";
        }

        if (responseTopLevelProperties != null && responseTopLevelProperties.TryGetValue("fields", out _))
        {
          return "fields[*]";
        }

        if (responseTopLevelSecondaryProperties != null && responseTopLevelSecondaryProperties.TryGetValue("fields", out _))
        {
          return "fields[*]";
        }
      }
    }

    // Used when no known container property is found. The base receives the possibly resolved
    // schema, not the original one.
    return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
  }

  protected override (string schemaName, string packageName, bool isTable, string name) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, SwaggerOperationGroup entity, string contentType, string defaultSchemaName, string path)
  {
    // Operation name of the select operation, built relative to the "/api/v1/" prefix. It is kept
    // unchanged as the last tuple element, while a cleaned copy becomes the second.
    var ecoAccountName = SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, entity.SelectOperation, path, false, "/api/v1/");

    var restrictedAccountName = ecoAccountName;

    string tableName;

    if (!string.IsNullOrEmpty(ecoAccountName))
    {
      // Overridden names skip all prefix and suffix stripping, so "getV1.0TicketNoteById" becomes
      // "TicketNote" directly.
      if (tableNameOverrides.TryGetValue(ecoAccountName, out var mappedACcountName))
      {
        ecoAccountName = mappedACcountName;
      }
      else
      {
        // Trace of the stripping: "getV1.0TicketsQueryCount" loses "getV1.0" to give
        // "TicketsQueryCount", then "QueryCount" becomes "Count", giving "TicketsCount".
        // "getV1.0TicketsQuery" ends as "Tickets". The "QueryCount" rewrite leaves a name ending
        // in "Count", so the later "Query" check does not touch it.
        if (ecoAccountName.StartsWith("getV1.0"))
        {
          ecoAccountName = ecoAccountName.Substring("getV1.0".Length);
        }

        if (ecoAccountName.StartsWith("get"))
        {
          ecoAccountName = ecoAccountName.Substring("get".Length);
        }

        if (ecoAccountName.EndsWith("QueryCount"))
        {
          ecoAccountName = ecoAccountName.Substring(0, ecoAccountName.Length - "QueryCount".Length) + "Count";
        }

        if (ecoAccountName.EndsWith("Query"))
        {
          ecoAccountName = ecoAccountName.Substring(0, ecoAccountName.Length - "Query".Length);
        }
      }
    }

    // Operations under "/entityInformation" all share the first tuple element "Metadata". Others
    // use the camel-cased default schema name, which is null when defaultSchemaName is null.
    if(entity.SelectOperation?.Path?.Contains("/entityInformation") ?? false)
    {
      tableName = "Metadata";
    }
    else
    {
      tableName = defaultSchemaName?.GetCamelCaseName(
        owner,
        executionOptions,
        SwaggerSchemaImporter.CamelCaseSeparators);
    }

    // The tuple is positional: the first element is the value computed as tableName, the second is
    // the cleaned operation name, and isTable is always true.
    return (
      tableName,
      ecoAccountName,
      true,
      restrictedAccountName
    );
  }

  /// <summary>
  /// Retrieves the parameters which don't need to be required. They are part of credentials in the connection.
  /// </summary>
  /// <returns>Actual names of parameters to ignore.</returns>
  protected override String[] SwaggerParametersIgnoreRequired
  {
    get
    {
      // Credential headers and names are supplied by the connection. "search" is exempt because
      // PrepareSwaggerRequest replaces it with a POST filter body, so queries need not provide it.
      return new[]
      {
              HeaderNames.Authorization,
              "UserName",
              "Secret",
              "ApiIntegrationCode",
              "search",
              "ImpersonationResourceId",
            };
    }
  }

  /// <summary>
  /// Retrieves a list of SQL sample queries which can be executed for instance in the Data Explorer.
  /// </summary>
  /// <param name="owner">Owner global state.</param>
  /// <param name="executionOptions">Options to consider during execution.</param>
  /// <param name="sqlExecutionStep">The most recent execution step.</param>
  /// <param name="productBasedLimit">Optional value of the product based limit.</param>
  /// <returns>Enumeration of sample queries.</returns>
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    // Two fixed samples, for Tickets and for Projects, are followed by one sample per table
    // function.
    yield return ConstructSampleSqlStatement(
      owner,
      executionOptions,
      sqlExecutionStep,
      MainCatalog,
      "Tickets", "Tickets",
      null,
      productBasedLimit,
      "{res:fenladex_autotask_sample_query_tickets}",
      null
    );

    yield return ConstructSampleSqlStatement(
      owner,
      executionOptions,
      sqlExecutionStep,
      MainCatalog,
      "Projects", "Projects",
      null,
      productBasedLimit,
      "{res:fenladex_autotask_sample_query_projects}",
      null
    );

    foreach (var sqlStatement in GetSampleSqlStatementsTableFunctions(
        owner,
        executionOptions,
        sqlExecutionStep,
        productBasedLimit))
    {
      yield return sqlStatement;
    }
  }
  /// <summary>
  /// Sample statements for the table functions of the provider, each called with its parameters.
  /// </summary>
  private IEnumerable<string> GetSampleSqlStatementsTableFunctions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    // Every table function gets a sample call naming each parameter with a null argument. For the
    // ticket history function, the argument text is "ticketId => null".
    foreach (ObjectDefinition objectDefinition in GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Values.Where(o => o.TableType == "tablefunction"))
    {
      string arguments = string.Join(", ", objectDefinition.TableFunctionParameters.Select(p => $"{p.Name} => null"));

      yield return ConstructSampleSqlStatement(owner, executionOptions, sqlExecutionStep, MainCatalog, objectDefinition.SchemaName, $"{objectDefinition.TableName}({arguments})", null, productBasedLimit, null, null);
    }
  }

  protected override void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject? queryObject, ParameterList parameters, string partitionCode, int pagesRetrieved, AdditionalResultInformation additionalResultInformation)
  {
    var methodParameters = operation.Operation.Parameters;

    if (methodParameters != null)
    {
      // Only operations declaring a query-string "search" parameter, for which the request has no
      // "search" value yet, are rewritten. All other requests pass through unchanged.
      var hasQuerySearchParameter = methodParameters.Any(i => i.Name == "search" && i.Kind == OpenApiParameterKind.Query);

      if (hasQuerySearchParameter && !swaggerRequest.QueryString.ContainsKey("search"))
      {
        // Objects tagged with a required filter field are filtered only on that field's table
        // function argument. The query object's own filters are ignored in this branch.
        if (objectDefinition?.Tag is AutoTaskObjectTag autoTaskObjectTag && !string.IsNullOrEmpty(autoTaskObjectTag.RequiredFilterField))
        {
          var requiredParameterValue = parameters?.GetValueOrDefault(owner, executionOptions, autoTaskObjectTag.RequiredFilterField);

          // A missing argument, or an empty string, stops the query with code suffix 031, naming
          // the field.
          if ((requiredParameterValue == null || (requiredParameterValue as string is { } requiredParameterValueString && string.IsNullOrEmpty(requiredParameterValueString))))
          {
            throw new DraritixSqlException(
              owner,
              executionOptions,
              ActionCode + "031",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_atr031_msg_par1").FormatSafe(autoTaskObjectTag.RequiredFilterField));
          }

          // The value is always sent as a JSON string through ToString. For example, ticketId 123
          // gives [{"op" : "eq", "field" : "ticketId", "value" : "123" }]. The field name is
          // inserted as is.
          var filterModel = $"[{{\"op\" : \"eq\", \"field\" : \"{autoTaskObjectTag.RequiredFilterField}\", \"value\" : {JsonConvert.SerializeObject(requiredParameterValue.ToString())} }}]";

          // The request becomes a POST whose JSON body is {"filter": ...}. The same text is also
          // stored as PublicQueryParameters.
          swaggerRequest.Method = "POST";
          swaggerRequest.BodyContentType = "application/json; charset=utf-8";
          swaggerRequest.BodyRawString = $"{{ \"filter\":{filterModel}}}";
          swaggerRequest.PublicQueryParameters = swaggerRequest.BodyRawString;

          DraritixTrace.WriteLine(owner, executionOptions, $"Rewrote query object '{queryObject?.ToString()}' to '{filterModel}'.", ActionCode + "023", tableName: objectDefinition?.TableName, partitionCode: partitionCode);
        }
        else
        {
          // Otherwise the filter comes from the query object's filter groups, and is wrapped in a
          // one-element array.
          var filterModel = queryObject is not null ? BuildFilterModel(owner, executionOptions, objectDefinition, queryObject) : null;
          string filter;
          if (filterModel != null)
          {
            var filterModelSerialized = JsonConvert.SerializeObject(filterModel, Formatting.None);

            filter = $"[{filterModelSerialized}]";
          }
          else
          {
            filter = null;
          }

          // When the query yields no filter, a catch-all "exist" condition is sent instead. It
          // uses the "id" column, or else the first field marked not nullable (an unknown
          // nullability counts as nullable). For URLs ending in "/count", it falls back to "id"
          // even without such a field.
          if (filter == null || string.IsNullOrEmpty(filter))
          {
            var anyRequiredField = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep)
              .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "id", true);

            if (anyRequiredField == null)
            {
              anyRequiredField = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep)
                .FirstOrDefault(i => !i.Nullable.GetValueOrDefault(true));
            }

            if (anyRequiredField != null)
            {
              filter = $"[{{\"op\" : \"exist\", \"field\" : \"{anyRequiredField.Name}\" }}]";
            }
            else if (!string.IsNullOrEmpty(swaggerRequest.Url) && swaggerRequest.Url.EndsWith("/count"))
            {
                filter = $"[{{\"op\" : \"exist\", \"field\" : \"id\" }}]";
            }

          }

          swaggerRequest.Method = "POST";
          swaggerRequest.BodyContentType = "application/json; charset=utf-8";
          swaggerRequest.BodyRawString = $"{{ \"filter\":{filter}}}";
          swaggerRequest.PublicQueryParameters = swaggerRequest.BodyRawString;

          DraritixTrace.WriteLine(owner, executionOptions, $"Rewrote query object '{queryObject?.ToString()}' to '{filter}'.", ActionCode + "023", tableName: objectDefinition?.TableName, partitionCode: partitionCode);
        }
      }
    }
  }

  /// <summary>
  /// Every operator other than Or maps to "and".
  /// </summary>
  private static string GetOperatorName(LogicalOperator logicalOperator) =>
    logicalOperator == LogicalOperator.Or ? "or" : "and";

  private AutoTaskFilterModel? BuildFilterModel(GlobalState owner, ExecutionOptions executionOptions, SwaggerObjectDefinition objectDefinition, QueryObject queryObject)
  {
    // No groups gives null, and a single group is used as is. Several groups are built one by one
    // and folded with their own logical operators. An empty list reaches CombineFilterElements,
    // which returns null.
    var filterModel = queryObject.FilterGroups;
    var filterModelCount = filterModel?.Count;

    if (filterModel == null)
    {
      return null;
    }

    if (filterModelCount == 1)
    {
      return BuildFilterGroupModel(owner, executionOptions, objectDefinition, filterModel[0]);
    }

    var filterGroups = new List<(LogicalOperator LogicalOperator, AutoTaskFilterModel? AutoTaskFilterModel)>(filterModelCount.Value);

    foreach (var filterGroup in filterModel)
    {
      filterGroups.Add((filterGroup.LogicalOperator, BuildFilterGroupModel(owner, executionOptions, objectDefinition, filterGroup)));
    }

    return CombineFilterElements(filterGroups);
  }
  /// <summary>
  /// Folds the elements left to right with no operator precedence. Each element's operator joins it
  /// to everything before it, and the first element's operator is ignored. A null element acts as a
  /// condition that restricts nothing: AND with it keeps the other side, OR with it makes the whole
  /// result null. Consecutive equal operators share one group, and a change of operator wraps the
  /// result so far. For example, A AND B OR C yields or[and[A, B], C].
  /// </summary>
  private static AutoTaskFilterModel? CombineFilterElements(List<(LogicalOperator LogicalOperator, AutoTaskFilterModel? AutoTaskFilterModel)> elements)
  {
    if (elements.Count == 0)
    {
      return null;
    }

    // The first group takes the operator of the second element, so that element can be appended to
    // it directly.
    var firstLogicalOperator = elements.Count > 1 ? elements[1].LogicalOperator : LogicalOperator.And;
    var result = elements[0].AutoTaskFilterModel;
    var lastElementIsNullFilter = result == null; // Convenience shortcut to the AND/Or Null equivalents.

    AutoTaskGroupFilterModel? filterGroup = null;

    if (!lastElementIsNullFilter)
    {
      filterGroup = new AutoTaskGroupFilterModel { Operator = GetOperatorName(firstLogicalOperator) };
      filterGroup.Items.Add(result);
      result = filterGroup;
    }

    for (var i = 1; i < elements.Count; i++)
    {
      var element = elements[i];
      var currentLogicalOperator = element.LogicalOperator;
      var currentFilter = element.AutoTaskFilterModel;

      if (currentLogicalOperator == LogicalOperator.And)
      {
        // A null (unrestricted) result AND-ed with this filter reduces to this filter. The group
        // is reset so the next operator starts a new group wrapping it.
        if (lastElementIsNullFilter)
        {
          result = currentFilter;
          lastElementIsNullFilter = currentFilter == null;

          filterGroup = null;

          continue;
        }

        // AND with an unrestricted element changes nothing, so the element is skipped.
        if (currentFilter == null)
        {
          continue;
        }
      }
      else if (lastElementIsNullFilter || currentFilter == null)
      {
        // OR where either side is unrestricted makes everything unrestricted. Later AND elements
        // can then make the result concrete again.
        result = null;
        lastElementIsNullFilter = true;

        filterGroup = null;

        continue;
      }

      var currentAutotaskOperator = GetOperatorName(currentLogicalOperator);

      // Appending is only valid while the open group's operator equals the current one. Otherwise
      // the current result is nested as the first item of a new group.
      if (filterGroup != null && filterGroup.Operator == currentAutotaskOperator)
      {
        filterGroup.Items.Add(currentFilter);
      }
      else
      {
        filterGroup = new AutoTaskGroupFilterModel { Operator = currentAutotaskOperator };
        filterGroup.Items.Add(result);
        filterGroup.Items.Add(currentFilter);
        result = filterGroup;
      }
    }

    // Null whenever the fold ended in the unrestricted state, and never the lone group left from a
    // null start.
    return !lastElementIsNullFilter ? result : null;
  }
  private AutoTaskFilterModel? BuildFilterGroupModel(GlobalState owner, ExecutionOptions executionOptions, SwaggerObjectDefinition objectDefinition, FilterGroup filterGroup)
  {
    // Capacity is the sum of the nested group and simple filter counts, where a missing list
    // counts as zero.
    var results = new List<(LogicalOperator LogicalOperator, AutoTaskFilterModel? AutoTaskFilterModel)>((filterGroup.FilterGroups?.Count ?? 0) + (filterGroup.SimpleFilters?.Count ?? 0));

    // Nested groups are built recursively and added before the simple filters, so within one group
    // every subgroup is combined ahead of every simple filter, whatever their order in the query.
    foreach (var subFilterGroup in filterGroup.FilterGroups ?? Enumerable.Empty<FilterGroup>())
    {
      results.Add((subFilterGroup.LogicalOperator, BuildFilterGroupModel(owner, executionOptions, objectDefinition, subFilterGroup)));
    }

    foreach (var subSimpleFilter in filterGroup.SimpleFilters ?? Enumerable.Empty<SimpleFilter>())
    {
      // Each simple filter is translated by BuildServerFilter, and its logical operator is kept so
      // that CombineFilterElements can join it.
      results.Add((subSimpleFilter.LogicalOperator, BuildServerFilter(owner, executionOptions, objectDefinition, subSimpleFilter)));
    }

    return CombineFilterElements(results);
  }
}
