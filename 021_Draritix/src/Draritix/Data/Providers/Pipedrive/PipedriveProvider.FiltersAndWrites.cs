namespace Draritix.Data.Providers.Pipedrive;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

/// <summary>
/// Pipedrive provider.
/// </summary>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
  {
  #region Internal methods
  /// <summary>
  /// Translates filters of the query into Pipedrive query string parameters.
  /// </summary>
  /// <remarks>
  /// Equality filters on forwarded columns are passed as is. Range filters on
  /// <c>update_time</c> are mapped to <c>updated_since</c> and <c>updated_until</c>,
  /// and an equality filter on <c>id</c> is mapped to <c>ids</c>, each when the
  /// endpoint supports it. Every parameter is added at most once.
  /// </remarks>
  /// <param name="context">The query context.</param>
  /// <param name="queryParameters">The list to add the query string parameters to.</param>
  private void BuildFilterQueryParameters(EndpointQueryContext context, List<string> queryParameters)
    {
    EndpointDefinition endpoint = context.Endpoint;

    // Filters combined with OR are never turned into parameters, because narrowing the server
    // answer by one branch would drop rows that match another branch.
    if (context.Query == null || !context.Query.HasAnyFilter || !context.Query.AreAllFiltersAnd)
        {
        return;
        }

    // Each query string parameter is claimed here at most once. The claim comes last in each
    // condition, so a name is only taken when every other check has passed.
    HashSet<string> usedParameters = new(StringComparer.Ordinal);

    foreach (SimpleFilter filter in context.Query.GetAllFilters())
        {
        string? columnName = filter.Field?.Name;

        if (columnName == null)
            {
            continue;
            }

        if (filter.CompareOperator == CompareOperator.Equals
            && endpoint.ForwardedFilters != null
            && endpoint.ForwardedFilters.Contains(columnName, StringComparer.OrdinalIgnoreCase)
            && usedParameters.Add(columnName))
            {
            string? filterValue = FormatFilterValue(context.State, context.Options, filter.Value);

            if (filterValue != null)
                {
                // The parameter name is the column name in lower case. The name stays claimed even
                // when the value formats to null, so a later equality filter on the same column is
                // not sent either.
                queryParameters.Add(columnName.ToLowerInvariant() + "=" + Uri.EscapeDataString(filterValue));
                }

            continue;
            }

        if (string.Equals(columnName, "update_time", StringComparison.OrdinalIgnoreCase)
            && filter.Value is DateTime updateTime)
            {
            // The lower bound is sent only for endpoints with paging and the upper bound only for
            // endpoints with filtering. A second bound of the same direction is not sent.
            if (endpoint.SupportsPaging
                && (filter.CompareOperator == CompareOperator.MoreThanOrEqual || filter.CompareOperator == CompareOperator.MoreThan)
                && usedParameters.Add("updated_since"))
                {
                // A value of unspecified kind is read as UTC. Local and UTC values keep their
                // kind.
                queryParameters.Add("updated_since=" + Uri.EscapeDataString(JsonHelper.FormatDate(DateTime.SpecifyKind(updateTime, updateTime.Kind == DateTimeKind.Unspecified ? DateTimeKind.Utc : updateTime.Kind))));
                continue;
                }

            if (endpoint.SupportsFiltering
                && (filter.CompareOperator == CompareOperator.LessThan || filter.CompareOperator == CompareOperator.LessThanOrEqual)
                && usedParameters.Add("updated_until"))
                {
                // "<=" and "<" share one parameter that differs by one second. For example, "<=
                // 10:00:00" is sent as 10:00:01 and "< 10:00:00" as 10:00:00.
                DateTime updatedUntil = filter.CompareOperator == CompareOperator.LessThanOrEqual
                    ? updateTime.AddSeconds(1d)
                    : updateTime;

                queryParameters.Add("updated_until=" + Uri.EscapeDataString(JsonHelper.FormatDate(DateTime.SpecifyKind(updatedUntil, updatedUntil.Kind == DateTimeKind.Unspecified ? DateTimeKind.Utc : updatedUntil.Kind))));
                }

            // Other operators on update_time, and bounds that were already sent, produce no
            // parameter. The continue also keeps them from reaching the id check below.
            continue;
            }

        if (string.Equals(columnName, "id", StringComparison.OrdinalIgnoreCase)
            && endpoint.SupportsSorting
            && filter.CompareOperator == CompareOperator.Equals
            && usedParameters.Add("ids"))
            {
            string? ids = FormatFilterValue(context.State, context.Options, filter.Value);

            if (ids != null)
                {
                queryParameters.Add("ids=" + Uri.EscapeDataString(ids));
                }
            }
        }
    }

  /// <summary>
  /// Formats a filter value as text for a query string parameter.
  /// </summary>
  private static string? FormatFilterValue(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
    if (value == null)
        {
        return null;
        }

    if (value is bool booleanValue)
        {
        return booleanValue ? "true" : "false";
        }

    if (value is DateTime dateTimeValue)
        {
        // Unlike the update_time bounds above, the kind of the value is passed through unchanged.
        return JsonHelper.FormatDate(dateTimeValue);
        }

    return DataBasicUtility.ConvertToString(owner, executionOptions, value);
    }

  /// <summary>
  /// Determines the URL of the next page from the cursor or the pagination
  /// details of an answer; returns <see langword="null"/> when there are no more pages.
  /// </summary>
  private static string? GetNextPageUrl(string firstUrl, JsonNode? answer)
    {
    // A cursor takes precedence over offset paging. Both are applied to the first URL, so the
    // parameter is replaced rather than appended again.
    string? nextCursor = JsonHelper.ToPlainString(JsonHelper.GetNodeAtPath(answer, "additional_data.next_cursor"));

    if (!string.IsNullOrEmpty(nextCursor))
        {
        return SetUrlParameter(firstUrl, "cursor", nextCursor);
        }

    JsonNode? pagination = JsonHelper.GetNodeAtPath(answer, "additional_data.pagination");

    // The flag is compared as the text "true", so a missing flag ends paging.
    if (JsonHelper.GetPropertyText(pagination, "more_items_in_collection") == "true")
        {
        string? nextStart = JsonHelper.GetPropertyText(pagination, "next_start");

        if (nextStart != null)
            {
            return SetUrlParameter(firstUrl, "start", nextStart);
            }
        }

    return null;
    }

  /// <summary>
  /// Replaces or adds a query string parameter of a URL.
  /// </summary>
  private static string SetUrlParameter(string url, string name, string value)
    {
    // The match is case-sensitive and must start at "?" or "&", so "xstart=" is left alone. For
    // example, "/deals?start=0&limit=100" becomes "/deals?limit=100", then
    // "/deals?limit=100&start=100". Likewise "/deals?start=0" is trimmed to "/deals" and becomes
    // "/deals?start=100".
    string urlWithoutParameter = Regex.Replace(url, "([?&])" + Regex.Escape(name) + "=[^&]*&?", "$1").TrimEnd('&', '?');

    return urlWithoutParameter + (urlWithoutParameter.Contains('?') ? "&" : "?") + name + "=" + Uri.EscapeDataString(value);
    }

  /// <summary>
  /// Adds missing function parameters to a record, adds the labels of the
  /// custom fields and flattens nested values.
  /// </summary>
  private JsonObject NormalizeRecord(EndpointQueryContext context, JsonObject record)
    {
    EndpointDefinition endpoint = context.Endpoint;

    if (endpoint.Parameters != null)
        {
        foreach (TableFunctionParameter parameter in endpoint.Parameters)
            {
            if (!record.ContainsKey(parameter.Name))
                {
                // A function parameter is copied in only when the answer lacks that key, so a
                // value sent by the API wins.
                record[parameter.Name] = JsonHelper.ToJsonNode(context.Parameters?.GetValueOrDefault(context.State, context.Options, parameter.Name));
                }
            }
        }

    // Version 2 keeps custom fields under custom_fields. Version 1 has them on the record itself.
    JsonObject? customFields = endpoint.Version == 2
        ? record["custom_fields"] as JsonObject
        : record;

    if (endpoint.Columns != null && customFields != null)
        {
        this.MapLabelledFields(endpoint, record, customFields);
        }

    // This enumerates a copy so entries of the record can be reassigned during the loop.
    // custom_fields and __labels are skipped so they stay as objects, not partly stringified.
    foreach (KeyValuePair<string, JsonNode?> property in record.ToList())
        {
        if (property.Key != "custom_fields" && property.Key != "__labels")
            {
            record[property.Key] = NormalizeNode(property.Value, 0, endpoint.Version);
            }
        }

    return record;
    }

  /// <summary>
  /// Flattens arrays to text, nested objects beyond the first level to JSON
  /// text and, for version 1, date-time texts to ISO 8601 in UTC.
  /// </summary>
  private static JsonNode? NormalizeNode(JsonNode? node, int depth, int version)
    {
    // Arrays are flattened at every depth. For example, [1,2,3] becomes "1,2,3".
    if (node is JsonArray array)
        {
        return JsonValue.Create(JoinArrayValues(array));
        }

    if (node is JsonObject nestedObject)
        {
        // A first-level object stays an object, but its nested objects become JSON text.
        if (depth >= 1)
            {
            return JsonValue.Create(JsonHelper.ToJsonText(nestedObject));
            }

        foreach (KeyValuePair<string, JsonNode?> property in nestedObject.ToList())
            {
            // The child is cloned because it still belongs to this object, and a node that has a
            // parent cannot be assigned to another place.
            nestedObject[property.Key] = NormalizeNode(property.Value?.DeepClone(), depth + 1, version);
            }

        return nestedObject;
        }

    if (node is JsonValue value && version == 1)
        {
        string? text = JsonHelper.ToPlainString(value);

        if (text != null && DateTimeTextPattern.IsMatch(text))
            {
            // The space between date and time becomes "T" and a "Z" is appended, so the text reads
            // as UTC.
            return JsonValue.Create(text.Replace(' ', 'T') + "Z");
            }
        }

    // A clone is returned because the caller assigns the result while the original node is still
    // attached.
    return node?.DeepClone();
    }

  /// <summary>
  /// Joins an array of plain values with commas; other arrays become JSON text.
  /// </summary>
  private static string? JoinArrayValues(JsonArray array)
    {
    if (array.All(JsonHelper.IsJsonValue))
        {
        // Null elements join as empty text. For example, [1,null,3] gives "1,,3".
        return string.Join(",", array.Select(JsonHelper.ToPlainString));
        }

    return JsonHelper.ToJsonText(array);
    }

  /// <summary>
  /// Collects the labels of option custom fields in <c>__labels</c> and
  /// normalizes the values of the custom fields.
  /// </summary>
  private void MapLabelledFields(EndpointDefinition endpoint, JsonObject record, JsonObject customFields)
    {
    JsonObject labels = new();

    foreach (ColumnMapping column in endpoint.Columns ?? Array.Empty<ColumnMapping>())
        {
        if (!customFields.TryGetPropertyValue(column.SourceName, out JsonNode? value) || value == null)
            {
            continue;
            }

        switch (column.SourceType)
            {
            case "enum":
            case "set":
                {
                OptionLabelMap labelMap = new OptionLabelMap();

                List<string> optionValues;

                if (value is JsonArray valueArray)
                    {
                    // Elements without plain text, such as nulls, are dropped.
                    optionValues = valueArray.Select(JsonHelper.ToPlainString).OfType<string>().ToList();
                    }
                else
                    {
                    string? valueText = JsonHelper.ToPlainString(value);

                    optionValues = valueText == null
                        ? new List<string>()
                        : valueText.Split(',').Select(option => option.Trim()).ToList();
                    }

                if (this.customFieldOptionLabels.TryGetValue(column.SourceName, out labelMap.optionLabels))
                    {
                    // A label entry exists only for fields with a known option map. For example,
                    // options 3 and 5 give "label of 3, label of 5".
                    labels[column.SourceName] = string.Join(", ", optionValues.Select(labelMap.GetOptionLabel));
                    }

                // Only array values are rewritten. A text value is kept exactly as received.
                if (value is not JsonArray)
                    {
                    continue;
                    }

                customFields[column.SourceName] = string.Join(",", optionValues);
                continue;
                }

            case "time":
            case "monetary":
            case "daterange":
            case "timerange":
            case "address":
                if (value is JsonObject)
                    {
                    continue;
                    }

                // A scalar of a composite type is wrapped as {"value": ...}, so the column always
                // receives an object. It is cloned because the original is still attached to
                // customFields.
                customFields[column.SourceName] = new JsonObject { ["value"] = value.DeepClone() };
                continue;
            }

        // Only types not handled above reach this point. Their objects and arrays become JSON
        // text.
        if (value is JsonObject || value is JsonArray)
            {
            customFields[column.SourceName] = JsonHelper.ToJsonText(value);
            }
        }

    // __labels is always set, and stays an empty object when no option field had labels.
    record["__labels"] = labels;
    }

  protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>>? clientSideFilters, out string[] serviceUrls)
    {
    // Only pre-process objects defined by the Pipedrive provider; for any other object
    // fall back to the standard OData provider behaviour.
    if (!(objectDefinition.Tag is EndpointDefinition))
        {
        base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
        return;
        }

    if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
        {
        // When filters are combined with OR, the dictionary stays empty.
        clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

        if (queryObject.AreAllFiltersAnd)
            {
            foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                {
                GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                }
            }
        }
    else
        {
        clientSideFilters = null;
        }

    // A single request URL is used, whatever the filters are.
    serviceUrls = [baseServiceUrl];
    }

  protected override string? GetUrlForCount(string baseUrl, string filterQueryParameter)
    {
    // Pipedrive exposes a cheap aggregate endpoint for deal counts:
    // GET /v1/deals/summary returns { "data": { "total_count": N } }
    // without fetching a single record.
    // Only applicable when there is no filter (the endpoint does not support filtering).
    if (string.IsNullOrEmpty(filterQueryParameter)
        && string.Equals(baseUrl, "/deals", StringComparison.Ordinal))
        {
        return "/v1/deals/summary";
        }

    return null;
    }

  protected override string AcceptHeaderForCount => "application/json";

  protected override long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
    {
    JsonNode? json = JsonHelper.TryParseJson(answer);

    // Summary endpoint returns { "data": { "total_count": N } }.
    JsonNode? totalCountNode = JsonHelper.GetNodeAtPath(json, "data.total_count");

    // A missing or non-integer total gives null.
    if (totalCountNode != null
        && long.TryParse(
               JsonHelper.ToPlainString(totalCountNode),
               NumberStyles.Integer,
               CultureInfo.InvariantCulture,
               out long totalCountValue))
        {
        return totalCountValue;
        }

    return null;
    }

  /// <summary>
  /// Extracts the value of an equality filter on the given metadata column
  /// when all filters are combined with AND. Returns <see langword="null"/>
  /// when no such filter is present.
  /// </summary>
  internal static string? FindFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, string metadataColumnName)
    {
    if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
        {
        return null;
        }

    foreach (SimpleFilter filter in queryObject.GetAllFilters())
        {
        if (filter.CompareOperator != CompareOperator.Equals)
            {
            continue;
            }

        // The first equality filter on the column wins. The column name is compared without case.
        if (string.Equals(filter.Field?.Name, metadataColumnName, StringComparison.OrdinalIgnoreCase))
            {
            return DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value);
            }
        }

    return null;
    }

  /// <summary>
  /// Returns the translation of a key.
  /// </summary>
  internal static string? TranslateKey(GlobalState owner, ExecutionOptions executionOptions, string key)
    => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);

  /// <summary>
  /// Gets the code of the custom field whose option labels contain the given key.
  /// </summary>
  internal string? FindLabelGroup(string? keyFieldName)
    {
    if (keyFieldName == null)
        {
        return null;
        }

    // When several fields contain the same option key, the first one in enumeration order is
    // returned.
    foreach (KeyValuePair<string, Dictionary<string, string>> objectMap in this.customFieldOptionLabels)
        {
        if (objectMap.Value.ContainsKey(keyFieldName))
            {
            return objectMap.Key;
            }
        }

    return null;
    }
  #endregion Internal methods

  #region Private methods
  /// <summary>
  /// Builds an <see cref="EntityRequestContext"/> for an insert or update on an object
  /// of this provider. Returns <see langword="null"/> for other objects, in which case
  /// the caller falls back to the standard behaviour.
  /// </summary>
  private EntityRequestContext? CreateWriteContext(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject? queryObject,
      ParameterList? parameters)
    {
    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    ObjectDefinition objectDefinition =
        this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

    // A missing object definition also gives null here.
    if (objectDefinition?.Tag is not EndpointDefinition endpoint)
        {
        return null;
        }

    return new EntityRequestContext(this, owner, executionOptions, sqlExecutionStep, endpoint,
                                    objectDefinition, queryObject, parameters);
    }

  /// <summary>Builds the JSON body of an insert or update.</summary>
  private JsonObject BuildWritePayload(EntityRequestContext context, bool allowSkip)
    {
    JsonObject body = new();

    if (context.Parameters == null)
        {
        return body;
        }

    DatabaseColumnDefinitionCollection columns = context.ObjectSchema.GetFields(context.Globals, context.Options, context.Step);

    foreach (Parameter parameter in context.Parameters)
        {
        DatabaseColumn? column = columns.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            context.Globals, context.Options, parameter.Name, true);

        // Parameters without a JSON column, or whose column has no CustomFieldKind tag, are
        // ignored without error.
        if (column is not JsonDatabaseColumnDefinition jsonColumn)
            {
            continue;
            }

        if (column.Tag is not CustomFieldKind kind)
            {
            continue;
            }

        // A column that cannot be written is accepted only when its value feeds the URL. Otherwise
        // the write is rejected.
        if (kind == CustomFieldKind.ReadOnly
            || string.IsNullOrEmpty(jsonColumn.UpdatePath))
            {
            if (!IsUrlPlaceholderPresent(context, parameter.Name))
                {
                throw context.CreateValidationError("fenladex_ppd_column_not_writable_par2",
                    new object[] { parameter.Name, context.Endpoint.TableName });
                }

            // Parameter feeds the URL, not the request body.
            continue;
            }

        // Deleting through an update is not allowed on version 2 endpoints.
        if (allowSkip
            && string.Equals(parameter.Name, "is_deleted", StringComparison.OrdinalIgnoreCase)
            && context.Endpoint.Version == 2)
            {
            throw context.CreateValidationError("fenladex_ppd_delete_through_update_par1",
                new object[] { context.Endpoint.TableName });
            }

        object? parameterValue = parameter.Value;

        // Date-only fields must be written as a date, not as a date+time.
        if (parameterValue is DateTime dateTimeValue
            && (kind == CustomFieldKind.Date
                || IsDateColumn(context, jsonColumn.UpdatePath)))
            {
            // The time of day is dropped. For example, a value at 13:45 on some day is written as
            // that day in "yyyy-MM-dd" form.
            parameterValue = dateTimeValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }

        JsonNode? value;

        switch (kind)
            {
            case CustomFieldKind.NumericList:
                value = ToNumericArray(parameterValue);
                break;

            case CustomFieldKind.OptionList:
                value = ToStringArray(parameterValue);
                break;

            case CustomFieldKind.ObjectValue:
                value = ToJsonNode(parameterValue);
                break;

            case CustomFieldKind.CustomField:
                value = this.GetWriteValue(context, jsonColumn.UpdatePath, parameterValue);
                break;

            default:
                value = JsonHelper.ToJsonNode(parameterValue);
                break;
            }

        // The update path can be dotted. For example, "custom_fields.<code>" places the value
        // inside a custom_fields object.
        SetNestedValue(body, jsonColumn.UpdatePath, value);
        }

    return body;
    }

  /// <summary>
  /// Parses a string parameter into a <see cref="JsonNode"/> when it holds a JSON object or array,
  /// rather than treating it as a scalar text value.
  /// </summary>
  private static JsonNode? ToJsonNode(object? value)
    {
    if (value is string text && !string.IsNullOrWhiteSpace(text))
        {
        string trimmed = text.TrimStart();

        if (trimmed.StartsWith("{", StringComparison.Ordinal) || trimmed.StartsWith("[", StringComparison.Ordinal))
            {
            // The whole text is parsed. Text that starts with "{" or "[" but is not valid JSON
            // throws instead of being sent as plain text.
            return JsonNode.Parse(text);
            }
        }

    return JsonHelper.ToJsonNode(value);
    }

  /// <summary>
  /// Is this parameter consumed through the URL (function parameters, path templates)
  /// instead of being written into the request body?
  /// </summary>
  private static bool IsUrlPlaceholderPresent(EntityRequestContext context, string columnName)
    {
    // The path token is lower case and matched case-sensitively, so URL templates must use the
    // lower-case name.
    string pathToken = "{" + columnName.ToLowerInvariant() + "}";

    if (context.Endpoint.Parameters != null
        && context.Endpoint.Parameters.Any(p => string.Equals(p.Name, columnName, StringComparison.OrdinalIgnoreCase)))
        {
        return true;
        }

    // Item2 of each mapping is the path template, as deconstructed in the insert and update
    // methods.
    return context.Endpoint.InsertMapping?.Item2.Contains(pathToken, StringComparison.Ordinal) == true
           || context.Endpoint.UpdateMapping?.Item2.Contains(pathToken, StringComparison.Ordinal) == true
           || context.Endpoint.DeleteMapping?.Item2.Contains(pathToken, StringComparison.Ordinal) == true;
    }

  /// <summary>
  /// Converts the value of a custom field; values of a set become a numeric array.
  /// </summary>
  private JsonNode? GetWriteValue(EntityRequestContext context, string updatePath, object? value)
    {
    // A custom field code is taken as the 40-character segment of the path. When there is none,
    // the whole path is the code.
    string code = updatePath.Split('.').FirstOrDefault(segment => segment.Length == 40) ?? updatePath;

    ColumnMapping? column = context.Endpoint.Columns?.FirstOrDefault(c => string.Equals(c.SourceName, code, StringComparison.Ordinal));

    if (column?.SourceType == "set")
        {
        JsonArray? values = ToNumericArray(value);

        // An empty list is written as null instead of [].
        if (values != null && values.Count != 0)
            {
            return values;
            }

        return null;
        }

    return JsonHelper.ToJsonNode(value);
    }

  /// <summary>
  /// Is the custom field written through this path a date or a date range?
  /// </summary>
  private static bool IsDateColumn(EntityRequestContext context, string updatePath)
    {
    string code = updatePath.Split('.').FirstOrDefault(segment => segment.Length == 40) ?? updatePath;

    string? sourceType = context.Endpoint.Columns?.FirstOrDefault(c => string.Equals(c.SourceName, code, StringComparison.Ordinal))?.SourceType;

    return sourceType == "date" || sourceType == "daterange";
    }

  /// <summary>
  /// Splits a comma-separated value into an array with numbers where possible.
  /// </summary>
  private static JsonArray? ToNumericArray(object? value)
    {
    if (value == null)
        {
        return null;
        }

    string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

    JsonArray values = new();

    foreach (string item in text.Split(',').Select(item => item.Trim()).Where(item => item.Length > 0))
        {
        // Numbers use the invariant culture. For example, "1, abc, 2.5" gives [1,"abc",2.5]. Empty
        // items are skipped, so "" gives an empty array, not null.
        values.Add(decimal.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number)
            ? JsonValue.Create(number)
            : JsonValue.Create(item));
        }

    return values;
    }

  /// <summary>
  /// Splits a comma-separated value into an array of texts.
  /// </summary>
  private static JsonArray? ToStringArray(object? value)
    {
    if (value == null)
        {
        return null;
        }

    string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

    JsonArray values = new();

    foreach (string item in text.Split(',').Select(item => item.Trim()).Where(item => item.Length > 0))
        {
        values.Add(JsonValue.Create(item));
        }

    return values;
    }

  /// <summary>
  /// Sets a value at a dotted path, creating the intermediate objects.
  /// </summary>
  private static void SetNestedValue(JsonObject target, string path, JsonNode? value)
    {
    string[] segments = path.Split('.');

    JsonObject current = target;

    for (int index = 0; index < segments.Length - 1; index++)
        {
        // A missing or non-object intermediate value is replaced by a new object. The last segment
        // always overwrites.
        if (current[segments[index]] is not JsonObject child)
            {
            child = new JsonObject();
            current[segments[index]] = child;
            }

        current = child;
        }

    current[segments[segments.Length - 1]] = value;
    }

  /// <summary>
  /// Gets the identification of the record in an answer, as a number where possible.
  /// </summary>
  private static object? GetRecordId(JsonNode? answer)
    {
    JsonNode? data = answer?["data"];

    // When data is an array, only its first record is used.
    if (data is JsonArray dataArray && dataArray.Count > 0)
        {
        data = dataArray[0];
        }

    // The id is looked up in the order id, uuid, field_code. A numeric text is returned as a long,
    // for example "42" becomes 42.
    string? id = JsonHelper.GetPropertyText(data, "id")
                 ?? JsonHelper.GetPropertyText(data, "uuid")
                 ?? JsonHelper.GetPropertyText(data, "field_code");

    if (id != null && long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out long numericId))
        {
        return numericId;
        }

    return id;
    }

  protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList parameters, object identifiedBy, object attachTo)
    {
    EntityRequestContext? context = this.CreateWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters);

    if (context == null)
        {
        return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
        }

    if (context.Endpoint.InsertMapping is not (string insertMethod, string insertPath))
        {
        throw context.CreateValidationError("fenladex_ppd_insert_not_supported_par1", new object[] { context.Endpoint.TableName });
        }

    // Endpoints that explode options send an options array, and no record id is returned for them.
    JsonNode? payload = context.Endpoint.Explode == "options"
        ? BuildOptionsArray(context, false)
        : this.BuildWritePayload(context, false);

    JsonNode? answer = context.SendRequest(insertMethod, context.BuildUrl(insertPath), payload);

    return (ActionResultStatus.Successful,
            new InsertResponse(context.Endpoint.Explode == "options" ? null : GetRecordId(answer),
                               1L,
                               answer == null ? null : JsonHelper.ToJsonText(answer)));
    }

  protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string partition)
    {
    EntityRequestContext? context = this.CreateWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters);

    if (context == null)
        {
        return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
        }

    if (context.Endpoint.UpdateMapping is not (string updateMethod, string updatePath))
        {
        throw context.CreateValidationError("fenladex_ppd_update_not_supported_par1", new object[] { context.Endpoint.TableName });
        }

    JsonNode? payload = context.Endpoint.Explode == "options"
        ? BuildOptionsArray(context, true)
        : this.BuildWritePayload(context, true);

    // An update with nothing to write sends no request and still reports one row.
    if (payload is JsonObject emptyPayload && emptyPayload.Count == 0)
        {
        return (ActionResultStatus.Successful, 1L);
        }

    if (payload is JsonObject objectPayload && HasNestedObjectValues(objectPayload))
        {
        this.ApplyFieldMetadata(context, context.BuildUrl(updatePath), objectPayload);
        }

    context.SendRequest(updateMethod, context.BuildUrl(updatePath), payload);

    return (ActionResultStatus.Successful, 1L);
    }

  /// <summary>
  /// Does the payload hold an object value, other than custom fields without nested objects?
  /// </summary>
  private static bool HasNestedObjectValues(JsonObject payload)
    {
    foreach (KeyValuePair<string, JsonNode?> property in payload)
        {
        if (property.Value is JsonObject nestedObject)
            {
            // custom_fields counts as nested only when one of its fields holds an object.
            if (property.Key == "custom_fields"
                && !nestedObject.Any(customField => customField.Value is JsonObject))
                {
                continue;
                }

            return true;
            }
        }

    return false;
    }
  #endregion Private methods
  }
