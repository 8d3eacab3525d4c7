/*
 * Turns SQL-level requests into Exact Online REST calls by filling in defaults and rules that the
 * generic OData provider lacks. When an OData entity is registered, missing performance estimates
 * get fixed defaults, and partition-specific table functions in the main catalog get a "division"
 * parameter. A static index keyed by "schema.table.filterColumn" is built from endpoint tuples.
 * Query filter groups are walked against that index to produce column descriptors for key-based
 * server-side lookups. For the sales-invoice table function, sales order IDs are parsed into a
 * JSON array for the POST body. After a successful insert, the answer is merged with the
 * parameters into a row queued per partition under a lock.
 */
namespace Draritix.Data.Providers.ExactOnline;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Runtime.CompilerServices;

/// <summary>
/// Provides REST access to Exact Online REST API.
///
/// https://support.exactonline.com/community/s/knowledge-base
///
/// https://start.exactonline.nl/docs/HlpRestAPIResources.aspx
/// </summary>
public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement
{
  /// <summary>
  /// Each tuple is deconstructed by BuildEndpointIndex as schema, table, filter column, key column,
  /// qualifier prefix, qualifier suffix, list name and create name.
  /// </summary>
  private static readonly (string, string, string, string, string, string, string, string)[] endpointDefinitions;

  /// <summary>
  /// BuildServerSideFilters and CreateServerSideFilter look this up with keys such as
  /// "Schema.Table.Field", formed from the table prefix plus the filter's field name.
  /// </summary>
  private static readonly Dictionary<string, EndpointDefinition> endpointsByName;

  /// <summary>
  /// CanFilterServerSide refuses server-side evaluation for any filter present here. Keys are
  /// matched by object identity, and the weak table does not keep a filter alive.
  /// </summary>
  private static readonly ConditionalWeakTable<SimpleFilter, object> excludedFilters;

  public bool UseKeyForCodeFilter
  {
    get
    {
      return this.useKeyForCodeFilter;
    }

    set
    {
      this.useKeyForCodeFilter = value;
    }
  }

  /// <summary>
  /// Defaults are applied only to estimates passed as null, so explicit values from callers always
  /// win. The base registration runs afterwards with the completed values.
  /// </summary>
  public override ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string tableType, string labelPlural, string serviceUrl, string? metadataUrl, ServerSideFilters serverSideFields, bool isPartitionSpecific, string primaryKeyField, ODataFieldSelectionMethod fieldSelectionMethod, Dictionary<string, string> defaultFilters, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, string? basePath = null, TableFunctionParameterList? tableFunctionParameters = null, string? serviceUrlForInsert = null, string? serviceUrlForUpdate = null, string? serviceUrlForDelete = null, bool canSelect = true, bool canInsert = false, bool canUpdate = false, bool canDelete = false, string? documentation = null, string? example = null, string? webhookTopic = null, string? description = null, string? technicalDocumentation = null, bool clientSideCacheable = true, bool supportsBatchInsert = true, bool supportsFiltering = true, bool? serviceReturnsXml = null, object? tag = null)
  {
    if (staticAverageAccessLatencyMs == null)
    {
      staticAverageAccessLatencyMs = 5;
    }

    // Order matters: the schema checks come before the "Bulk" suffix check, so a table "XBulk" in
    // schema "Incremental" gets 200000. An ordinary table falls through to 120 * 60 = 7200 rows
    // per minute.
    if (staticAverageFullScanRowsPerMinute == null)
    {
      if (schemaName == "Incremental")
      {
        staticAverageFullScanRowsPerMinute = 200000;
      }
      else if (schemaName == "Sync")
      {
        staticAverageFullScanRowsPerMinute = 20000;
      }
      else if (tableName.EndsWith("Bulk"))
      {
        staticAverageFullScanRowsPerMinute = 20000;
      }
      else
      {
        staticAverageFullScanRowsPerMinute = 120 * 60;
      }
    }

    if (staticAveragePointQueryRowsPerMinute == null)
    {
      staticAveragePointQueryRowsPerMinute = 300;
    }

    if (staticAverageWriteRowsPerMinute == null)
    {
      staticAverageWriteRowsPerMinute = 300;
    }

    ODataObjectDefinition odataTableObjectDefinition = base.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, metadataUrl, serverSideFields, isPartitionSpecific, primaryKeyField, fieldSelectionMethod, defaultFilters, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, basePath, tableFunctionParameters, serviceUrlForInsert, serviceUrlForUpdate, serviceUrlForDelete, canSelect, canInsert, canUpdate, canDelete, documentation, example, webhookTopic, description, technicalDocumentation, clientSideCacheable, supportsBatchInsert, supportsFiltering, serviceReturnsXml, tag)!;
    bool obsolete = false;
    // Only partition-specific table functions in MainCatalog gain the extra int32 "division"
    // parameter, which is declared as not obsolete. Tables and functions in other catalogs are
    // returned unchanged.
    if (odataTableObjectDefinition.TableType == "tablefunction" && odataTableObjectDefinition.CatalogName == MainCatalog && odataTableObjectDefinition.IsPartitionSpecific)
    {
      this.AddTableFunctionParameter(owner, executionOptions, sqlExecutionStep, odataTableObjectDefinition, "division", "int32", obsolete, null, "ID of the division to retrieve data for.", null);
    }

    return odataTableObjectDefinition;
  }

  public override string? GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
  {
    // A null header dictionary yields null through the null-conditional call, and the comparison
    // with true treats it as "not found".
    if (httpHeaders?.TryGetValue(HEADER_NAME_CORRELATION_ID, out string? idRequest) == true)
    {
      return $"correlation: {idRequest}";
    }

    return null;
  }

  /// <summary>
  /// Each tuple is registered twice, under its table name and under that name plus "Bulk", so
  /// "S.T.F" and "S.TBulk.F" map to the same definition. Lookups ignore case, and a later tuple
  /// with the same key overwrites an earlier one.
  /// </summary>
  private static Dictionary<string, EndpointDefinition> BuildEndpointIndex()
  {
    Dictionary<string, EndpointDefinition> result = new Dictionary<string, EndpointDefinition>(StringComparer.OrdinalIgnoreCase);
    (string, string, string, string, string, string, string, string)[] array = ExactOnlineRestProvider.endpointDefinitions;
    for (int i = 0; i < array.Length; i++)
    {
      var (schemaName, tableName, filterColumnName, keyColumnName, qualifierPrefix, qualifierSuffix, listName, createName) = array[i];
      // The qualifier prefix and suffix are combined into one dotted name, e.g. "A" and "B" become
      // "A.B".
      EndpointDefinition definition = new EndpointDefinition(filterColumnName, keyColumnName, qualifierPrefix + "." + qualifierSuffix, listName, createName);
      result[$"{schemaName}.{tableName}.{filterColumnName}"] = definition;
      result[$"{schemaName}.{tableName}{"Bulk"}.{filterColumnName}"] = definition;
    }

    return result;
  }

  protected override bool CanFilterServerSide(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter, JsonDatabaseColumnDefinition fieldDefinition, string dataObject)
  {
    if (ExactOnlineRestProvider.excludedFilters.TryGetValue(filter, out _))
    {
      return false;
    }

    return base.CanFilterServerSide(owner, executionOptions, filter, fieldDefinition, dataObject);
  }

  /// <summary>
  /// Returns null, not an empty list, whenever no key-based lookup applies. That happens when there
  /// are no filter groups or the top-level groups are not ANDed. It also happens when the object is
  /// not a "table" with a select URL, or when nothing was collected.
  /// </summary>
  private List<ColumnDescriptor>? BuildServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullQualifiedName, QueryObject? queryObject)
  {
    if (queryObject?.FilterGroups == null || queryObject.FilterGroups.Count == 0 || !queryObject.AreTopLevelFilterGroupsAnd)
    {
      return null;
    }

    if (this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName) is not ODataObjectDefinition oDataObjectDefinition || oDataObjectDefinition.TableType != "table" || string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForSelect))
    {
      return null;
    }

    string tablePrefix = oDataObjectDefinition.SchemaName + "." + oDataObjectDefinition.TableName + ".";
    // This inexpensive scan runs before the field definitions are loaded. It stops as soon as one
    // filter names an indexed field.
    if (!queryObject.GetAllFilters().Any((SimpleFilter filter) => filter.Field != null && endpointsByName.ContainsKey(tablePrefix + filter.Field.Name)))
    {
      return null;
    }

    JsonDatabaseColumnDefinitionCollection fieldsForObject = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedName);
    List<ColumnDescriptor> results = new List<ColumnDescriptor>();
    foreach (FilterGroup filterGroup in queryObject.FilterGroups)
    {
      CollectServerSideFilters(tablePrefix, fieldsForObject, filterGroup, results);
    }

    if (results.Count != 0)
    {
      return results;
    }

    return null;
  }

  /// <summary>
  /// Recursively adds descriptors to byKeyFilters, but only from groups whose combined result is
  /// safe to narrow by key. Child group operators are listed before simple filter operators, and
  /// the first operator is ignored.
  /// </summary>
  private static void CollectServerSideFilters(string tablePrefix, JsonDatabaseColumnDefinitionCollection columns, FilterGroup filterGroup, List<ColumnDescriptor> byKeyFilters)
  {
    List<LogicalOperator> operators = new List<LogicalOperator>();
    if (filterGroup.FilterGroups != null)
    {
      operators.AddRange(filterGroup.FilterGroups.Select((FilterGroup group) => group.LogicalOperator));
    }

    if (filterGroup.SimpleFilters != null)
    {
      operators.AddRange(filterGroup.SimpleFilters.Select((SimpleFilter simpleFilter) => simpleFilter.LogicalOperator));
    }

    // With zero or one operand, both flags are true. allAnd is tested first, so such a group is
    // treated as an AND group.
    bool allAnd = operators.Skip(1).All((LogicalOperator logicalOperator) => logicalOperator == LogicalOperator.And);
    bool allOr = operators.Skip(1).All((LogicalOperator logicalOperator) => logicalOperator == LogicalOperator.Or);
    // In an AND group, each usable filter narrows the result independently, so child groups are
    // recursed into and each simple filter is added separately.
    if (allAnd)
    {
      if (filterGroup.FilterGroups != null)
      {
        foreach (FilterGroup childGroup in filterGroup.FilterGroups)
        {
          CollectServerSideFilters(tablePrefix, columns, childGroup, byKeyFilters);
        }
      }

      if (filterGroup.SimpleFilters != null)
      {
        foreach (SimpleFilter filter in filterGroup.SimpleFilters)
        {
          ColumnDescriptor descriptor = CreateServerSideFilter(tablePrefix, columns, filter);
          if (descriptor != null)
          {
            byKeyFilters.Add(descriptor);
          }
        }
      }

      return;
    }

    // A group that mixes AND and OR contributes nothing, and its children are not visited.
    if (!allOr)
    {
      return;
    }

    // An OR group is handled only when it consists solely of simple filters. Nested groups under
    // OR are skipped.
    if (filterGroup.FilterGroups != null && filterGroup.FilterGroups.Count != 0)
    {
      return;
    }

    if (filterGroup.SimpleFilters == null || filterGroup.SimpleFilters.Count == 0)
    {
      return;
    }

    // Every OR'd filter must yield a descriptor with no AlternateName and the same Descriptor as
    // the first one. Otherwise the whole group is dropped, because a lookup covering only some
    // alternatives would lose rows.
    ColumnDescriptor first = null;
    foreach (SimpleFilter filter2 in filterGroup.SimpleFilters)
    {
      ColumnDescriptor current = CreateServerSideFilter(tablePrefix, columns, filter2);
      if (current == null || current.AlternateName || (first != null && first.Descriptor != current.Descriptor))
      {
        return;
      }

      if (first == null)
      {
        first = current;
      }
    }

    if (first != null)
    {
      // The single result is a copy of the first descriptor that carries every filter in the
      // group. For example, Code = 'A' OR Code = 'B' becomes one descriptor holding both filters.
      byKeyFilters.Add(first with
      {
        b = filterGroup.SimpleFilters.ToArray()
      });
    }
  }

  private static ColumnDescriptor? CreateServerSideFilter(string tablePrefix, JsonDatabaseColumnDefinitionCollection columns, SimpleFilter filter)
  {
    // Filters are rejected if they lack a field, contain a subquery or equation, use a constant,
    // compare with null or DBNull, or compare one column with another.
    if (filter.Field == null || filter.SubQueryObject != null || filter.EquationOperation != EquationOperation.None || filter.Constant != null || filter.Value == null || filter.Value is DBNull || filter.Value is DatabaseColumn || filter.Value2 is DatabaseColumn)
    {
      return null;
    }

    if (!endpointsByName.TryGetValue(tablePrefix + filter.Field.Name, out EndpointDefinition definition))
    {
      return null;
    }

    bool forceNotEqual;
    // Negated operators are accepted but flagged with forceNotEqual = true, while the listed
    // positive operators get false. Any other operator makes the filter unusable.
    switch (filter.CompareOperator)
    {
      case CompareOperator.NotLike:
      case CompareOperator.NotEqual:
      case CompareOperator.NotIn:
      case CompareOperator.NotBetween:
        forceNotEqual = true;
        break;
      case CompareOperator.Equals:
      case CompareOperator.Like:
      case CompareOperator.LessThan:
      case CompareOperator.LessThanOrEqual:
      case CompareOperator.MoreThan:
      case CompareOperator.MoreThanOrEqual:
      case CompareOperator.In:
      case CompareOperator.Between:
        forceNotEqual = false;
        break;
      default:
        return null;
    }

    string keyColumnName = definition.B;
    // The column named by definition.B is matched case-insensitively. The filter is usable only
    // when that column exists and is itself allowed server-side filtering.
    JsonDatabaseColumnDefinition jsonDatabaseColumnDefinition = columns.Fields.FirstOrDefault((JsonDatabaseColumnDefinition column) => string.Equals(column.Name, keyColumnName, StringComparison.OrdinalIgnoreCase));
    if (jsonDatabaseColumnDefinition == null || !((DatabaseColumn)jsonDatabaseColumnDefinition).CanFilterServerSide)
    {
      return null;
    }

    // Wraps the single filter in a one-element read-only list. CollectServerSideFilters may later
    // replace it with a whole OR group's filters.
    return new ColumnDescriptor(definition, jsonDatabaseColumnDefinition, (IReadOnlyList<SimpleFilter>)new SingleItemCollection<SimpleFilter>(filter), forceNotEqual);
  }

  /// <summary>
  /// Maps each negated operator to its positive form, e.g. NotIn to In and NotBetween to Between.
  /// All other operators pass through unchanged.
  /// </summary>
  private static CompareOperator NormalizeCompareOperator(CompareOperator original)
  {
    return original switch
    {
      CompareOperator.NotEqual => CompareOperator.Equals,
      CompareOperator.NotIn => CompareOperator.In,
      CompareOperator.NotLike => CompareOperator.Like,
      CompareOperator.NotBetween => CompareOperator.Between,
      _ => original,
    };
  }

  /// <summary>
  /// Clones the query and assigns a fresh DatabaseColumnList built from the original FieldsInUse.
  /// FetchAll takes precedence over FetchDefault, and neither flag is ever cleared on the clone.
  /// </summary>
  private static QueryObject CloneQueryWithFields(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
  {
    QueryObject queryObject2 = queryObject.Clone(owner, executionOptions);
    if (queryObject.FieldsInUse != null)
    {
      queryObject2.FieldsInUse = new DatabaseColumnList(queryObject.FieldsInUse);
    }

    if (queryObject.FetchAll)
    {
      queryObject2.FetchAll = true;
    }
    else if (queryObject.FetchDefault)
    {
      queryObject2.FetchDefault = true;
    }

    return queryObject2;
  }

  /// <summary>
  /// A missing key and a key stored with null both return null.
  /// </summary>
  private static object? GetRowValue(Dictionary<string, object?> row, string key)
  {
    if (!row.TryGetValue(key, out object value))
    {
      return null;
    }

    return value;
  }

  /// <summary>
  /// Exact, case-insensitive match on the fully qualified name of the sales-invoice table function.
  /// </summary>
  private static bool IsSalesInvoiceFunction(string value)
  {
    return string.Equals(value, "ExactOnlineREST.SalesInvoice.InvoiceSalesOrders", StringComparison.OrdinalIgnoreCase);
  }

  private static bool IsInvoiceSalesOrderResult(string value)
  {
    return string.Equals(value, "ExactOnlineREST.SalesInvoice.InvoiceSalesOrderResult", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Splits on commas, semicolons and whitespace, and every token must parse as a non-empty GUID.
  /// Duplicates are dropped while keeping first-seen order, so "a, a;b" yields [a, b]. Null input
  /// becomes an empty string and fails the final count check.
  /// </summary>
  private static Guid[] ParseSalesOrderIds(GlobalState owner, ExecutionOptions executionOptions, object? value)
  {
    string input = DataBasicUtility.ConvertToString(owner, executionOptions, value) ?? string.Empty;
    string[] array = input.Split(new char[6] { ',', ';', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
    List<Guid> list = new List<Guid>(array.Length);
    foreach (string text in array)
    {
      if (!Guid.TryParse(text, out var result) || result == Guid.Empty)
      {
        throw new ValidationException(owner, executionOptions, "itgeneor937", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_invoice_sales_orders_ids_par1").FormatSafe(text));
      }

      if (!list.Contains(result))
      {
        list.Add(result);
      }
    }

    if (list.Count == 0)
    {
      throw new ValidationException(owner, executionOptions, "itgeneor937", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_invoice_sales_orders_ids_par1").FormatSafe(input));
    }

    return list.ToArray();
  }

  /// <summary>
  /// Only the sales-invoice function gets special handling; every other object uses the base
  /// serialization. The IDs are parsed first, so invalid input throws before any request body is
  /// built.
  /// </summary>
  protected override string ParametersToPostJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fullQualifiedName, EntityFieldCollection entityFields, ParameterList parameterList, JsonDatabaseColumnDefinitionCollection allFields)
  {
    if (!ExactOnlineRestProvider.IsSalesInvoiceFunction(fullQualifiedName))
    {
      return base.ParametersToPostJson(owner, executionOptions, sqlExecutionStep, objectDefinition, fullQualifiedName, entityFields, parameterList, allFields);
    }

    Guid[] collection = ExactOnlineRestProvider.ParseSalesOrderIds(owner, executionOptions, parameterList.FirstOrDefault((Parameter parameter) => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "SalesOrderIDs"))?.Value);
    ParameterList parameters = parameterList.Clone(owner, executionOptions);
    // The matching names are materialized into an array before removal, so the cloned list is not
    // modified while it is being enumerated.
    string[] names = (from parameter in parameters
      where SqlUtility.ColumnNameComparer.Equals(parameter.Name, "SalesOrderIDs")
      select parameter.Name).ToArray();
    foreach (string key in names)
    {
      parameters.Remove(key);
    }

    // The base serializes the remaining parameters. SalesOrderIDs is then written as an array of
    // objects like {"ID": guid}, and the result is emitted without indentation.
    JObject jObject = JObject.Parse(base.ParametersToPostJson(owner, executionOptions, sqlExecutionStep, objectDefinition, fullQualifiedName, entityFields, parameters, allFields));
    jObject["SalesOrderIDs"] = new JArray((object)from id in collection
      select new JObject
      {
        ["ID"] = (JToken)id
      });
    return ((JToken)jObject).ToString(Formatting.None);
  }

  protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList values, object? identifiedBy, object? attachTo)
  {
    // The answer is processed only when the base insert reports success for the sales-invoice
    // function. The base result is returned unchanged either way.
    var (item, draritixResponse) = base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, values, identifiedBy, attachTo);
    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);
    if (ExactOnlineRestProvider.IsSalesInvoiceFunction(fullQualifiedName) && item.IsSuccessState())
    {
      ProcessInvoiceAnswer(owner, executionOptions, sqlExecutionStep, fullQualifiedName, values, draritixResponse?.NativeAnswer as string);
    }

    return (item, draritixResponse);
  }

  /// <summary>
  /// Builds one row from the call parameters and the service answer, then queues it with its
  /// partition code.
  /// </summary>
  private void ProcessInvoiceAnswer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullQualifiedName, ParameterList values, string? answer)
  {
    ObjectDefinition objectDefinition = this.GetObjectDefinitionOrThrow(owner, executionOptions, sqlExecutionStep, fullQualifiedName);
    // Falls back to the first partition that would be queried when the parameters name none, which
    // may still be null.
    string partitionCode = GetPartitionFromParameters(owner, executionOptions, objectDefinition, values);
    if (string.IsNullOrEmpty(partitionCode))
    {
      partitionCode = this.GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).FirstOrDefault();
    }

    Dictionary<string, object> dictionary = new Dictionary<string, object>(SqlUtility.ColumnNameComparer);
    foreach (Parameter value in values)
    {
      dictionary[value.Name] = value.Value;
    }

    // Re-parses and rewrites the IDs as a canonical comma-separated string, e.g. "b; a b" becomes
    // "b,a". Invalid input throws here as well.
    dictionary["SalesOrderIDs"] = string.Join(",", (from id in ExactOnlineRestProvider.ParseSalesOrderIds(owner, executionOptions, GetRowValue(dictionary, "SalesOrderIDs"))
      select id.ToString()).ToArray());
    JToken jToken = null;
    if (!string.IsNullOrEmpty(answer))
    {
      try
      {
        // An answer that is not JSON is only logged; processing continues with no parsed token.
        jToken = JToken.Parse(answer);
      }
      catch (JsonException ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "The answer of Exact Online to invoicing sales orders is not JSON: " + ex.Message, "itgeneor938", LoggingLevel.Warning, null, null, null, null, null, this.Name, fullQualifiedName);
      }
    }

    // Accepts both a "d" envelope and a bare object. If a "results" array is present, only its
    // first element is used.
    JToken jToken2 = jToken?["d"] ?? jToken;
    JArray jArray = jToken2?["results"] as JArray;
    if (jArray != null)
    {
      jToken2 = jArray.FirstOrDefault();
    }

    if (jToken2 is JObject jObject)
    {
      foreach (JProperty item in jObject.Properties())
      {
        JTokenType type = item.Value.Type;
        // Only scalar properties are copied, and only into keys that are missing or null, so
        // parameter values are kept. ProcessID is the exception and always overwrites when the
        // answer has a non-null value.
        bool flag = type == JTokenType.Object || type == JTokenType.Array || type == JTokenType.Null || type == JTokenType.Undefined;
        if (!flag && (!dictionary.TryGetValue(item.Name, out var value2) || value2 == null))
        {
          dictionary[item.Name] = ((JValue)item.Value).Value;
        }
      }

      if (jObject["ProcessID"] is JValue { Value: not null } jValue)
      {
        dictionary["ProcessID"] = jValue.Value;
      }
    }

    if (GetRowValue(dictionary, "ProcessID") == null)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online answered invoicing the sales orders '{dictionary["SalesOrderIDs"]}' without a ProcessID: {answer}", "itgeneor938", LoggingLevel.Warning, null, null, null, null, null, this.Name, fullQualifiedName);
    }

    object obj = GetRowValue(dictionary, "ID");
    // A missing ID or an empty GUID is replaced by ProcessID, or by a new GUID when ProcessID is
    // absent. A non-GUID ID string is kept as is.
    if (obj == null || (Guid.TryParse(obj.ToString(), out var result) && result == Guid.Empty))
    {
      dictionary["ID"] = GetRowValue(dictionary, "ProcessID") ?? Guid.NewGuid();
    }

    List<(string, Dictionary<string, object>)> rows = pendingPartitionRows;
    // Locks on the list instance itself, so concurrent inserts append their rows one at a time.
    lock (rows)
    {
      pendingPartitionRows.Add((partitionCode, dictionary));
    }
  }

  /// <summary>
  /// Throws instead of returning null, so callers can use the definition without a null check.
  /// </summary>
  private ObjectDefinition GetObjectDefinitionOrThrow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullQualifiedName)
  {
    ObjectDefinition objectDefinition = this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);
    if (objectDefinition == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneor939", "Can't find object '" + fullQualifiedName + "'.");
    }

    return objectDefinition;
  }
}
