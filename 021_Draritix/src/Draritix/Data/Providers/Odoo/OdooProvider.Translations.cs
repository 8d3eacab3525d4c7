/*
 * Serves an Odoo-backed virtual table named "model.translations" and writes field translations
 * back, both through JSON-RPC `execute_kw` calls posted with `PostJson`. It also turns the
 * X-RateLimit response headers into a `RateLimitInfo`. It raises a user-facing error when the
 * daily remaining count hits zero, and it reports a single empty partition list.
 * `GetDataForAddedApplicationTables` checks the `model_name`, `field_name` and `id` parameters
 * first, then hands them to `ReadFieldTranslations`. That method pages through
 * `get_field_translations` and collects every page into one list. `UpdateFieldTranslations` sends
 * a dictionary of values to `update_field_translations` in one call and requires a true result.
 * Both request paths share the connection values `DatabaseName`, `NullableLongValue` and
 * `Password`, plus `SearchReadConverter`, and attach context to any exception before rethrowing
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text;
using Discretion;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;
using Root = Draritix.Data.Providers.Odoo.JsonRpc.Request.Root;

namespace Draritix.Data.Providers.Odoo;

using Error = Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Error;

public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Adds an Odoo-specific hard stop in front of the base limit checks: when the daily remaining
  /// count is exactly zero, it throws `ValidationException` "itgenodo007" and the base check is
  /// never reached.
  /// </summary>
  protected override void RaiseWhenOutOfHardApiUseLimits(GlobalState  owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode,
    RateLimitInfo rateLimitInfo, string payload, ObjectDefinition? objectDefinition,
    Dictionary<string, string>? headers)
  {
    // Both are checked even though `rateLimitInfo` is declared non-nullable; if either is null,
    // control goes straight to the base implementation.
    if (headers is not null && rateLimitInfo is not null)
    {
      // Only an exact zero stops here. A null or positive count falls through to the base checks.
      if (rateLimitInfo.DailyLastRemaining == 0)
      {
        // Header  "X-RateLimit-Reset": Unix epoch time, in seconds, when your rate limit resets.
        var resetAtTime =
          HttpHelperExtended.GetHeaderUnixEpochOrMilliToDateTime(owner, executionOptions, headers, "X-RateLimit-Reset");

        // The solution text depends on whether the reset header could be parsed into a time.
        string solution;

        if (resetAtTime.HasValue)
        {
          // The cast truncates toward zero. For example, a reset 90.7 seconds from now gives 90.
          var seconds = (int)(resetAtTime.Value - DateTime.UtcNow).TotalSeconds;
          // `FormatSafe` puts the seconds value into the single placeholder of the "retry after"
          // text.
          solution = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_retry_after_par1").FormatSafe(seconds);
        }
        else
        {
          // Without a usable reset header, the user gets a generic "retry later" text instead of a
          // countdown.
          solution = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_retry_later");
        }

        throw new ValidationException(owner, executionOptions, "itgenodo007",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odo007_user_message"),
          solution);
      }

    }

    // Reached whenever nothing was thrown above, including when headers are null.
    base.RaiseWhenOutOfHardApiUseLimits(owner, executionOptions, sqlExecutionStep, partitionCode, rateLimitInfo,
      payload, objectDefinition, headers);
  }

  /// <summary>
  /// The attribute matches the code: the result is null only on the early return for null headers,
  /// and non-null otherwise.
  /// </summary>
  [return: NotNullIfNotNull(nameof(headers))]
  protected override RateLimitInfo? GetRateLimitInfo(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string partitionCode,
    Dictionary<string, string>? headers,
    ObjectDefinition? objectDefinition,
    string? remoteCorrelationIds)
  {
    // With no headers there is nothing to read, so no rate-limit information is produced.
    if (headers is null)
    {
      return null;
    }

    // Reads the three X-RateLimit headers: the reset time (Unix epoch seconds or milliseconds),
    // the limit and the remaining count. Each value is passed on as returned.
    var headerResetToDateTime =
      HttpHelperExtended.GetHeaderUnixEpochOrMilliToDateTime(owner, executionOptions, headers, "X-RateLimit-Reset");
    var headerLimitToLong = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit");
    var headerRemainingToLong = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");

    // Positional arguments: besides the constant 1, only limit, remaining and reset come from
    // headers. The nine later slots are null, and the call ends with the partition code, object
    // definition and correlation ids.
    return new RateLimitInfo(
      owner,
      executionOptions,
      1,
      headerLimitToLong,
      headerRemainingToLong,
      headerResetToDateTime,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      partitionCode,
      objectDefinition,
      remoteCorrelationIds
    );
  }

  /// <summary>
  /// This provider reports no partition support at all: no partitions, no empty or multiple
  /// selection, and a data model that is not static.
  /// </summary>
  public override bool SupportsPartitions => false;

  public override bool SupportsNoSelectedPartitions => false;

  public override bool SupportsMultipleSelectedPartitions => false;

  public override bool IsDataModelStatic => false;

  /// <summary>
  /// Returns an empty partition collection, created with capacity 1, when the connection is both
  /// opened and past its after-open stage. Otherwise it returns `Incapable` with a null
  /// `PartitionInfo`, whatever `failWhenPartitionListNotAvailable` says.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    if (IsOpened && IsAfterOpened)
    {
      var lstPart = new PartitionCollection(1);

      var result = new PartitionInfo(owner, executionOptions, Manager, this, lstPart, null);
      return (ActionResultStatus.Successful, result);
    }

    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Gets the data for added application tables.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">The SQL execution step.</param>
  /// <param name="objectDefinition">The table definition.</param>
  /// <param name="allFields">All fields.</param>
  /// <param name="partitionCodeToQuery">The partition code to query.</param>
  /// <param name="queryObject">The query object.</param>
  /// <param name="parameters">The parameters.</param>
  /// <param name="selectFields">The fields requested.</param>
  /// <param name="namedArrayPool">The named array pool.</param>
  /// <param name="sparseArrayPool">The sparse array pool..</param>
  /// <returns></returns>
  protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection allFields,
    string? partitionCodeToQuery,
    QueryObject queryObject,
    ParameterList? parameters,
    HashSet<string>? selectFields,
    NamedArrayPool namedArrayPool, SparseArrayPool sparseArrayPool)
  {
    // Only this fully qualified name gets custom handling; every other table goes to the base
    // implementation below.
    if (objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) == "model.translations")
    {
      // A null parameter list yields null here, so a missing list fails the same way as a missing
      // value.
      var modelName = parameters?.GetValueOrDefault<string>(owner, executionOptions, "model_name");

      // `IsNullOrEmpty` treats an empty model name like a missing one.
      if (string.IsNullOrEmpty(modelName))
      {
        throw new DraritixSqlException(owner, executionOptions, "itgenodo122",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo122_msg"));
      }

      // The field name is required the same way and becomes the `fieldCode` argument of the read.
      var fieldName = parameters?.GetValueOrDefault<string>(owner, executionOptions, "field_name");

      if (string.IsNullOrEmpty(fieldName))
      {
        throw new DraritixSqlException(owner, executionOptions, "itgenodo123",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo123_msg"));
      }

      // The id must come back as an int; a missing value is rejected below.
      var id = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "id");

      if (id is null)
      {
        throw new DraritixSqlException(owner, executionOptions, "itgenodo124",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo124_msg"));
      }

      // `id` cannot be null at this point because of the check above. `sparseArrayPool` is not
      // passed on to the read.
      return ReadFieldTranslations(
        owner,
        executionOptions,
        sqlExecutionStep,
        modelName,
        fieldName,
        id!.Value,
        objectDefinition,
        partitionCodeToQuery, queryObject, allFields, parameters, selectFields, namedArrayPool);
    }

    return base.GetDataForAddedApplicationTables(
      owner,
      executionOptions,
      sqlExecutionStep,
      objectDefinition,
      allFields, partitionCodeToQuery,
      queryObject, parameters, selectFields, namedArrayPool,
      sparseArrayPool);
  }

  /// <summary>
  /// Pages through Odoo's `get_field_translations` for one record field and reads each response
  /// into `NamedArray` rows. It returns them all as one list after the last page.
  /// </summary>
  private IEnumerable<NamedArray> ReadFieldTranslations(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string      modelName,
    string      fieldCode,
    int         id,
    ObjectDefinition objectDefinition,
    string? partitionCodeToQuery,
    QueryObject queryObject,
    JsonDatabaseColumnDefinitionCollection allFields,
    ParameterList? parameters,
    HashSet<string>? selectFields, NamedArrayPool namedArrayPool)
  {
    // Taken once so every page uses the same worker configuration for its cache settings.
    var config = HttpWorkerConfig;
    // Built from the column definitions and reused on every page to map JSON values onto columns
    // in `ReadDataFromJsonToken`.
    var jsonWalkInfoList = ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields);

    // Neither variable is assigned in this method, so `PostJson`, the trace messages and the
    // exception data all receive null.
    string? url = null, callSafeNameOverrule = null;

    var additionalInfo = new AdditionalResultInformation();

    ExecutionStatistics? executionStatistics;
    ODataErrorProcessingInstructions errorProcessingInstructions;

    // Passed by ref to `ReadDataFromJsonToken`, so it grows across pages and holds the running
    // total for the trace.
    long totalRetrieved = 0;

    // Zero-based page counter; it drives the offset and is incremented after each parsed response.
    var page = 0;

    var result = new List<NamedArray>();

    bool hasMorePages;

    do
    {
      try
      {
        try
        {
          // Reset at the start of each pass, so the loop ends unless this page sets it again.
          hasMorePages = false;

          var timeServiceCallStart = DateTime.UtcNow;

          var cacheSettings = config.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

          if (queryObject is not null)
          {
            BuildJsonRpcFilters(
              owner,
              executionOptions,
              queryObject,
              out _);
          }

          // With no page size, no offset or limit is sent and only one request is made.
          int? pageSize = GetCalculatedPageSize(owner, executionOptions);

          // Every request asks for the `lang`, `source` and `value` fields.
          var sortAndLimit = new SortAndLimit { Fields = new[] { "lang", "source", "value" } };

          if (pageSize.HasValue)
          {
            // For example, a page size of 80 on page 2 gives offset 160 and limit 80.
            sortAndLimit.Offset = (page * pageSize);
            sortAndLimit.Limit  = pageSize.Value;
          }

          // Follows Odoo's `execute_kw` argument order: database, user value, password, model,
          // method name, positional arguments (record id and field), then `sortAndLimit` in the
          // keyword-argument position.
          var jsonRequest = new Root
          {
            Params =
            {
              Service = "object",
              Method  = "execute_kw",

              Args = new List<object>
              {
                DatabaseName,
                NullableLongValue,
                Password,
                modelName,
                "get_field_translations",
                new object[]
                {
                  id,
                  fieldCode
                },
                sortAndLimit
              }
            }
          };

          // The full request is what gets posted; the separately serialized `Args` below feed only
          // the signature.
          var requestPayloadRaw = JsonConvert.SerializeObject(jsonRequest);

          var argsStr = JsonConvert.SerializeObject(jsonRequest.Params.Args);
          var requestPayloadStr = argsStr;

          // The checksum is taken over the UTF-8 bytes, without BOM, of the serialized arguments
          // and passed as the last `PostJson` argument.
          var signature = Encryption.DetermineChecksum(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(argsStr));

          // Posted as a "READ" operation with the page-specific payload, so each page is a
          // separate request.
          var responseStr = PostJson(
            owner,
            executionOptions,
            sqlExecutionStep,
            "READ",
            url,
            requestPayloadRaw,
            cacheSettings,
            objectDefinition,
            queryObject,
            true,
            parameters,
            out executionStatistics, out errorProcessingInstructions, "application/json", true, false, null, null, null,
            signature);

          // An empty body is an error that names the fully qualified table in its message.
          if (string.IsNullOrEmpty(responseStr))
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo163",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo080_msg_par1").FormatSafe(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
          }

          JToken? jsonObj;

          try
          {
            // Parsed into a generic `JToken` with `SearchReadConverter`, so both result and error
            // shapes can be inspected.
            jsonObj = JsonConvert.DeserializeObject<JToken>(responseStr, SearchReadConverter);
          }
          catch (JsonReaderException)
          {
            // The unparsable body is attached to the exception, cut to 4096 characters.
            var exJsonReader = new DraritixSqlException(owner, executionOptions, "itgenodo165",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo088_msg"));

            exJsonReader.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-json", responseStr?.CutOutWithEllipsis(4096));
            throw exJsonReader;
          }

          // Incremented before tracing, so the log shows a 1-based page number, and the next pass
          // computes the following offset.
          page++;

          var timeServiceCallFinished = DateTime.UtcNow;
          var timeTakenMilliseconds = (timeServiceCallFinished - timeServiceCallStart).TotalMilliseconds;

          // On the first page without a partition code, the code becomes "DEFAULT". Later pages,
          // the row reader and the exception data then see "DEFAULT".
          if (string.IsNullOrEmpty(partitionCodeToQuery))
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Retrieved page {page:N0} in {timeTakenMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
              "itgenodo142", LoggingLevel.Debug, null, null, timeTakenMilliseconds, page);

            partitionCodeToQuery = "DEFAULT";
          }
          else
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Retrieved page {page:N0} of partition '{partitionCodeToQuery}' in {timeTakenMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
              "itgenodo143", LoggingLevel.Debug, null, null, timeTakenMilliseconds, page);
          }

          // A null token yields no rows, and since `hasMorePages` stays false the loop ends.
          if (jsonObj is not null)
          {
            var jError = jsonObj["error"];

            // Check existence of error node if found.
            if (jError is null || jError.ToObject<Error?>() is not { } jErrorAltered)
            {
              // The path "result[*][*]" walks every element of every array inside `result`,
              // appending rows to `result` and adding to `totalRetrieved`.
              ReadDataFromJsonToken(
                owner,
                executionOptions,
                sqlExecutionStep,
                JsonValueRef.Of(owner, executionOptions, jsonObj),
                executionStatistics,
                "result[*][*]",
                jsonWalkInfoList, result,
                objectDefinition,
                allFields, queryObject, parameters, ref totalRetrieved, additionalInfo, url, partitionCodeToQuery, selectFields, callSafeNameOverrule, namedArrayPool);

              // More to do? Less rows retrieved then specified means finished.
              //
              if (pageSize.HasValue && jsonObj["result"] is JArray jResult && jResult.Count == pageSize.Value)
              {
                // The test counts top-level entries of `result`, not the rows read. With a page
                // size of 80, 80 entries trigger another request and 79 end the loop; an exact
                // multiple costs one extra empty request.
                hasMorePages = true;
              }
            }
            else
            {
              jErrorAltered.EnsureSuccessful(
                owner,
                executionOptions,
                "itgenodo138",
                jsonRequest, responseStr, objectDefinition, false,
                executionStatistics?.LoggedSessionIO);
            }
          }

          // Logged after every page, so each line shows the cumulative total and the current byte
          // count.
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Total number of retrieved rows is {totalRetrieved:N0} in partition '{partitionCodeToQuery}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
            "itgenodo139", LoggingLevel.Debug, null, null, null, totalRetrieved);
        }
        catch (DraritixHttpException exHttp)
        {
          // Execution-option tracing data for the failed call is completed before the exception is
          // translated.
          DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, exHttp.GetNoExecutionOptionsHandlerId(), false);

          // Only a translated failure with status 403 becomes a user-facing `ValidationException`
          // carrying the URL. Any other case is rethrown unchanged with its stack intact.
          var exInvHttp = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, exHttp);

          if (exInvHttp != null)
          {
            if (exInvHttp.StatusCode == HttpStatusCode.Forbidden)
            {
              var exIvd = new ValidationException(owner, executionOptions, "itgenodo145",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odo145_user_message"),
                null, null, null, exHttp);

              exIvd.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-url", url);
              throw exIvd;
            }

            throw;
          }
          else
          {
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        // This outer handler also sees the `ValidationException` thrown above, so every failure
        // gets the URL, name override, natural key and partition properties before it is rethrown.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-get-and-read-data-from-service-response-url",
          url);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-get-and-read-data-from-service-response-call-safe-name-overrule",
          callSafeNameOverrule);

        AddNaturalKeyToException(owner, executionOptions, ex, partitionCodeToQuery, objectDefinition, queryObject,
          parameters);
        AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCodeToQuery, objectDefinition,
          queryObject, parameters);

        throw;
      }
    }
    while (hasMorePages);

    // Every page has already been fetched, because results are gathered into a list and not
    // yielded lazily.
    return result;
  }

  /// <summary>
  /// Writes translations for one record field in a single `update_field_translations` call. It has
  /// no paging and treats anything but a true result as a failure.
  /// </summary>
  private void UpdateFieldTranslations(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string      modelName,
    string      fieldCode,
    int         id,
    Dictionary<string, string> values)
  {
    // These are never given values from the call arguments, so null reaches `PostJson` and the
    // exception helpers unless the trace step below sets the partition code.
    string? url = null, partitionCodeToQuery = null;
    ObjectDefinition? objectDefinition = null;

    // Starts from settings with caching disabled for all users and merges in a temporary cache
    // type for this write.
    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions,
      CacheType.Temporary, IsPublicDataSource);

    // Serves as the label in messages and exception data, and is passed as the last `PostJson`
    // argument.
    var callSafeNameOverrule = "translations";

    try
    {
      try
      {
        var timeServiceCallStart = DateTime.UtcNow;

        // No keyword arguments follow here; `values` is serialized as a JSON object inside the
        // positional arguments.
        var jsonRequest = new Root
        {
          Params =
          {
            Service = "object",
            Method  = "execute_kw",

            Args = new List<object>
            {
              DatabaseName,
              NullableLongValue,
              Password,
              modelName,
              "update_field_translations",
              new object[]
              {
                id,
                fieldCode,
                values
              }
            }
          }
        };

        #region Payload determination

        var requestPayloadRaw = JsonConvert.SerializeObject(jsonRequest);

        var argsStr = JsonConvert.SerializeObject(jsonRequest.Params.Args);
        var requestPayloadStr = argsStr;

        ExecutionStatistics? executionStatistics;
        ODataErrorProcessingInstructions errorProcessingInstructions;

        // Posted as a "WRITE" operation; no query object or parameters are involved.
        var responseStr = PostJson(
          owner,
          executionOptions,
          sqlExecutionStep,
          "WRITE",
          url,
          requestPayloadRaw,
          cacheSettings,
          objectDefinition,
          null,
          true,
          null,
          out executionStatistics, out errorProcessingInstructions, "application/json", true, false,
          null, null,
          callSafeNameOverrule);

        // An empty body is an error that names the "translations" label.
        if (string.IsNullOrEmpty(responseStr))
        {
          throw new DraritixSqlException(owner, executionOptions, "itgenodo134",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo134_msg_par1").FormatSafe(callSafeNameOverrule));
        }

        #endregion

        JToken? jsonObj;

        try
        {
          jsonObj = JsonConvert.DeserializeObject<JToken>(responseStr, SearchReadConverter);
        }
        catch (JsonReaderException)
        {
          // As in the read path, up to 4096 characters of the bad body are attached for diagnosis.
          var exJsonReader = new DraritixSqlException(owner, executionOptions, "itgenodo135",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo135_msg"));

          exJsonReader.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-json", responseStr?.CutOutWithEllipsis(4096));
          throw exJsonReader;
        }

        var timeServiceCallFinished = DateTime.UtcNow;
        var timeTakenMilliseconds = (timeServiceCallFinished - timeServiceCallStart).TotalMilliseconds;

        if (string.IsNullOrEmpty(partitionCodeToQuery))
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Update '{modelName}' translations in {timeTakenMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{callSafeNameOverrule}'.",
            "itgenodo140", LoggingLevel.Debug);

          // Set here so that a failure later, such as the false-result check, carries "DEFAULT"
          // into the exception data.
          partitionCodeToQuery = "DEFAULT";
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Update '{modelName}' translations of partition '{partitionCodeToQuery}' in {timeTakenMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{callSafeNameOverrule}'.",
            "itgenodo141", LoggingLevel.Debug);
        }

        if (jsonObj is not null)
        {
          var jError = jsonObj["error"];

          // Check existence of error node if found.
          if (jError is null || jError.ToObject<Error?>() is not { } jErrorAltered)
          {
            // A missing or null `result`, or false, counts as failure; only an explicit true
            // passes.
            var bRet = jsonObj.Value<bool?>("result");

            if (!bRet.GetValueOrDefault())
            {
              throw new DraritixSqlException(owner, executionOptions, "itgenodo148",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo148_msg"));
            }
          }
          else
          {
            jErrorAltered.EnsureSuccessful(
              owner,
              executionOptions,
              "itgenodo136",
              jsonRequest, responseStr, objectDefinition, false,
              executionStatistics?.LoggedSessionIO);
          }
        }
      }
      catch (DraritixHttpException exHttp)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, exHttp.GetNoExecutionOptionsHandlerId(), false);

        var exInvHttp = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, exHttp);

        if (exInvHttp != null)
        {
          // As in the read path, only a translated 403 becomes a user-facing
          // `ValidationException`; everything else is rethrown as is.
          if (exInvHttp.StatusCode == HttpStatusCode.Forbidden)
          {
            var exIvd = new ValidationException(owner, executionOptions, "itgenodo144",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odo144_user_message"),
              null, null, null, exHttp);

            exIvd.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-url", url);
            throw exIvd;
          }

          throw;
        }
        else
        {
          throw;
        }
      }
    }
    catch (Exception ex)
    {
      // These data keys differ from the read path, so a write failure can be told apart from a
      // read failure in the exception data.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-set-field-translations-service-response-url",
        url);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-set-field-translations-service-response-call-safe-name-overrule",
        callSafeNameOverrule);

      AddNaturalKeyToException(owner, executionOptions, ex, partitionCodeToQuery, objectDefinition, null,
        null);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCodeToQuery,
        objectDefinition,
        null, null);

      throw;
    }
  }
}
