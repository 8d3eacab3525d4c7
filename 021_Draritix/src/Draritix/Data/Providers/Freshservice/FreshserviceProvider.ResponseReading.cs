/*
 * Fetches pages from the Freshservice HTTP API, deserializes each JSON response and turns it into
 * rows. It also annotates any failure with request context before rethrowing it. When the service
 * reports exhausted limits, it waits for the Retry-After period plus random jitter, or raises a
 * validation error when no usable period is given. Two incremental tables are routed to dedicated
 * readers, and all other tables go to the base implementation. The ticket reader fetches one page
 * at a time: it fills a URL template, delegates to the page fetcher above and records progress on
 * a tracking item. Page and row counters are passed by reference so that totals build up across
 * calls.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Net.Http;

using HttpHelper=Draritix.Basics.HttpHelper;

namespace Draritix.Data.Providers.Freshservice;

/// <summary>
/// Query Provider for Freshservice.
///
/// API-specification=https://api.freshservice.com/
/// API-documentation=https://api.freshservice.com/v2/
/// </summary>
public partial class FreshserviceProvider:
  JsonProviderFromHttpBase
{
  /// <summary>
  /// Fetch the response of the service and translates all data from the JSON to rows. Subclasses should override this method to parse the
  /// specific JSON from the endpoint correctly.
  ///
  /// Do NOT retry if this method has already retried the call due to too frequent call conditions.
  /// </summary>
  /// <param name="owner">Execution container owning the state of things.</param>
  /// <param name="executionOptions">Options for the execution of the query.</param>
  /// <param name="sqlExecutionStep">The SQL execution step, used for telemetry.</param>
  /// <param name="rows">Rows to fill from the JSON data.</param>
  /// <param name="basePath">Base path when navigating on the JSON response.</param>
  /// <param name="allFieldTypes">Field types for the columns being returned. Contains their JToken.Path as well.</param>
  /// <param name="url">URL to retrieve.</param>
  /// <param name="partitionCode">Partiton to fetch.</param>
  /// <param name="objectDefinition">Definition for the endpoint being queried.</param>
  /// <param name="fields">Columns from the endpoint being selected</param>
  /// <param name="queryObject">The full query.</param>
  /// <param name="parameters">Values of the parameters specified in the query.</param>
  /// <param name="pagesRetrieved">-</param>
  /// <param name="rowsRetrieved">-</param>
  /// <param name="additionalInfo">Informaiton to be saved across pages.</param>
  /// <param name="callSafeNameOverrule">Optional overrule of the 'callSafeName' for parameter callSafeName.</param>
  /// <param name="allowRetry">Allow HttpRequestRetry-strategy.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Disallow retry due to a likely expired OAuth access token.</param>
  /// <param name="selectFields">Optional set of fields to return.</param>
  /// <param name="executionStatistics">Information on the retrieval process.</param>
  /// <param name="oDataErrorProcessingInstructions">-</param>
  /// <param name="namedArrayPool">Pool to enumerate 'NamedArray' instances from.</param>
  /// <returns>Whether the currently selected fields require an additional API call to fetch details.</returns>
  protected override (bool, string?)
    GetAndReadTextFromServiceResponse(
      GlobalState                        owner,
      ExecutionOptions                   executionOptions,
      SqlExecutionStep                   sqlExecutionStep,
      List<NamedArray>                   rows,
      string                             basePath,
      List<JsonWalkInfo>                 allFieldTypes,
      string                             url,
      string?                            partitionCode,
      ObjectDefinition                   objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject?                       queryObject,
      ParameterList?                     parameters,
      ref int                            pagesRetrieved,
      ref long                           rowsRetrieved,
      AdditionalResultInformation        additionalInfo,
      string?                            callSafeNameOverrule,
      bool                               allowRetry,
      bool                               preventRetryOnAuthenticationFailure,
      HashSet<string>?                   selectFields,
      out ExecutionStatistics?           executionStatistics,
      out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
      NamedArrayPool?                    namedArrayPool)
  {
    // The worker configuration is read once here and is used only to derive cache settings for
    // this request.
    var httpWorkerConfig = HttpWorkerConfig;

    // The outer handler catches every exception, including the HTTP ones rethrown by the inner
    // handler. This way every failure carries the base path, URL, natural key and partition
    // context.
    try
    {
      // The inner handler only reacts to DraritixHttpException: it closes the execution option
      // data under the exception's handler id with false, then rethrows so the outer handler can
      // still annotate it.
      try
      {
        // The timer covers only the fetch and deserialization. The duration is taken before any
        // rows are read, so the trace reports network and parse time only.
        var start = DateTime.UtcNow;

        var cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

        // Fetches the URL as JSON and passes the retry flags through; the result may be null. It
        // also produces the statistics and OData error instructions that this method returns
        // through its out parameters.
        var jsonDeserializedValues = 
          GetAndDeserializeJsonPlace(
            owner,
            executionOptions,
            sqlExecutionStep,
            url,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            objectDefinition,
            queryObject,
            partitionCode,
            cacheSettings,
            allowRetry,
            preventRetryOnAuthenticationFailure,
            "application/json",
            callSafeNameOverrule);

        // The counter is advanced even when nothing was deserialized. Because it is passed by
        // reference, callers see the running total; for example, a caller that passes 3 gets 4
        // back.
        pagesRetrieved++;

        var durationInMs = (DateTime.UtcNow - start).TotalMilliseconds;

        // The two traces differ only in whether the partition is named, and each uses its own
        // message code.
        if (string.IsNullOrEmpty(partitionCode))
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieved page {pagesRetrieved:N0} in {durationInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
            "itgenfsr036",
            LoggingLevel.Debug,
            null,
            null,
            durationInMs,
            pagesRetrieved);
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {durationInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
            "itgenfsr037",
            LoggingLevel.Debug,
            null,
            null,
            durationInMs,
            pagesRetrieved);
        }

        // When the response deserializes to null, no rows are read and (false, null) is returned,
        // meaning no extra detail call is needed. Otherwise rows are appended to the caller's list
        // and rowsRetrieved grows by reference. A missing partition is passed on as "DEFAULT".
        var result =
          jsonDeserializedValues != null
            ? ReadDataFromJsonToken(
                owner,
                executionOptions,
                sqlExecutionStep,
                jsonDeserializedValues,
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
                partitionCode ?? "DEFAULT",
                selectFields,
                callSafeNameOverrule,
                namedArrayPool)
            : (false, null);

        // rowsRetrieved is cumulative across pages because it is a ref parameter, so this logs the
        // running total rather than this page's count.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
          "itgenfsr038",
          LoggingLevel.Debug,
          rows: rowsRetrieved);

        return result;
      }
      catch (DraritixHttpException httpException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, httpException.GetNoExecutionOptionsHandlerId(), false);
  
        throw;
      }
    }
    catch (Exception ex)
    {
      // Stores the base path, URL and call-safe-name overrule under fixed keys in the exception
      // data, so whoever catches the exception can tell which request failed.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshservice-get-and-read-data-from-service-response-base-path",
        basePath);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshservice-get-and-read-data-from-service-response-url",
        url);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshservice-get-and-read-data-from-service-response-call-safe-name-overrule",
        callSafeNameOverrule);

      AddNaturalKeyToException(owner, executionOptions, ex, partitionCode, objectDefinition, queryObject, parameters);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

      // A bare throw keeps the original stack trace once the context has been added.
      throw;
    }
  }

  /// <summary>
  /// Returns jitter from 0 to 29 seconds, because the upper bound of Random.Next is exclusive.
  /// </summary>
  private static int RandomDelaySeconds()
  {
    return Random.Shared.Next(0, 30);
  }

  /// <summary>
  /// Handles hitting the service's hard limits. If headers exist and Retry-After holds whole
  /// seconds, the method sleeps for that many seconds plus one plus jitter, then still runs the
  /// base check. If headers exist but Retry-After is absent or not an integer, it throws a
  /// validation error. If there are no headers at all, only the base check runs.
  /// </summary>
  protected override void RaiseWhenOutOfHardApiUseLimits(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string?          partitionCode,
    RateLimitInfo    rateLimitInfo,
    string           payload,
    ObjectDefinition objectDefinition,
    Dictionary<string, string>? headers)
  {

    /*
     * https://api.freshservice.com/#ratelimit:
     * Typically, we will return a 429 error with a Retry-After header specifying a wait period (in seconds) before the next request can be performed against the same account.
     */

    if (headers != null)
    {
      // The fully qualified name labels both the sleep trace and the table of the raised error.
      var callSafeName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Only an integer Retry-After is accepted; an HTTP-date value fails int.TryParse and gives
      // null. Worked example: Retry-After 10 gives 11 to 40 seconds, which is 11,000 to 40,000 ms.
      var waitFromHeader =
         headers.TryGetValue(Microsoft.Net.Http.Headers.HeaderNames.RetryAfter, out var waitPeriodStr) &&
        int.TryParse(waitPeriodStr, out var retryAfterWaitPeriod)
          ? retryAfterWaitPeriod + 1 + RandomDelaySeconds()
          : (int?)null;

      if (waitFromHeader != null)
      {
        // The counter is raised before each sleep and passed as consecutiveSleeps, so the sleep
        // utility knows how many waits have happened in a row.
        retryCount += 1;

        ThreadUtility.Sleep(
          owner,
          executionOptions,
          sqlExecutionStep,
          waitFromHeader.Value * 1000,
          "itgenfsr187",
          "retry on 429 freshservice api",
          partitionCode,
          callSafeName,
          consecutiveSleeps: retryCount);
      }
      else
      {
        var hint =
          waitFromHeader != null
            ? StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_fsr029_hint_par1"),
                waitFromHeader)
            : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_fsr029_hint");

        // The message and hint come from translation keys. The error carries the partition and
        // table name so it can be traced to the failing object.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenfsr029",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_fsr029_msg"),
          hint,
          partitionCode: partitionCode,
          tableName: callSafeName
        );
      }
    }

    // The base limit check runs after a successful wait and also when no headers were supplied.
    base.RaiseWhenOutOfHardApiUseLimits(
      owner,
      executionOptions,
      sqlExecutionStep,
      partitionCode,
      rateLimitInfo,
      payload,
      objectDefinition,
      headers);
  }

  /// <summary>
  /// Serves tables that are not plain endpoint reads. The partition is validated first, with true
  /// passed as the last argument, and one fresh AdditionalResultInformation is shared across all
  /// pages of a special table.
  /// </summary>
  protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep          sqlExecutionStep,
    ObjectDefinition          objectDefinition,
    JsonDatabaseColumnDefinitionCollection allFields,
    string?                   partitionCodeToQuery,
    QueryObject?              queryObject,
    ParameterList?            parameters,
    HashSet<string>?          selectFields,
    NamedArrayPool?           namedArrayPool,
    SparseArrayPool?          sparseArrayPool)
  {
    var partition =
      ValidatePartitionUse(
        owner,
        executionOptions,
        sqlExecutionStep,
        partitionCodeToQuery,
        objectDefinition,
        queryObject,
        parameters,
        true);

    var result = new AdditionalResultInformation();

    // Table names are compared ignoring case, so any casing of the incremental ticket or
    // statistics name reaches its dedicated reader.
    if (String.Equals(objectDefinition.TableName, TicketsIncrementalEndpoint, StringComparison.OrdinalIgnoreCase))
    {
      return GetTicketsIncremental(owner, executionOptions, sqlExecutionStep, objectDefinition, allFields, partition, parameters, result, namedArrayPool);
    }

    if (String.Equals(objectDefinition.TableName, StatisticsIncrementalObject, StringComparison.OrdinalIgnoreCase))
    {
      return SyncStatistics(owner, executionOptions, objectDefinition, allFields, partition, parameters, result, namedArrayPool);
    }

    // Every other table goes to the base implementation with the raw partition code, not the
    // validated partition object.
    return base.GetDataForAddedApplicationTables(
      owner,
      executionOptions,
      sqlExecutionStep,
      objectDefinition,
      allFields,
      partitionCodeToQuery,
      queryObject,
      parameters,
      selectFields,
      namedArrayPool,
      sparseArrayPool);
  }

  /// <summary>
  /// Fetches a single page of incrementally updated tickets and returns its rows as a list that has
  /// already been filled. The tracking item is updated in every case, whether the fetch succeeds or
  /// fails.
  /// </summary>
  private IEnumerable<NamedArray> GetTicketsIncrementalPage(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep          sqlExecutionStep,
    ObjectDefinition          objectDefinition,
    JsonDatabaseColumnDefinitionCollection allFields,
    Partition?                partition,
    AdditionalResultInformation additionalInfo,
    string                    basePath,
    List<JsonWalkInfo>        allFieldTypes,
    int                       maxRowsToReturnAtStart,
    ExecutionOptions          executionOptionsWithoutFetchSize,
    string                    urlTemplate,
    int                       page,
    DateTime                  updatedSince,
    PendingItem               trackingSyncTicketFetchTask,
    out ExecutionStatistics?  executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    NamedArrayPool?           namedArrayPool)
  {
    // url and executionStatistics start as null so the finally block can record them even when a
    // failure happens before the request is built.
    string?                   url              = null;
    int                       pagesRetrieved   = page;
    // The row count starts at zero, so the tracking item gets this page's rows only, not a running
    // total.
    long                      rowsRetrieved    = 0;
    executionStatistics = null;

    var callSafeName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    try
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Fetching page #{pagesRetrieved:N0} starting at last updated date {updatedSince}.",
        "itgenfsr132",
        LoggingLevel.Debug,
        rows: page,
        objectName: callSafeName);

      // 2024-11-29T09:10:01Z
      var updatedSinceFormatted = DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, updatedSince);
      // The RFC 3339 timestamp contains colons, so it is URL-encoded before it goes into the query
      // string.
      var updatedSinceEncoded   = HttpHelper.UrlEncode(owner, executionOptions, updatedSinceFormatted);

      // The template must contain {page} and {updated_since}. A placeholder that is missing is
      // simply left unreplaced, with no error.
      url =
        urlTemplate
        .Replace("{page}", $"{pagesRetrieved}")
        .Replace("{updated_since}", updatedSinceEncoded);

      // The list is sized up front from the expected start row count to limit resizing while rows
      // are appended.
      var rows =
        new List<NamedArray>(maxRowsToReturnAtStart);

      // The returned tuple is ignored. The call passes options without the fetch size, selects all
      // fields, passes no query or parameters, uses "SyncTickets" as the call-safe name, and
      // allows the retry strategy.
      GetAndReadTextFromServiceResponse(
        owner,
        executionOptionsWithoutFetchSize,
        sqlExecutionStep,
        rows,
        basePath,
        allFieldTypes,
        url,
        partition?.Code,
        objectDefinition,
        allFields, // Select all fields.
        null,
        null,
        ref pagesRetrieved,
        ref rowsRetrieved,
        additionalInfo,
        "SyncTickets",
        true,
        false,
        null,
        out executionStatistics,
        out oDataErrorProcessingInstructions,
        namedArrayPool);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Fetched {rows.Count:N0} rows for page {page:N0} starting at last updated date {updatedSince}.",
        "itgenfsr133",
        LoggingLevel.Debug,
        rows: page,
        objectName: callSafeName);

      return rows;
    }
    catch (Exception ex)
    {
      // The message is recorded on the tracking item before rethrowing, so progress reporting
      // shows why the page stopped.
      trackingSyncTicketFetchTask.Error = ex.Message;

      // The page number and start date are attached so a failed incremental page can be identified
      // or restarted.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshservice-tickets-incremental-page",
        page);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshservice-tickets-incremental-updated-since",
        updatedSince);

      throw;
    }
    finally
    {
      // This runs on both success and failure. After a successful fetch of page 3, PageCurrent is
      // 4 because the fetch advanced it, while CurrentPageIndex stays 3.
      trackingSyncTicketFetchTask.PageCurrent      = pagesRetrieved;
      trackingSyncTicketFetchTask.RowCount         = rowsRetrieved;
      trackingSyncTicketFetchTask.RetrievedBytes   = executionStatistics?.RetrievedBytes ?? 0;
      trackingSyncTicketFetchTask.CurrentPageIndex = page;
      trackingSyncTicketFetchTask.CurrentUpdatedSince = updatedSince;
      trackingSyncTicketFetchTask.CurrentUrl       = url;
    }
  }

  /// <summary>
  /// Returns a value from minInclusive up to maxExclusive - 1. It uses the shared thread-safe
  /// Random instance, just like the jitter helper.
  /// </summary>
  private static int RandomBetween(
    int minInclusive,
    int maxExclusive)
  {
    return Random.Shared.Next(minInclusive, maxExclusive);
  }
}
