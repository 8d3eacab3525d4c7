/*
 * Reads one page of Odoo records per call by posting a JSON-RPC execute_kw request for search_read
 * and passing the parsed reply to the shared JSON row reader. BuildJsonRpcFilters turns the
 * query's filters into a list of Filter elements for the request. The caller drives paging through
 * the ref page counter. Each call advances that counter and returns the same URL as the next URL
 * only while a full page came back. Other object definitions go to the base implementation.
 * GetServerMajorVersion asks the common service for the server version and keeps the major number
 * in MajorVersion.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;
using Microsoft.Extensions.ObjectPool;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;
using Newtonsoft.Json.Linq;
using Root = Draritix.Data.Providers.Odoo.JsonRpc.Request.Root;

namespace Draritix.Data.Providers.Odoo;

using Filter = Draritix.Data.Providers.Odoo.JsonRpc.Request.Filter;
using Error = Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Error;

/// <summary>
/// An Odoo ERP (https://www.odoo.com/) data provider using their pseudo-odata service.
/// </summary>
public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <inheritdoc />
  protected override
    (bool, string?) GetAndReadTextFromServiceResponse(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      List<NamedArray> rows,
      string? basePath,
      List<JsonWalkInfo> allFieldTypes,
      string url,
      string partitionCode,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject? queryObject,
      ParameterList parameters,
      ref int pagesRetrieved,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalInfo,
      string? callSafeNameOverrule,
      bool allowRetry,
      bool preventRetryOnAuthenticationFailure,
      HashSet<string>? selectFields,
      out ExecutionStatistics executionStatistics,
      out ODataErrorProcessingInstructions odataErrorProcessingInstructions,
      NamedArrayPool namedArrayPool)
  {
    var httpWorkerConfig = this.HttpWorkerConfig;

    // Only an OdooObjectDefinition supplies the model name and selectable fields this request
    // needs. Any other definition skips the block and is handed unchanged to the base reader at
    // the end.
    if (objectDefinition is OdooObjectDefinition odooObjectDefinition)
    {
      try
      {
        // The inner try only turns HTTP failures into user-facing errors. The outer try then adds
        // context to every exception, including the ones raised here.
        try
        {
          // Timing starts before the request, so the traced duration covers posting, caching and
          // parsing of the page.
          var startTime = DateTime.UtcNow;

          var cacheSettings          = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(globalState, executionOptions, IsPublicDataSource);
          var modelName              = odooObjectDefinition.ModelName;
          // The flag telling whether every filter could be translated is discarded here. Only the
          // translated elements are sent to the server.
          var filterExpressions      = queryObject != null ? BuildJsonRpcFilters(globalState, executionOptions, queryObject, out _) : null;
          // The whole filter list travels as one positional argument of search_read. With no
          // translated filters, an empty positional list is sent.
          var extraParameters        = filterExpressions is { Count: > 0 } ? new object[] { filterExpressions } : Array.Empty<object>();
          // A null page size means no offset or limit is set, so the single request is also the
          // last one.
          int? computedLimit         = GetCalculatedPageSize(globalState, executionOptions);
          var sortAndLimit           = new SortAndLimit { Fields = odooObjectDefinition.SelectableFields };

          if (computedLimit != null)
          {
            // The offset is derived from the pages already read. With a page size of 500 and
            // pagesRetrieved 2, the request asks for offset 1000, limit 500.
            sortAndLimit.Offset = pagesRetrieved * computedLimit.Value;
            sortAndLimit.Limit  = computedLimit.Value;
          }

          var languageCode = GetContextLanguage(globalState, executionOptions, sqlExecutionStep);

          if (!string.IsNullOrEmpty(languageCode))
          {
            // The language goes into the keyword context under "lang" only when one was found;
            // without it the server's default applies.
            sortAndLimit.Context = new Dictionary<string, object> { { "lang", languageCode } };
          }

          // The Args order is positional for execute_kw: database name, NullableLongValue,
          // password, model, method name, positional arguments, then keyword arguments. Reordering
          // them changes what the server receives.
          var req =
            new Root
            {
              Params =
              {
                Service = "object",
                Method  = "execute_kw",
                Args    = new List<object>
                          {
                            DatabaseName,
                            NullableLongValue,
                            Password,
                            modelName,
                            "search_read",
                            extraParameters,
                            sortAndLimit
                          }
              }
            };

          var formDataJson = JsonConvert.SerializeObject(req);

          var argsJson     = JsonConvert.SerializeObject(req.Params.Args);

          // The cache key is computed from the serialized Args alone, not the full envelope.
          // Requests with equal model, filters, offset, limit and context therefore share a cached
          // response.
          var checksum     = Encryption.DetermineChecksum(globalState, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(argsJson));

          var responseText =
            PostJson(
                globalState,
                executionOptions,
                sqlExecutionStep,
                "READ",
                url,
                formDataJson,
                cacheSettings,
                objectDefinition,
                queryObject,
                true,
                parameters,
                out executionStatistics,
                out odataErrorProcessingInstructions,
                "application/json",
                true,
                false,
                null,
                null,
                null,
                postDataCacheKey: checksum);

          // Trap here on empty result:
          if (String.IsNullOrEmpty(responseText))
          {
            // An empty body is treated as an error naming the fully qualified object, rather than
            // as an empty page.
            throw new DraritixSqlException(globalState, executionOptions, "itgenodo080", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState,
                                                                                                   executionOptions,
                                                                                                   "fenladex_odo080_msg_par1")
                .FormatSafe(objectDefinition.GetFullQualifiedName(globalState, executionOptions, sqlExecutionStep)));
          }

          JToken? jObject;

          try
          {
            // The reply is parsed with SearchReadConverter into a JToken, so both the error and
            // the result members can be inspected below.
            jObject =
              JsonConvert.DeserializeObject<JToken>
                         (
                           responseText,
                           new JsonConverter[] { SearchReadConverter });
          }
          catch (JsonReaderException)
          {
            // Malformed JSON becomes a translated error. At most the first 4096 characters of the
            // reply are attached for diagnosis.
            var jsonException = new DraritixSqlException(globalState, executionOptions, "itgenodo088", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState,
                                                   executionOptions,
                                                   "fenladex_odo088_msg"));

            jsonException.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-odoo-json", responseText?.CutOutWithEllipsis(4096));

            throw jsonException;
          }

          // The counter is raised before tracing and reading, so trace lines show a 1-based page
          // number. The caller's next call then computes its offset from the new count.
          pagesRetrieved++;

          var durationTotalMilliseconds = (DateTime.UtcNow - startTime).TotalMilliseconds;

          if (String.IsNullOrEmpty(partitionCode))
          {
            DraritixTrace.WriteLine(
              globalState,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} in {durationTotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(globalState, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
              "itgenodo009",
              LoggingLevel.Debug,
              durationMs: durationTotalMilliseconds,
              quantity: pagesRetrieved);
            // An empty partition code is replaced by DEFAULT after the trace. The row reader and
            // the summary trace below therefore see a named partition.
            partitionCode = "DEFAULT";
          }
          else
          {
            DraritixTrace.WriteLine(
              globalState,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {durationTotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(globalState, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
              "itgenodo010",
              LoggingLevel.Debug,
              durationMs: durationTotalMilliseconds,
              quantity: pagesRetrieved);
          }

          var success = false;
          string? nextUrl = null;

          // A null token leaves success false and reads no rows, which ends paging.
          if (jObject is not null)
          {
            // Check for outer error.
            if (jObject["error"] is { } jsonObject &&
                jsonObject.ToObject<Error>() is { } error)
            {
              // An error member takes precedence over any result. The request and raw reply are
              // passed along so EnsureSuccessful can report them, and SkipErrorOnNoAccess is
              // passed with them. If it returns, success stays false and paging stops.
              error
                .EnsureSuccessful(
                    globalState,
                    executionOptions,
                    "itgenodo035",
                    req,
                    responseText,
                    objectDefinition,
                    SkipErrorOnNoAccess,
                    executionStatistics?.LoggedSessionIO);
            }
            else
            {
              ReadDataFromJsonToken(
                  globalState,
                  executionOptions,
                  sqlExecutionStep,
                  JsonValueRef.Of(globalState, executionOptions, jObject),
                  executionStatistics,
                  basePath,
                  allFieldTypes,
                  rows,
                  objectDefinition,
                  fields,
                  queryObject,
                  parameters,
                  ref rowsRetrieved,
                  additionalInfo,
                  url,
                  partitionCode,
                  selectFields,
                  callSafeNameOverrule,
                  namedArrayPool);

              // Another page is requested only when the page came back exactly full. With limit
              // 500, 500 rows return (true, url) and the caller asks again; 499 rows end paging.
              // The URL is reused because the offset lives in the request body, not the URL.
              if (computedLimit != null && jObject["result"] is JArray result && result.Count == computedLimit.Value)
              {
                success = true;
                nextUrl = url;
              }
            }
          }

          DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
            "itgenodo011",
            LoggingLevel.Debug,
            quantity: rowsRetrieved);

          return (success, nextUrl);
        }
        catch (DraritixHttpException ex)
        {
          // The trace data for the failed request is completed before the exception is translated
          // or rethrown.
          DraritixTrace.CompleteExecutionOptionData(globalState, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);

          var userException = HttpHelper.TryTranslateTransportFailure(globalState, executionOptions, ex);

          // Only a Forbidden status gets special handling.
          if (
              userException is { StatusCode: { } } &&
              userException.StatusCode is HttpStatusCode.Forbidden)
          {
            // The translated validation message replaces the transport error for the user, while
            // the original exception is kept as the inner exception.
            var forbiddenException = new ValidationException(globalState,
                                          executionOptions,
                                          "itgenodo004",
                                          ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState,
                                                         executionOptions,
                                                "fenladex_sql_odo004_user_message"),
                                          null,
                                          null,
                                          null,
                                          ex);

            forbiddenException.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-odoo-url", url);

            throw forbiddenException;
          }

          // Any other HTTP failure is rethrown unchanged, keeping its stack, and still receives
          // context in the outer catch.
          throw;
        }
      }
      catch (Exception bad)
      {
        // Every failure in this read is tagged with the base path, URL, call-safe name override,
        // natural key and partition properties before being rethrown unchanged.
        bad.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-odoo-get-and-read-data-from-service-response-base-path", basePath);

        bad.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-odoo-get-and-read-data-from-service-response-url", url);

        bad.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-odoo-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);

        AddNaturalKeyToException(globalState, executionOptions, bad, partitionCode, objectDefinition, queryObject, parameters);
        AddPartitionPropertiesToException(
            globalState,
            executionOptions,
            sqlExecutionStep,
            bad,
            partitionCode,
            objectDefinition,
            queryObject,
            parameters);
        throw;
      }
    }

    // Reached only for definitions that are not OdooObjectDefinition. All parameters and ref
    // counters are passed through as received.
    return base
      .GetAndReadTextFromServiceResponse(
        globalState,
        executionOptions,
        sqlExecutionStep,
        rows,
        basePath,
        allFieldTypes,
        url,
        partitionCode,
        objectDefinition,
        fields,
        queryObject,
        parameters,
        ref pagesRetrieved,
        ref rowsRetrieved,
        additionalInfo,
        callSafeNameOverrule,
        allowRetry,
        preventRetryOnAuthenticationFailure,
        selectFields,
        out executionStatistics,
        out odataErrorProcessingInstructions,
        namedArrayPool);
  }

  /// <summary>
  /// Builds filters only when every filter is joined by "and"; otherwise it returns an empty list
  /// with includeAsFilter false. Each supported operator maps to its Filter factory, and the
  /// resulting elements are appended in query order. An unsupported operator yields null, adds
  /// nothing and clears includeAsFilter, while the remaining filters are still translated.
  /// </summary>
  [SuppressMessage("ReSharper", "RedundantExplicitArrayCreation")]
  private List<Filter> BuildJsonRpcFilters(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    QueryObject queryObject,
    out bool includeAsFilter)
  {
    var filterExpressions = new List<Filter>();

    // The assignment inside the condition also sets the out flag. A query mixing "or" therefore
    // reports false without any filter being examined.
    if (includeAsFilter = queryObject.AreAllFiltersAnd) // Only 'and' are supported for now.
    {
      var allFilters = queryObject.GetAllFilters();

      foreach (var simpleFilter in allFilters)
      {
        var elements =
          simpleFilter.CompareOperator switch
          {
            CompareOperator.Equals         => Filter.Equal(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.NotEqual       => Filter.NotEqual(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.LessThan       => Filter.LessThan(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.LessThanOrEqual => Filter.LessThanOrEqual(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.MoreThan       => Filter.GreaterThan(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.MoreThanOrEqual => Filter.GreaterThanOrEqual(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.In             => Filter.In(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.NotIn          => Filter.NotIn(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            CompareOperator.Between        => Filter.Between(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value, simpleFilter.Value2),
            CompareOperator.Like           => Filter.Like(globalState, executionOptions, simpleFilter.Field, simpleFilter.Value),
            // Expression too complex for SQO.
            _                              => null
          };

        // A null from the switch marks the query as only partly translated, instead of failing the
        // whole conversion.
        if (elements != null)
        {
          filterExpressions.AddRange(elements);
        }
        else
        {
          includeAsFilter = false;
        }
      }
    }

    return filterExpressions;
  }

  /// <summary>
  /// Returns the major release number of the server, or null when it cannot be determined.
  /// </summary>
  private int? GetServerMajorVersion(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // A known version is returned without a request. A null result is not remembered, so later
    // calls ask the server again.
    if (MajorVersion.HasValue)
    {
      return MajorVersion;
    }

    try
    {
      var req =
        new Root
        {
          Params =
          {
            Service = "common",
            Method  = "version",
            Args    = new List<object>()
          }
        };

      // The version reply may be served from a temporary cache for up to ten hours, so repeated
      // lookups after a failed parse cost no round trip.
      var cacheSettings = PredefinedCacheSettings.AllUserEnabledMax10HoursSettings.ClonePredefinedAndMerge(globalState, executionOptions, CacheType.Temporary, IsPublicDataSource);

      // The call uses the common service's version method with no arguments and an empty URL. The
      // statistics and error instructions are discarded.
      var responseText =
        PostJson(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "READ",
            string.Empty,
            JsonConvert.SerializeObject(req),
            cacheSettings,
            null,
            null,
            true,
            null,
            out _,
            out _,
            "application/json",
            true,
            false,
            null,
            null,
            "Version",
            null,
            null);

      // Takes the first element of result.server_version_info. An empty body or a missing member
      // yields null.
      var versionToken = string.IsNullOrEmpty(responseText)
                         ? null
                         : JObject.Parse(responseText)["result"]?["server_version_info"]?.FirstOrDefault();

      if (versionToken == null)
      {
        return null;
      }

      // Takes the first run of digits from the token's text. A token of 16 gives 16, and a token
      // without digits leaves MajorVersion null.
      var match = Regex.Match(versionToken.ToString(), "\\d+");

      MajorVersion = match.Success ? int.Parse(match.Value) : null;

      return MajorVersion;
    }
    catch (Exception ex)
    {
      // Any failure, including a parse error, is logged at debug level and reported as an unknown
      // version instead of being thrown.
      DraritixTrace.WriteLine(
        globalState,
        executionOptions,
        "The release of the Odoo server could not be established: " + ex.Message,
        "itgenagg029",
        LoggingLevel.Debug,
        null,
        null,
        null,
        null,
        null,
        Name);

      return null;
    }
  }

  #pragma warning disable CS8632
  /// <inheritdoc />
  public override bool SupportsAggregatePushdown => true;

  /// <inheritdoc />
  public override RowCountCost GetRowCountCost(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    bool withFilter)
    => RowCountCost.OneRequest;
}
