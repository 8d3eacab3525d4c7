/*
 * Carries out insert, update and delete statements against the Nextcloud service and flattens
 * reaction data into result rows. Each write looks up the object definition for the entity and
 * dispatches on its tag. NextcloudTableTag goes to the InsertEntry, UpdateFile and DeleteResource
 * methods. QueryActionTag goes to requests on GetNotesUrl, with a body built from content,
 * category and favorite. ItemRouteTag goes to route-based requests. Anything else falls back to
 * the base provider. Every request sent here turns user caching off and passes an explicit HTTP
 * method to Http.HttpWorker.Post. Item keys come from exactly one filter on the primary key field.
 */
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Basics;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Data.Providers.Nextcloud;

/// <summary>
/// Nextcloud provider.
/// </summary>
public partial class NextcloudProvider:
  SwaggerHttpProvider,
  IFileManagementProvider,
  IFileManagementWebAddressProvider
{
  /// <summary>
  /// Turns an object of reaction name to actor array into one row per actor and returns the sum of
  /// the row counts from AddRowsFromObject. For example, {"like":[{"id":"a"},{"id":"b"}]} makes two
  /// calls, the first with {"id":"a","reaction":"like"}.
  /// </summary>
  private long ProcessReactionArrays(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    JToken token,
    List<JsonWalkInfo> allFieldTypes,
    List<NamedArray> rows,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList? parameters,
    AdditionalResultInformation additionalResultInformation,
    string path,
    string parentPath,
    HashSet<string> selectFields,
    string partition,
    NamedArrayPool namedArrayPool)
  {
    // Any token that is not an object, null included, gives no rows.
    if (token is not JObject reactions)
    {
      return 0L;
    }

    var rowCount = 0L;

    // Properties whose value is not an array are skipped, and so are array entries that are not
    // objects.
    foreach (var reaction in reactions.Properties())
    {
      if (reaction.Value is JArray actors)
      {
        foreach (var actor in actors)
        {
          if (actor is JObject actorObject)
          {
            // The actor is cloned so that adding "reaction" leaves the source token untouched; an
            // existing "reaction" field on the actor is overwritten.
            var row = (JObject)actorObject.DeepClone();

            row["reaction"] = reaction.Name;

            rowCount += AddRowsFromObject(owner, executionOptions, sqlExecutionStep, row, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters, additionalResultInformation, path, parentPath, selectFields, partition, namedArrayPool);
          }
        }
      }
    }

    return rowCount;
  }

  protected override string GetResultCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition? objectDefinition, string? partitionCode, string? dataContainerId, string? prefix, string? postfix, string? fullQualifiedNameOverrule, string? originalAbsoluteUrl, bool eatIdenticalPrefixes)
  {
    // Null is passed in place of objectDefinition and fullQualifiedNameOverrule, so the values the
    // caller gave for those two play no part in the id.
    return base.GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, null, partitionCode, dataContainerId, prefix, postfix, null, originalAbsoluteUrl, eatIdenticalPrefixes);
  }

  /// <summary>
  /// Builds the item address from the base URL and the single primary-key filter value, and returns
  /// that value too so that callers can report it. For example, url "api/users" with key "a b"
  /// gives ("api/users/a%20b?format=json", "a b").
  /// </summary>
  private (string modifiedUrl, string identifier) BuildItemUrlWithKey(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string url)
  {
    // Only the filter's field name is compared with PrimaryKeyField, using the column-name
    // comparer.
    var simpleFilters
      = queryObject
        .GetAllFilters()
        .Where(e => SqlUtility.ColumnNameComparer.Equals(e.Field?.Name, objectDefinition.PrimaryKeyField))
        .ToArray();

    // No key filter means no item can be addressed, so the statement is rejected.
    if (Equals(simpleFilters.Length, 0))
    {
      throw new ValidationException(owner, executionOptions, "itgenodr034", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr011_user_message"));
    }

    // More than one key filter is rejected rather than choosing one.
    if (simpleFilters.Length > 1)
    {
      throw new ValidationException(owner, executionOptions, "itgenodr040", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr018_user_message"));
    }

    var identifier = $"{simpleFilters[0].Value}";

    // The appended "?format=json" query is relied on later in UpdateReturningMessage, which splits
    // the URL at '?' to insert the enable or disable segment.
    var result = url + "/" + Uri.EscapeDataString(identifier) + "?format=json";

    return (result, identifier);
  }

  protected override (string, string?) GetUpdateUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
  {
    // Item routes address a single item by key; other tags keep the base provider's URL building.
    if (objectDefinition.Tag is ItemRouteTag)
    {
      return BuildItemUrlWithKey(owner, executionOptions, objectDefinition, queryObject, serviceBaseUrl);
    }

    return base.GetUpdateUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, serviceBaseUrl);
  }

  protected override string GetDeleteUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
  {
    if (objectDefinition.Tag is ItemRouteTag)
    {
      // Only the URL is needed for a delete; the identifier is dropped.
      return BuildItemUrlWithKey(owner, executionOptions, objectDefinition, queryObject, serviceBaseUrl).Item1;
    }

    return base.GetDeleteUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, serviceBaseUrl);
  }

  /// <summary>
  /// Dispatches a delete by the tag of the entity's object definition. The checks run in this
  /// order: table resources, then note-style items, then item routes. An object definition that is
  /// not found, or one that matches none of these, goes to the base provider.
  /// </summary>
  protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
  {
    var entity = entityFields.GetFullQualifiedName(owner, executionOptions);

    var dataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    var objectDefinition = dataContainer.GetObjectDefinitionByName(
      owner, executionOptions, sqlExecutionStep, entity);

    if (objectDefinition?.Tag is NextcloudTableTag)
    {
      return DeleteResource(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, allowRetryOnConnectionLoss, partitionCode);
    }

    if (objectDefinition?.Tag is QueryActionTag)
    {
      return DeleteItemByKey(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, allowRetryOnConnectionLoss, partitionCode);
    }

    // The item-route path needs an OData object definition with an ItemRouteTag and a delete URL;
    // if any of these is lacking, the base provider handles the delete.
    if (objectDefinition is not ODataObjectDefinition oDataObjectDefinition || objectDefinition.Tag is not ItemRouteTag || string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForDelete))
    {
      return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
    }

    var url = GetDeleteUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, oDataObjectDefinition.ServiceUrlForDelete);

    // The two trailing nulls are passed as-is; the row count is not read back from this call.
    DeleteDataOnePartition(
      owner, executionOptions, sqlExecutionStep, url, objectDefinition, queryObject, allowRetryOnConnectionLoss, partitionCode, null, null
    );

    // One affected row is reported whenever DeleteDataOnePartition returns.
    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Returns the first parameter whose name matches columnName under the column-name comparer,
  /// formatted as a string. A null parameter list, or one without that name, is rejected with the
  /// same user message as a missing key.
  /// </summary>
  private string GetParameterValue(GlobalState owner, ExecutionOptions executionOptions, string columnName, ParameterList? parameters)
  {
    var p = parameters?.FirstOrDefault(ap => SqlUtility.ColumnNameComparer.Equals(ap.Name, columnName));
    if (p == null)
    {
      throw new ValidationException(owner, executionOptions, "itgenodr035", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr011_user_message"));
    }

    return $"{p.Value}";
  }

  /// <summary>
  /// Sends one JSON property to a route built from the tag. The property is named by Description,
  /// or "value" if that is not set. For example, Alias "x/{0}/y" with routeValue "a b" and
  /// bodyValue "v" posts {"value":"v"} to "x/a%20b/y". Caching is switched off for the write.
  /// </summary>
  private (ActionResultStatus, long) PostMembershipChange(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    ItemRouteTag routeTag,
    string httpMethod,
    string routeValue,
    string bodyValue,
    bool allowRetryOnConnectionLoss,
    string partitionCode)
  {
    // A missing Alias template is a configuration error rather than a user error. The escaped
    // route value fills placeholder {0}.
    var uriRoute = string.Format(CultureInfo.InvariantCulture, routeTag.Alias ?? throw new DraritixSystemException(owner, executionOptions, "itgenncl052", "Missing membership route template."), Uri.EscapeDataString(routeValue));

    var json = new Dictionary<string, object>
    {
      [routeTag.Description ?? "value"] = bodyValue
    };

    var serialized = JsonConvert.SerializeObject(json);

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    // Both out results are discarded, and one affected row is reported whatever the response body
    // holds.
    Http.HttpWorker.Post(
      owner,
      executionOptions,
      sqlExecutionStep,
      this,
      "WRITE",
      uriRoute,
      null,
      EncodingUtility.Utf8NoBom.GetBytes(
        serialized
      ),
      null,
      cacheSettings,
      objectDefinition,
      null, // odataErrorProcessingInstructions
      allowRetryOnConnectionLoss,
      null,
      out _,
      out _,
      "application/json",
      "application/json; charset=utf-8",
      true, // closeAfterReceipt
      false, // visibleInMonitoring
      partitionCode, // partition
      httpMethod, // httpMethodOverrule,
      null // httpHeaders
    );

    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Serializes only the content, category and favorite parameters that are present, so a request
  /// carries just the supplied fields. For example, content "x" with favorite true gives
  /// {"content":"x","favorite":true}. If none of them are present, or the list is null, the result
  /// is "{}".
  /// </summary>
  private string BuildPropertiesJson(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ParameterList? parameters)
  {
    var result = new Dictionary<string, object>();

    // Pairs of parameter name and JSON property name; the two are currently identical, but the
    // table lets them differ.
    var columnMetadata
      = new[]
        {
          ("content", "content"),
          ("category", "category"),
          ("favorite", "favorite")
        };

    for (var i = 0; i < columnMetadata.Length; i++)
    {
      var (columnName, jsonName) = columnMetadata[i];

      // If a name appears more than once, the first match wins; parameters outside these three are
      // ignored.
      var p = parameters?.FirstOrDefault(ap => SqlUtility.ColumnNameComparer.Equals(ap.Name, columnName));
      if (p is not null)
      {
        result[jsonName] = p.Value;
      }
    }

    return JsonConvert.SerializeObject(result);
  }

  /// <summary>
  /// Finds the primary key value in the same way as BuildItemUrlWithKey, with its own error codes.
  /// Exactly one filter on PrimaryKeyField is required.
  /// </summary>
  private string GetPrimaryKeyValue(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    var simpleFilters
      = queryObject
        .GetAllFilters()
        .Where(e => SqlUtility.ColumnNameComparer.Equals(e.Field?.Name, objectDefinition.PrimaryKeyField))
        .ToArray();

    if (Equals(simpleFilters.Length, 0))
    {
      throw new ValidationException(owner, executionOptions, "itgenodr036", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr011_user_message"));
    }

    if (simpleFilters.Length > 1)
    {
      throw new ValidationException(owner, executionOptions, "itgenodr041", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr018_user_message"));
    }

    return $"{simpleFilters[0].Value}";
  }

  /// <summary>
  /// Creates a note-style item by POSTing the properties JSON to the notes collection URL.
  /// </summary>
  private (ActionResultStatus, InsertResponse) PostNewItem(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    bool allowRetryOnConnectionLoss,
    ParameterList? parameters,
    string partitionCode)
  {
    var parameter = BuildPropertiesJson(owner, executionOptions, parameters);

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    Http.HttpWorker.Post(
      owner,
      executionOptions,
      sqlExecutionStep,
      this,
      "WRITE",
      GetNotesUrl(),
      null,
      EncodingUtility.Utf8NoBom.GetBytes(
        parameter
      ),
      null,
      cacheSettings,
      objectDefinition,
      null, // odataErrorProcessingInstructions
      allowRetryOnConnectionLoss,
      null,
      out _,
      out _,
      "application/json",
      "application/json; charset=utf-8",
      true, // closeAfterReceipt
      false, // visibleInMonitoring
      partitionCode,
      "POST", // httpMethodOverrule,
      null // httpHeaders
    );

    // No generated key is read from the response, so the insert response carries only the count of
    // one.
    return (ActionResultStatus.Successful, new InsertResponse(null, 1, null));
  }

  /// <summary>
  /// Replaces an item's properties with a PUT to the notes URL plus the escaped key. Only content,
  /// category and favorite are sent.
  /// </summary>
  private (ActionResultStatus, long) PutItemProperties(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList? parameters,
    string partition)
  {
    var primaryKeyValue = GetPrimaryKeyValue(owner, executionOptions, objectDefinition, queryObject);

    var parameter = BuildPropertiesJson(owner, executionOptions, parameters);

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    // Retry on connection loss is always requested here, since the method has no parameter for it.
    Http.HttpWorker.Post(
      owner,
      executionOptions,
      sqlExecutionStep,
      this,
      "WRITE",
      GetNotesUrl() + "/" + Uri.EscapeDataString(primaryKeyValue),
      null,
      EncodingUtility.Utf8NoBom.GetBytes(
        parameter
      ),
      null,
      cacheSettings,
      objectDefinition,
      null, // odataErrorProcessingInstructions
      true,
      null,
      out _,
      out _,
      "application/json",
      "application/json; charset=utf-8",
      true, // closeAfterReceipt
      false, // visibleInMonitoring
      partition,
      "PUT", // httpMethodOverrule,
      null // httpHeaders
    );

    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Deletes a note-style item with a DELETE to the notes URL plus the escaped key, sending no body
  /// and no request content type.
  /// </summary>
  private (ActionResultStatus, long) DeleteItemByKey(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    bool allowRetryOnConnectionLoss,
    string partition)
  {
    var primaryKeyValue = GetPrimaryKeyValue(owner, executionOptions, objectDefinition, queryObject);

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    Http.HttpWorker.Post(
      owner,
      executionOptions,
      sqlExecutionStep,
      this,
      "WRITE",
      GetNotesUrl() + "/" + Uri.EscapeDataString(primaryKeyValue),
      null,
      null,
      null,
      cacheSettings,
      objectDefinition,
      null, // odataErrorProcessingInstructions
      allowRetryOnConnectionLoss,
      null,
      out _,
      out _,
      "application/json",
      null,
      true, // closeAfterReceipt
      false, // visibleInMonitoring
      partition,
      "DELETE", // httpMethodOverrule,
      null // httpHeaders
    );

    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Dispatches an insert by tag, in this order: table entries, note-style items, item routes that
  /// have an Alias template, then item routes with an insert URL. Every other case goes to the base
  /// provider. Each case except the base one derives the partition code from the object definition
  /// alone.
  /// </summary>
  protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList? parameters, object? identifiedBy = null, object? attachTo = null)
  {
    var entity = entityFields.GetFullQualifiedName(owner, executionOptions);

    var dataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    var objectDefinition = dataContainer.GetObjectDefinitionByName(
      owner, executionOptions, sqlExecutionStep, entity);

    if (objectDefinition?.Tag is NextcloudTableTag)
    {
      return InsertEntry(owner, executionOptions, sqlExecutionStep, objectDefinition, allowRetryOnConnectionLoss, parameters, GetPartitionCodeNotNull(null, objectDefinition));
    }

    if (objectDefinition?.Tag is QueryActionTag)
    {
      return PostNewItem(owner, executionOptions, sqlExecutionStep, objectDefinition, allowRetryOnConnectionLoss, parameters, GetPartitionCodeNotNull(null, objectDefinition));
    }

    // An ItemRouteTag with an Alias is handled as a membership change and takes precedence over
    // ServiceUrlForInsert.
    var metadata = objectDefinition?.Tag as ItemRouteTag;

    if (metadata?.Alias is not null)
    {
      var routePartitionCode = GetPartitionCodeNotNull(null, objectDefinition);

      // The tag's Path names the parameter that fills the route, and Sort names the parameter that
      // supplies the body value. For example, with Path "g", Sort "u", parameters g="a" and u="b",
      // and no Description, the method POSTs {"value":"b"} to the Alias with "a" inserted.
      var (status, rowCount) = PostMembershipChange(owner, executionOptions, sqlExecutionStep, objectDefinition, metadata, "POST", GetParameterValue(owner, executionOptions, metadata.Path, parameters), GetParameterValue(owner, executionOptions, metadata.Sort, parameters), allowRetryOnConnectionLoss, routePartitionCode);

      return (status, new InsertResponse(null, rowCount, null));
    }

    // This point is reached only by item routes without an Alias; they also need an OData
    // definition and an insert URL.
    if (objectDefinition is not ODataObjectDefinition oDataObjectDefinition || objectDefinition.Tag is not ItemRouteTag || string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert))
    {
      return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
    }

    var fieldsForObject = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, entity);

    // A null parameter list cannot be turned into a request body, so it is treated as a system
    // error.
    var parameter = ParametersToPostJson(
      owner
      , executionOptions
      , sqlExecutionStep
      , objectDefinition
      , entity
      , entityFields
      , parameters ?? throw new DraritixSystemException(owner, executionOptions, "itgenncl053", "Missing parameters.")
      , fieldsForObject
    );

    var partitionCode = GetPartitionCodeNotNull(null, objectDefinition);

    var result
      = InsertDataOnePartition(
        owner, executionOptions, sqlExecutionStep, oDataObjectDefinition.ServiceUrlForInsert, objectDefinition, null, allowRetryOnConnectionLoss, partitionCode, parameter, "application/json; charset=utf-8", null, parameters);

    // The result of InsertDataOnePartition is passed back as the third part of the insert
    // response.
    return (ActionResultStatus.Successful, new InsertResponse(null, 1, result));
  }

  /// <summary>
  /// Dispatches an update by tag: table resources, note-style items, then item routes that have an
  /// update URL; everything else goes to the base provider. For item routes, the IsCacheable flag
  /// picks between one request with the whole JSON body and one request per changed column.
  /// </summary>
  protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList? parameters, SqlExecutionStep sqlExecutionStep, string partition)
  {
    var entity = entityFields.GetFullQualifiedName(owner, executionOptions);

    var dataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    var objectDefinition = dataContainer.GetObjectDefinitionByName(
      owner, executionOptions, sqlExecutionStep, entity);

    if ((objectDefinition?.Tag) is NextcloudTableTag)
    {
      return UpdateFile(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, partition);
    }

    if ((objectDefinition?.Tag) is QueryActionTag)
    {
      return PutItemProperties(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, partition);
    }

    if (objectDefinition is not ODataObjectDefinition oDataObjectDefinition || objectDefinition.Tag is not ItemRouteTag || string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForUpdate))
    {
      return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
    }

    var metadata = objectDefinition.Tag as ItemRouteTag;

    if (metadata is null || !metadata.IsCacheable)
    {
      // Non-cacheable routes send every parameter in a single request to the item URL.
      var (url, naturalIdentifier) = GetUpdateUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, oDataObjectDefinition.ServiceUrlForUpdate);

      var fieldsForObject = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, entity);

      var parameter = ParametersToPostJson(
        owner
        , executionOptions
        , sqlExecutionStep
        , objectDefinition
        , entity
        , entityFields
        , parameters
        , fieldsForObject
      );

      try
      {
        UpdateDataOnePartition(
          owner, executionOptions, sqlExecutionStep, url, objectDefinition, queryObject, true, partition, parameter, null, parameters, "application/json; charset=utf-8");
      }
      catch (Exception ex)
      {
        // The item's key is attached to the exception before it is rethrown; throw; keeps the
        // original stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalIdentifier);

        throw;
      }

      return (ActionResultStatus.Successful, 1L);
    }
    else
    {
      // Cacheable routes write one column per request, so a failure partway leaves the earlier
      // columns written.
      var (url, naturalIdentifier) = GetUpdateUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, oDataObjectDefinition.ServiceUrlForUpdate);

      var fieldsForObject = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, entity);

      // Records the columns already sent, so that a failure can report how far the update got.
      var written = new List<string>(parameters.Count);

      try
      {
        foreach (var parameter in parameters)
        {
          // Parameters with no matching column are skipped, and so is the primary key column,
          // which only addresses the item.
          var column = fieldsForObject.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, parameter.Name, true);

          if (column != null && !SqlUtility.ColumnNameComparer.Equals(column.Name, objectDefinition.PrimaryKeyField))
          {
            var url2 = url;

            string parameterString;

            // The enabled column is written by calling an enable or disable endpoint instead of
            // sending a key/value body.
            if (SqlUtility.ColumnNameComparer.Equals(column.Name, EnabledParameter))
            {
              var activeBool = DataUtility.ConvertTo<bool>(owner, executionOptions, parameter.Value);

              // Relies on the '?' that BuildItemUrlWithKey always appends. For example,
              // "api/users/bob?format=json" with true becomes "api/users/bob/enable?format=json".
              url2 = url.Substring(0, url.IndexOf('?')) + "/" + (activeBool ? "enable" : "disable") + "?format=json";

              parameterString = "{}";
            }
            else
            {
              // A column's UpdatePath, when set, overrides its name as the key sent to the
              // service. For example, it gives {"key":"email","value":"x"}.
              var key = !string.IsNullOrEmpty(column.UpdatePath) ? column.UpdatePath : column.Name;

              var json = new Dictionary<string, object>
              {
                ["key"] = key,
                ["value"] = parameter.Value,
              };
              parameterString = JsonConvert.SerializeObject(json);
            }

            // An empty parameter list is passed because the value already travels in the body
            // string.
            UpdateDataOnePartition(owner, executionOptions, sqlExecutionStep, url2, objectDefinition, queryObject, true, partition, parameterString, null, new ParameterList(), "application/json; charset=utf-8");

            // A column is added only after its request has returned, so the list holds just the
            // completed writes.
            written.Add(column.Name);
          }
        }
      }
      catch (Exception ex)
      {
        // Both the item key and a comma-separated list of the columns already written are attached
        // before rethrowing. Requests that have already been sent are not undone here.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalIdentifier);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-update-columns-written", StringifyFormat.JoinNull(", ", written));
        throw;
      }

      return (ActionResultStatus.Successful, 1L);
    }
  }

  /// <summary>
  /// Reads the single primary-key filter value, with the same rules as GetPrimaryKeyValue but its
  /// own error codes.
  /// </summary>
  private string GetRequiredKeyValue(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    var simpleFilters
      = queryObject
        .GetAllFilters()
        .Where(e => SqlUtility.ColumnNameComparer.Equals(e.Field?.Name, objectDefinition.PrimaryKeyField))
        .ToArray();

    if (Equals(simpleFilters.Length, 0))
    {
      throw new ValidationException(owner, executionOptions, "itgenodr037", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr011_user_message"));
    }

    if (simpleFilters.Length > 1)
    {
      throw new ValidationException(owner, executionOptions, "itgenodr042", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr018_user_message"));
    }

    return $"{simpleFilters[0].Value}";
  }

  /// <summary>
  /// Uploads raw bytes with a PUT to the resource URL for fullPath, sent as
  /// application/octet-stream. A null byte array is sent as an empty body, and one affected row is
  /// reported.
  /// </summary>
  private (ActionResultStatus, long) UploadFileContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    string fullPath,
    byte[]? bytes,
    bool allowRetryOnConnectionLoss,
    string partition)
  {
    var url = GetResourceUrl(owner, executionOptions, fullPath);

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    Http.HttpWorker.Post(
      owner,
      executionOptions,
      sqlExecutionStep,
      this,
      "WRITE",
      url,
      null,
      bytes ?? [],
      null,
      cacheSettings,
      objectDefinition,
      null, // odataErrorProcessingInstructions
      allowRetryOnConnectionLoss,
      null,
      out _,
      out _,
      "application/json",
      "application/octet-stream",
      true, // closeAfterReceipt
      false, // visibleInMonitoring
      partition,
      "PUT", // httpMethodOverrule,
      null // httpHeaders
    );

    return (ActionResultStatus.Successful, 1L);
  }
}
