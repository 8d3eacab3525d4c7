/*
 * Exposes DeepL's REST API as virtual tables and views. Objects whose definition is tagged with a
 * DeepLOperation are read through a ParameterReader, and ReadObjectRows picks the reader method
 * for each operation; untagged objects fall back to the base JSON-over-HTTP provider. Requests go
 * through GetJson, PostJson2, PostJsonCached and GetBytes2. PostJsonCached reserves characters
 * before it sends and settles the reservation at zero when the call throws. Failed responses come
 * back through GetErrorFromResponseContent, which maps the HTTP status to an error code, a
 * translated message and throttle flags. Other helpers parse the text_list parameter, build
 * translation options and shape key, usage and glossary rows as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
///    API-based live data connection to DeepL.
/// </summary>
public partial class DeepLProvider : JsonProviderFromHttpBase
{
  #region Communicatie

  /// <summary>
  ///    Maps a failed DeepL HTTP response to an assessment which can translate the status code to the condition:
  ///      <list>
  ///        <item><term>429, 529</term><description>Rate limit exceeded.</description></item>
  ///        <item><term>456</term><description>Quota exhausted, or the rate limit of a management endpoint exceeded.</description></item>
  ///        <item><term>403</term><description>Request forbidden.</description></item>
  ///        <item><term>404</term><description>Resource not found.</description></item>
  ///        <item><term>413</term><description>Request too large.</description></item>
  ///      </list>
  /// </summary>
  public override Providers.OData.ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc)
  {
    // A missing response or a missing status becomes 0, so the check below treats both as "no
    // response".
    var statusCode = (int)(httpWebResponse?.StatusCode ?? 0);

    // Only 529 is mapped among the 5xx codes, because it is handled with 429 as throttling. For
    // example, 503 returns null and leaves the handling to the caller, while 529 is mapped below
    // to itgendpl008.
    if (statusCode == 0 || (statusCode >= 500 && statusCode != 529))
    {
      // No response or a server failure; no mapping here.

      return null;
    }

    // Parse the {"message","code"} envelope.

    var errorNode = JsonHelpers.TryParseJson(responseText);

    // The message is taken from the first source that has one: a top-level "message", then
    // "error.message", then the raw response text cut to 512 characters with an ellipsis. It is
    // null only when all three are absent.
    var message = JsonHelpers.GetPropertyText(errorNode, "message") ?? JsonHelpers.GetPropertyText(errorNode?["error"], "message") ?? (responseText != null ? responseText.CutOutWithEllipsis(512) : null);
    // The optional DeepL detail code is added to the extended message only when it is non-empty.
    var detailCode = JsonHelpers.GetPropertyText(errorNode, "code");

    // The trace ID is read from the response headers so that the mapped error and the debug trace
    // can be linked to a DeepL request. When it is absent, the message shows "-".
    var xTraceId = GetTraceIdFromHeaders(HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse));

    // These two flags are passed unchanged into ODataErrorProcessingInstructions. Only the 429/529
    // branch sets them to true.
    bool isTransientThrottle;
    bool isExhausted;

    string databaseErrorCode;
    string messageBrief;

    // Each branch assigns all four locals, so every path reaching the message below has a code, a
    // brief text and both flags.
    switch (statusCode)
    {
      // 429 and 529 share one code and are the only statuses flagged as transient throttling and
      // as exhausted.
      case 429:
      case 529:
        // The rate limit is exceeded; wait and retry.

        databaseErrorCode = "itgendpl008";
        messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_too_many_requests");

        isTransientThrottle = true;
        isExhausted         = true;
        break;

      // The same 456 status takes a different meaning depending on the URL. For example, a URL
      // ending in "/v3/glossaries/abc" gives itgendpl010, and a translate URL gives itgendpl009.
      case 456:
        // On a management endpoint 456 signals an exceeded rate; elsewhere the quota is exhausted.

        if (IsManagementEndpoint(url))
        {
          databaseErrorCode = "itgendpl010";
          messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_management_rate_exceeded");
        }
        else
        {
          databaseErrorCode = "itgendpl009";
          // The quota message gets the time usage was last refreshed, in the invariant "u"
          // universal sortable format, or "?" when usageRefreshedAt has no value.
          messageBrief      = StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_dpl_quota_exhausted_par1"), usageRefreshedAt?.ToString("u", System.Globalization.CultureInfo.InvariantCulture) ?? "?");
        }

        isTransientThrottle = false;
        isExhausted         = false;
        break;

      case 403:
        databaseErrorCode = "itgendpl011";
        messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_forbidden");

        isTransientThrottle = false;
        isExhausted         = false;
        break;

      case 404:
        databaseErrorCode = "itgendpl012";
        messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_not_found");

        isTransientThrottle = false;
        isExhausted         = false;
        break;

      case 413:
        databaseErrorCode = "itgendpl014";
        messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_request_too_large");

        isTransientThrottle = false;
        isExhausted         = false;
        break;

      // Any other status below 500, such as 400 or 401, ends up here as a refused request with
      // code itgendpl013.
      default:
        // The request itself was refused.

        databaseErrorCode = "itgendpl013";
        messageBrief      = GetTranslation(owner, executionOptions, "fenladex_dpl_request_refused");

        isTransientThrottle = false;
        isExhausted         = false;
        break;
    }

    var messageExtended = $"{messageBrief} DeepL: {message} (HTTP {statusCode}{(string.IsNullOrEmpty(detailCode) ? null : ", " + detailCode)}, X-Trace-ID {(xTraceId ?? "-")})";

    // The final false is a third flag of the processing instructions that this provider never
    // sets.
    var result = new ODataErrorProcessingInstructions(
      new OData4Error(owner, executionOptions, databaseErrorCode, messageExtended, null, null, null, occurredUtc, Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode), isTransientThrottle, isExhausted, false);

    DraritixTrace.WriteLine(
      owner, executionOptions, $"Mapped DeepL HTTP {statusCode} to {databaseErrorCode}, X-Trace-ID {xTraceId}.", "itgendpl005", LoggingLevel.Debug);

    return result;
  }

  /// <summary>
  ///    Returns whether the URL addresses a DeepL management endpoint.
  /// </summary>
  private static bool IsManagementEndpoint(string url)
  {
    // This is a case-insensitive substring test, so a full URL with a host and a query string also
    // matches. For example, ".../V3/Glossaries/x?y" counts as a management endpoint. A null URL
    // gives false.
    return url != null
           && (url.Contains("/v3/glossaries", StringComparison.OrdinalIgnoreCase)
               || url.Contains("/v2/glossaries", StringComparison.OrdinalIgnoreCase)
               || url.Contains("/v3/style_rules", StringComparison.OrdinalIgnoreCase)
               || url.Contains("/v3/spoken-terms", StringComparison.OrdinalIgnoreCase)
               || url.Contains("/v3/translation_memories", StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  ///    Translates a message key.
  /// </summary>
  internal static string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string key)
  {
    // The cast requires Helpers.Translations to implement ITranslator; otherwise it throws
    // InvalidCastException.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
  }

  #endregion Communicatie

  /// <summary>
  /// The static table and the instance override StaticThroughput return the same shared
  /// ThroughputTables.Throughput table.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfDeepLProvider => ThroughputTables.Throughput;

  #region RegisterableDataProvider Members

  /// <inheritdoc />
  public override bool SupportsPartitions => false;

  /// <inheritdoc />
  public override bool SupportsNoSelectedPartitions => false;

  /// <inheritdoc />
  public override bool SupportsMultipleSelectedPartitions => false;

  /// <inheritdoc />
  public override bool IsDataModelStatic => true;

  /// <inheritdoc />
  public override bool SupportsSimpleFilterUpdate => true;

  /// <inheritdoc />
  public override bool SupportsSimpleFilterDelete => true;

  /// <inheritdoc />
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    // Since partitions are not supported, a single successful result is returned with null
    // partition details and without calling DeepL.
    return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
  }

  /// <inheritdoc />
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    // The statements are produced lazily, one per enumeration step, in the order listed: language
    // features, a text translation, glossaries joined to their dictionaries, and billing usage.
    yield return
      """
      select lft.lang
      from   DeepL.Languages.LanguageFeatures lft
      where  lft.resource = 'translate_text'
      and    lft.feature  = 'formality'
      """;

    yield return
      """
      select trn.translated_text
      ,      trn.billed_characters
      from   DeepL.Translate.TranslationsByText('The licence key is invalid.', 'NL', source_lang => 'EN') trn
      """;

    yield return
      """
      select gly.name
      ,      gdy.source_lang
      ,      gdy.target_lang
      ,      gdy.entry_count
      from   DeepL.Glossaries.Glossaries gly
      join   DeepL.Glossaries.GlossaryDictionaries gdy
      on     gdy.glossary_id = gly.glossary_id
      """;

    yield return
      """
      select bpu.character_count
      ,      bpu.character_limit
      ,      bpu.end_time
      from   DeepL.Account.BillingPeriodUsages bpu
      """;
  }

  #endregion RegisterableDataProvider Members

  #region CacheableDataProvider members

  /// <inheritdoc />
  protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
  {
    // Only objects tagged with a DeepLOperation get the DeepL handling. Every other object uses
    // the base filter split.
    if (objectDefinition.Tag is not DeepLOperation)
    {
      base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
      return;
    }

    // DeepL's API does not accept arbitrary server-side filters; all user filters stay on the client side.

    if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
    {
      // The dictionary is sized by the filter count. It is filled only when all filters are
      // AND-ed; otherwise it stays empty but is not null.
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      if (queryObject.AreAllFiltersAnd)
      {
        foreach (var filterGroup in queryObject.FilterGroups)
        {
          // Each filter group is walked recursively into clientSideFilters, keyed by data object.
          GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    // A DeepL object always gets exactly one service URL, the base URL, whatever filters are
    // present.
    serviceUrls = [baseServiceUrl];
  }

  /// <summary>
  ///    Returns the equality value a filter of the data object or parameters supplies for the provided field name.
  /// </summary>
  internal static string GetEqualityFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, string fieldName)
  {
    // This returns a value only when there is at least one filter and all of them are AND-ed. An
    // OR anywhere means no single value can be relied on.
    if (queryObject is not { HasAnyFilter: true, AreAllFiltersAnd: true })
    {
      return null;
    }

    foreach (var simpleFilter in queryObject.GetAllFilters())
    {
      // The first Equals filter on the field wins, and the name is compared case-insensitively.
      // For example, a filter RESOURCE = 'x' answers a lookup of "resource" with "x".
      if (simpleFilter.CompareOperator == CompareOperator.Equals && string.Equals(simpleFilter.Field?.Name, fieldName, StringComparison.OrdinalIgnoreCase))
      {
        // The filter value is converted to text, so non-string literals also reach the API as
        // strings.
        return DataBasicUtility.ConvertToString(owner, executionOptions, simpleFilter.Value);
      }
    }

    return null;
  }

  /// <inheritdoc />
  public override StaticThroughputTable StaticThroughput => StaticThroughputOfDeepLProvider;

  /// <inheritdoc />
  public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
  {
    return glossary;
  }
  #endregion CacheableDataProvider members

  /// <inheritdoc />
  protected override IEnumerable<NamedArray> FetchDataOnePartition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string serviceUrl,
    string partitionCode,
    string basePath,
    List<JsonWalkInfo> allFieldTypes,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    SqlExecutionStep sqlExecutionStep,
    string callSafeNameOverrule,
    HashSet<string> selectFields,
    NamedArrayPool namedArrayPool)
  {
    // As in GetServerSideFilters, an untagged object goes through the base HTTP fetch unchanged.
    if (objectDefinition.Tag is not DeepLOperation virtualTableOrView)
    {
      return
        base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);
    }

    // The ParameterReader bundles the state, step, operation, definition, query and parameters
    // that every DeepL reader needs.
    var operationData = new ParameterReader(
      owner, executionOptions, sqlExecutionStep, virtualTableOrView, objectDefinition, queryObject, parameters);

    return ReadNamedArrays(operationData, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
  }

  /// <summary>
  ///    Converts the rows read from DeepL into named arrays.
  /// </summary>
  private List<NamedArray> ReadFetchedRows(ParameterReader operationData, List<DeepLRow> rowNodes, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string
    partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
  {
    // The list is sized for one named array per DeepL row, which is the expected outcome of the
    // conversion below.
    var result = new List<NamedArray>(rowNodes.Count);

    // With no rows, the JSON conversion and the file placement are skipped entirely.
    if (rowNodes.Count == 0)
    {
      return result;
    }

    // The rows' JSON objects are collected into one array so that the base JSON reader can extract
    // all rows in a single pass.
    var jsonArrayFiltered = new JsonArray();

    foreach (var row in rowNodes)
    {
      jsonArrayFiltered.Add(row.Json);
    }

    // totalRows is passed by reference to satisfy the reader's signature; its value is not used
    // afterwards.
    long totalRows = 0;

    ReadDataFromJsonToken(
      operationData.GlobalState,
      operationData.ExecutionOptions,
      operationData.SqlStep,
      JsonValueRef.Of(operationData.GlobalState, operationData.ExecutionOptions, jsonArrayFiltered),
      null,
      null,
      allFieldTypes,
      result,
      operationData.Definition,
      fields,
      operationData.Query,
      operationData.Parameters,
      ref totalRows,
      new AdditionalResultInformation(),
      serviceUrl,
      partitionCode,
      selectFields,
      null,
      namedArrayPool);

    // The file contents are matched to the rows by position.

    if (result.Count == rowNodes.Count)
    {
      // File contents are not part of the JSON, so they are set onto the named array at the same
      // index as their source row.
      for (var idx = 0; idx < result.Count; idx++)
      {
        if (rowNodes[idx].FileContents != null)
        {
          result[idx][FileContentsField] = rowNodes[idx].FileContents;
        }
      }
    }
    else if (rowNodes.Any(x => x.FileContents != null))
    {
      // When the counts differ, rows cannot be lined up with their files. This is an error only if
      // some row actually carries file contents; otherwise the rows are returned as extracted.
      throw new DraritixSystemException(operationData.GlobalState, operationData.ExecutionOptions, "itgendpl028", $"{result.Count:N0} rows extracted from {rowNodes.Count:N0}; the files can not be placed.");
    }

    return result;
  }

  /// <summary>
  ///    Returns whether the exception or one of its inner exceptions signals HTTP 403 or 404.
  /// </summary>
  private static bool IsNotFoundOrForbidden(Exception exception)
  {
    // The whole InnerException chain is walked, so a 403 or 404 wrapped by other exceptions is
    // still recognised.
    for (var examinedException = exception; examinedException != null; examinedException = examinedException.InnerException)
    {
      // First, the numeric status stored in the exception's Data under this key is checked, if it
      // is present as an int.
      if (examinedException.Data["draritix-http-response-status-code-number"] is int httpResponseStatusCode && (httpResponseStatusCode == 403 || httpResponseStatusCode == 404))
      {
        return true;
      }

      // Failing that, the "(HTTP 403" or "(HTTP 404" text written into the extended error message
      // is matched.
      if (examinedException.Message.Contains("(HTTP 403", StringComparison.Ordinal) || examinedException.Message.Contains("(HTTP 404", StringComparison.Ordinal))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  ///    The read operation of a virtual DeepL table or view.
  /// </summary>
  private IEnumerable<DeepLRow> ReadObjectRows(ParameterReader operation)
  {
    switch (operation.Context)
    {
      case DeepLOperation.Value0:
      case DeepLOperation.Value1:
        // When the filter or parameter "resource" gives a value, only that resource is queried;
        // otherwise DefaultResources are used. Beta and external languages are always included on
        // this path.
        return GetLanguages(operation, operation.Translate("resource") is { } singleResource ? [singleResource] : DefaultResources,
          true, true);

      case DeepLOperation.Value2:
        // Here "resource" is mandatory, and include_beta and include_external default to false
        // when absent.
        return GetLanguages(operation, [operation.RequireParameter("resource")], operation.GetParameterBool("include_beta").GetValueOrDefault(),
          operation.GetParameterBool("include_external").GetValueOrDefault());

      case DeepLOperation.Value3:
      case DeepLOperation.Value4:
        return GetResourceFeatures(operation);

      case DeepLOperation.Value5:
      case DeepLOperation.Value6:
        return GetUsage(operation);

      case DeepLOperation.Value7:
      case DeepLOperation.Value8:
        return Translate(operation);

      case DeepLOperation.Value9:
      case DeepLOperation.Value10:
      case DeepLOperation.Value11:
      case DeepLOperation.Value12:
      case DeepLOperation.Value13:
      case DeepLOperation.Value14:
        return ImproveText(operation);

      case DeepLOperation.Value15:
      case DeepLOperation.Value16:
        return ReadDocumentResults(operation);

      case DeepLOperation.Value17:
      case DeepLOperation.Value18:
      case DeepLOperation.Value19:
      case DeepLOperation.Value20:
        return GetQualityEvaluations(operation);

      case DeepLOperation.Value21:
      case DeepLOperation.Value22:
        return GetGlossaries(operation);

      case DeepLOperation.Value23:
        return GetGlossaryEntries(operation);

      case DeepLOperation.Value24:
      case DeepLOperation.Value25:
      case DeepLOperation.Value26:
        return EnumerateStyles(operation);

      case DeepLOperation.Value27:
      case DeepLOperation.Value28:
        return EnumerateTranslationMemories(operation);

      case DeepLOperation.Value29:
        return GetSegments(operation);

      case DeepLOperation.Value30:
      case DeepLOperation.Value31:
        return GetJobStatus(operation);

      case DeepLOperation.Value32:
      case DeepLOperation.Value33:
        return GetSpokenTermLists(operation);

      case DeepLOperation.Value34:
        return GetSpokenTerms2(operation);

      case DeepLOperation.Value35:
      case DeepLOperation.Value36:
      case DeepLOperation.Value37:
        return ReadVoiceRows(operation);

      case DeepLOperation.Value38:
        return ReadDeveloperKeys(operation);

      case DeepLOperation.Value39:
        return ReadKeyUsageRows(operation);

      case DeepLOperation.Value40:
        return ReadCustomTagUsage(operation);

      // Any operation without a case here fails at once with itgendpl004 rather than returning no
      // rows.
      default:
        throw new DraritixSystemException(operation.GlobalState, operation.ExecutionOptions, "itgendpl004", $"No reader for DeepL object '{operation.Context}'.");
    }
  }

  /// <summary>
  ///    Reads a JSON document from DeepL with a GET request.
  /// </summary>
  private JsonNode GetJson(ParameterReader operationData, string relativeUrl, bool withAuthorizationHeaders = false)
  {
    // Authorization headers are added only on request. The flag after the headers is always the
    // inverse of withAuthorizationHeaders.
    return SendJsonRequest(
      operationData.GlobalState,
      operationData.ExecutionOptions,
      operationData.SqlStep,
      "GET",
      relativeUrl,
      null,
      false,
      true,
      GetCacheSettingsForRequest(operationData.GlobalState, operationData.ExecutionOptions, operationData.Context),
      operationData.Definition,
      operationData.Query,
      operationData.Parameters,
      withAuthorizationHeaders ? GetAuthorizationHeaders() : null,
      !withAuthorizationHeaders,
      null);
  }

  /// <summary>
  ///    Posts a JSON payload to DeepL and parses the JSON response.
  /// </summary>
  private JsonNode PostJson2(ParameterReader operationData, string relativeUrl, JsonNode payload, Dictionary<string, string> headers = null)
  {
    // The payload is serialized once, and the same bytes serve as the request body and as input to
    // the cache fingerprint.
    var content = JsonHelpers.ToUtf8Bytes(payload);

    // The fingerprint is computed from the body alone, with no glossary fingerprint. The execution
    // statistics are discarded.
    return JsonHelpers.ParseJson(SendHttpRequest(
      operationData.GlobalState,
      operationData.ExecutionOptions,
      operationData.SqlStep,
      "POST",
      relativeUrl,
      content,
      "application/json; charset=utf-8",
      false,
      true,
      true,
      headers,
      GetCacheSettingsForRequest(operationData.GlobalState, operationData.ExecutionOptions, operationData.Context),
      operationData.Definition,
      operationData.Query,
      operationData.Parameters,
      out var statistics,
      null,
      ComputeGlossaryFingerprint(content, null)));
  }

  /// <summary>
  ///    Posts a JSON payload after reserving the characters.
  ///    Allows cache wide reuse when the complete payload is fully deterministic.
  /// </summary>
  private (JsonNode node, long reservedCharacters, bool fromCache) PostJsonCached(
  ParameterReader operationData, string relativeUrl, JsonNode payload, Dictionary<string, string> headers, long characterCount, bool fullyDeterministic, string glossaryFingerprint)
  {
    // The characters are reserved before the request is sent. The returned reservation lets the
    // caller settle it against the characters actually billed.
    var reservedCharacters = ReserveCharacters(operationData.GlobalState, operationData.ExecutionOptions, characterCount);
    var content = JsonHelpers.ToUtf8Bytes(payload);

    string responseText;
    ExecutionStatistics statistics;

    try
    {
      // A fully deterministic payload uses GetCacheSettings with a body-plus-glossary fingerprint,
      // so identical requests can be reused across the cache. Any other payload uses
      // GetCacheSettings2 and no fingerprint.
      responseText = SendHttpRequest(
        operationData.GlobalState,
        operationData.ExecutionOptions,
        operationData.SqlStep,
        "POST",
        relativeUrl,
        content,
        "application/json; charset=utf-8",
        false,
        true,
        true,
        headers,
        fullyDeterministic ? GetCacheSettings(operationData.GlobalState, operationData.ExecutionOptions) : GetCacheSettings2(operationData.GlobalState, operationData.ExecutionOptions),
        operationData.Definition,
        operationData.Query,
        operationData.Parameters,
        out statistics,
        null,
        fullyDeterministic ? ComputeGlossaryFingerprint(content, glossaryFingerprint) : null);
    }
    catch (Exception)
    {
      // On any failure the reservation is settled as zero billed characters, and the original
      // exception is rethrown unchanged.
      AdjustBilledCharacters(reservedCharacters, 0);

      throw;
    }

    // fromCache is false when no statistics were returned, which tells the caller whether DeepL
    // was actually called.
    return (node: JsonHelpers.ParseJson(responseText), reservedCharacters: reservedCharacters, fromCache: statistics?.FromCache ?? false);
  }

  /// <summary>
  ///    Total number of characters in the texts.
  /// </summary>
  private static long CountCharacters(List<DeepLTextElement> values)
  {
    // A long is used so that the sum of many texts cannot overflow an int.
    long result = 0;

    foreach (var linkedValue in values)
    {
      // Length counts UTF-16 code units, so "héllo" counts 5 and a character outside the Basic
      // Multilingual Plane, such as an emoji, counts 2.
      result += linkedValue.Text.Length;
    }

    return result;
  }

  /// <summary>
  ///    Reads a non textual response of a DeepL endpoint.
  /// </summary>
  private byte[] GetBytes2(ParameterReader operationData, string relativeUrl, bool applyCacheDuration, Dictionary<string, string> headers)
  {
    // Without headers the bytes are read with a plain GET through GetBytesInternal.
    if (headers == null)
    {
      return HttpWorker.GetBytesInternal(
        operationData.GlobalState,
        operationData.ExecutionOptions,
        operationData.SqlStep,
        this,
        relativeUrl,
        "application/octet-stream",
        operationData.Definition,
        operationData.Query,
        "DEFAULT",
        GetCacheSettingsForRequest(operationData.GlobalState, operationData.ExecutionOptions, operationData.Context),
        null,
        applyCacheDuration,
        false,
        false,
        operationData.Parameters,
        true,
        null,
        out _,
        null);
    }

    // With headers the bytes go through PostReturningBytes, but the method passed is "GET".
    return HttpWorker.PostReturningBytes(
      operationData.GlobalState,
      operationData.ExecutionOptions,
      operationData.SqlStep,
      this,
      "READ",
      relativeUrl,
      headers,
      null,
      null,
      GetCacheSettingsForRequest(operationData.GlobalState, operationData.ExecutionOptions, operationData.Context),
      operationData.Definition,
      operationData.Query,
      false,
      operationData.Parameters,
      out _,
      "application/octet-stream",
      null,
      applyCacheDuration,
      false,
      null,
      "GET",
      null,
      true,
      null);
  }

  /// <summary>
  ///    Applies the percent encoding to an identifier in a URL.
  /// </summary>
  private static string EscapeId(string id)
  {
    // The identifier is fully percent-encoded so it stays within one path or query segment. For
    // example, "a b/c" becomes "a%20b%2Fc".
    return Uri.EscapeDataString(id);
  }

  /// <summary>
  ///    Reads the glossary filtered on its ID, or else all glossaries.
  /// </summary>
  private IEnumerable<JsonNode> GetGlossaries2(ParameterReader queryObject)
  {
    // A glossary_id from a filter or parameter narrows the read to one GET on that glossary,
    // returned as a one-element sequence.
    var glossaryId = queryObject.Translate("glossary_id");

    if (glossaryId != null)
    {
      return [GetJson(queryObject, "/v3/glossaries/" + EscapeId(glossaryId), false)];
    }

    // Without an ID, the "glossaries" array of the list endpoint is returned.
    return JsonHelpers.GetPropertyArray(GetJson(queryObject, "/v3/glossaries", false), "glossaries");
  }

  /// <summary>
  ///    Reads the entries of a glossary dictionary, as delivered in TSV format as per DeepL's API.
  /// </summary>
  internal List<(string sourceTerm, string targetTerm)> GetGlossaryEntries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string glossaryId, string sourceLanguage, string targetLanguage, CacheSettings cacheSettings
  = null)
  {
    // Both language codes are escaped into the query string. When the caller gives no cache
    // settings, GetCacheSettings2 applies.
    var entryList = SendJsonRequest(
      owner,
      executionOptions,
      sqlExecutionStep,
      "GET",
      $"/v3/glossaries/{EscapeId(glossaryId)}/entries?source_lang={EscapeId(sourceLanguage)}&target_lang={EscapeId(targetLanguage)}",
      null,
      false,
      true,
      cacheSettings ?? GetCacheSettings2(owner, executionOptions),
      objectDefinition,
      null,
      null,
      null,
      true,
      null);

    // The glossary entry list is delivered in TSV.

    var glossaryEntries = JsonHelpers.GetPropertyArray(entryList, "dictionaries").FirstOrDefault();

    // Only the first dictionary in the response is parsed, which fits the single language pair
    // asked for in the URL.
    return DeepLGlossaryEntries.ParseTsv(JsonHelpers.GetPropertyText(glossaryEntries, "entries"));
  }

  /// <summary>
  ///    Reads the spoken terms filtered on their ID, or else all spoken terms.
  /// </summary>
  private IEnumerable<JsonNode> GetSpokenTerms(ParameterReader queryObject)
  {
    // This follows the same pattern as GetGlossaries2: one GET when spoken_terms_id is given,
    // otherwise the "spoken_terms" array of the list endpoint.
    var spokenTermsId = queryObject.Translate("spoken_terms_id");

    if (spokenTermsId != null)
    {
      return [GetJson(queryObject, "/v3/spoken-terms/" + EscapeId(spokenTermsId), false)];
    }

    return JsonHelpers.GetPropertyArray(GetJson(queryObject, "/v3/spoken-terms", false), "spoken_terms");
  }

  /// <summary>
  ///    Reads the non-empty entry lines of spoken terms for a language.
  /// </summary>
  internal List<string> GetSpokenTermEntries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string spokenTermsId, string language, CacheSettings cacheSettings = null)
  {
    var entryList = SendJsonRequest(
      owner,
      executionOptions,
      sqlExecutionStep,
      "GET",
      "/v3/spoken-terms/" + EscapeId(spokenTermsId) + "/entries?lang=" + EscapeId(language),
      null,
      false,
      true,
      cacheSettings ?? GetCacheSettings2(owner, executionOptions),
      objectDefinition,
      null,
      null,
      null,
      true,
      null);

    // A missing "entries" gives an empty list. Lines are split on "\n", a trailing "\r" is removed
    // and empty lines are dropped. For example, "a\r\n\r\nb" gives ["a", "b"].
    return (JsonHelpers.GetPropertyText(entryList, "entries") ?? string.Empty)
      .Split('\n')
      .Select(line => line.TrimEnd('\r'))
      .Where(line => line.Length > 0)
      .ToList();
  }

  /// <summary>
  ///    Constructs a row from the management key listing, with the new management API column names.
  /// </summary>
  internal static JsonObject BuildKeyJson(JsonNode key)
  {
    // Values that are still attached to the source document are cloned, because a System.Text.Json
    // node can have only one parent. is_deactivated becomes false when it is absent. Both usage
    // limits are read from the nested "usage_limits" object.
    return new JsonObject()
    {
      ["key_id"]                        = JsonHelpers.GetPropertyText(key, "key_id"),
      ["label"]                         = JsonHelpers.GetPropertyText(key, "label"),
      ["usage_limit_characters"]        = JsonHelpers.GetPropertyLong(key?["usage_limits"], "characters"),
      ["usage_limit_speech_to_text_ms"] = JsonHelpers.GetPropertyLong(key?["usage_limits"], "speech_to_text_milliseconds"),
      ["is_deactivated"]                = JsonHelpers.GetPropertyBool(key, "is_deactivated").GetValueOrDefault(),
      ["creation_time"]                 = JsonHelpers.GetPropertyClone(key, "creation_time"),
      ["deactivated_time"]              = JsonHelpers.GetPropertyClone(key, "deactivated_time")
    };
  }

  /// <summary>
  ///    Constructs a usage row of a key from a usage entry.
  /// </summary>
  private static JsonObject BuildUsageJson(JsonNode usageEntry, string defaultApiKey, string defaultApiKeyLabel, JsonNode usageDate)
  {
    // The key and its label come from the caller, not from the usage entry. Speech-to-text minutes
    // are read as a decimal, while the character counts are read as longs.
    return new JsonObject()
    {
      ["api_key"]                       = defaultApiKey,
      ["api_key_label"]                 = defaultApiKeyLabel,
      ["usage_date"]                    = usageDate,
      ["total_characters"]              = JsonHelpers.GetPropertyLong(usageEntry, "total_characters"),
      ["text_translation_characters"] = JsonHelpers.GetPropertyLong(usageEntry, "text_translation_characters"),
      ["document_translation_characters"] = JsonHelpers.GetPropertyLong(usageEntry, "document_translation_characters"),
      ["text_improvement_characters"] = JsonHelpers.GetPropertyLong(usageEntry, "text_improvement_characters"),
      ["speech_to_text_minutes"]        = JsonHelpers.GetPropertyDecimal(usageEntry, "speech_to_text_minutes")
    };
  }

  /// <summary>
  ///    Parses the text_list parameter, a JSON array of texts or of objects with a text and its options.
  /// </summary>
  private static List<DeepLTextElement> ParseTextList(ParameterReader queryObject)
  {
    // The parameter is required. The text is parsed as JSON and must be an array, otherwise a
    // ValidationException is thrown.
    var filterValue = queryObject.RequireParameter("text_list");

    JsonNode parsedFilterValue;

    try
    {
      parsedFilterValue = JsonNode.Parse(filterValue);
    }
    catch (System.Text.Json.JsonException ojie)
    {
      // Invalid JSON and valid JSON that is not an array give the same translated message, but
      // different codes: itgendpl017 here and itgendpl036 below.
      throw new ValidationException(queryObject.GlobalState, queryObject.ExecutionOptions, "itgendpl017", GetTranslation(queryObject.GlobalState, queryObject.ExecutionOptions, "fenladex_dpl_text_list_not_json_array"), null, null, null, ojie);
    }

    if (parsedFilterValue is not JsonArray javArray)
    {
      throw new ValidationException(queryObject.GlobalState, queryObject.ExecutionOptions, "itgendpl036", GetTranslation(queryObject.GlobalState, queryObject.ExecutionOptions, "fenladex_dpl_text_list_not_json_array"));
    }

    var result = new List<DeepLTextElement>(javArray.Count);

    foreach (var item in javArray)
    {
      // The position is 1-based and equals the element's index plus one. For example, the third
      // element has position 3, and that number appears in the validation message.
      var position = result.Count + 1;

      string                  text;

      // An object element may carry its own key, languages, glossary and context.

      string key = null;
      string langTarget         = null;
      string langSource         = null;
      string glossaryId         = null;
      string context            = null;

      // An object element gives its text and optional per-text settings. Any other element is read
      // as a scalar. For example, ["a", {"text":"b","target_lang":"DE"}] gives two elements, and
      // only the second carries a target language.
      if (item is JsonObject jojItem)
      {
        text              = JsonHelpers.GetPropertyText(jojItem, "text");
        key               = JsonHelpers.GetPropertyText(jojItem, "key");
        langTarget        = JsonHelpers.GetPropertyText(jojItem, "target_lang");
        langSource        = JsonHelpers.GetPropertyText(jojItem, "source_lang");
        glossaryId        = JsonHelpers.GetPropertyText(jojItem, "glossary_id");
        context           = JsonHelpers.GetPropertyText(jojItem, "context");
      }
      else
      {
        text = JsonHelpers.GetScalarText(item);
      }

      // A text that is missing, such as an object without "text" or a null element, fails with
      // itgendpl018 and names the element's position.
      if (text == null)
      {
        throw new ValidationException(queryObject.GlobalState, queryObject.ExecutionOptions, "itgendpl018", StringifyFormat.FormatSafe(GetTranslation(queryObject.GlobalState, queryObject.ExecutionOptions, "fenladex_dpl_text_list_element_invalid_par1"), position));
      }

      // The elements keep their input order, so later results can be lined up with them by
      // position.
      result.Add(new DeepLTextElement(position, key, text, langTarget, langSource, glossaryId, context));
    }

    return result;
  }

  /// <summary>
  ///    The texts of the elements as a JSON array.
  /// </summary>
  private static JsonArray ToTextJsonArray(List<DeepLTextElement> texts)
  {
    var result = new JsonArray();

    foreach (var text in texts)
    {
      // The texts keep the same order as the elements, so DeepL's translations can be matched back
      // to the elements by index.
      result.Add(text.Text);
    }

    return result;
  }

  /// <summary>
  ///    Builds the options of a translation request from the parameters.
  /// </summary>
  private static JsonObject BuildTranslateOptions(ParameterReader request)
  {
    var builder = new OptionsBuilder();

    builder.request = request;
    // show_billed_characters is always requested, so the response reports billed characters for
    // each text.
    builder.options = new JsonObject() { ["show_billed_characters"] = true };

    // Each setter adds its option only when the parameter of the same name has a value, and
    // receives the builder by reference so it can add to the same options object.
    SetOptionalString    ("formality",             ref builder);
    SetOptionalString    ("model_type",            ref builder);
    SetOptionalString    ("split_sentences",       ref builder);
    SetOptionalBool      ("preserve_formatting",   ref builder);
    SetOptionalString    ("tag_handling",          ref builder);
    SetOptionalString    ("tag_handling_version",  ref builder);
    SetOptionalBool      ("outline_detection",     ref builder);
    SetOptionalStringList("non_splitting_tags",    ref builder);
    SetOptionalStringList("splitting_tags",        ref builder);
    SetOptionalStringList("ignore_tags",           ref builder);
    SetOptionalStringList("glossary_ids",          ref builder);
    SetOptionalString    ("style_id",              ref builder);
    SetOptionalString    ("translation_memory_id", ref builder);

    // The threshold is added only when it can be read as a long.
    if (builder.request.GetParameterLong("translation_memory_threshold") is { } translationMemoryThreshold)
    {
      builder.options["translation_memory_threshold"] = translationMemoryThreshold;
    }

    if (builder.request.GetParameterText("custom_instructions") is { } customInstructions)
    {
      // custom_instructions must itself be valid JSON text; otherwise JsonNode.Parse throws a
      // JsonException.
      builder.options["custom_instructions"] = JsonNode.Parse(customInstructions);
    }

    return builder.options;
  }

  /// <summary>
  ///    The request context for a DeepL object, or null when the object is not a DeepL object.
  /// </summary>
  private ObjectRequestContext CreateObjectContext(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters)
  {
    // The object definition is looked up by the fully qualified name of the entity fields in the
    // container metadata.
    var fullyQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

    DeepLOperation virtualTableOrView;

    // A null definition, or one whose tag is not a DeepLOperation, falls through to default and
    // yields null.
    switch (objectDefinition?.Tag)
    {
      case DeepLOperation virtualTableOrViewTag:
        virtualTableOrView = virtualTableOrViewTag;
        break;

      default:
        return null;
    }

    return new ObjectRequestContext(this, owner, executionOptions, sqlExecutionStep, virtualTableOrView, objectDefinition, queryObject, parameters);
  }

  /// <summary>
  ///    A glossary dictionary body with TSV entries.
  /// </summary>
  private static JsonObject BuildGlossaryBody(string sourceLanguage, string targetLanguage, string entries)
  {
    // The entries are sent as one TSV string, with entries_format set to "tsv" to match.
    return new JsonObject()
    {
      ["source_lang"]  = sourceLanguage,
      ["target_lang"]  = targetLanguage,
      ["entries"]      = entries,
      ["entries_format"] = "tsv"
    };
  }

  /// <summary>
  ///    Display text of a name with its language pair.
  /// </summary>
  private static string FormatLanguagePair(string name, string sourceLanguage, string targetLanguage)
  {
    // For example, ("Terms", "EN", "NL") gives "Terms EN-NL".
    return $"{name} {sourceLanguage}-{targetLanguage}";
  }

  /// <summary>
  ///    Returns whether the glossary holds a dictionary for the language pair.
  /// </summary>
  private bool HasLanguagePair(ObjectRequestContext operation, string glossaryId, string sourceLanguage, string targetLanguage)
  {
    // The glossary is read fresh through GetCacheSettings2, not through the operation's own cache
    // settings.
    var glossaryDictionaryList = SendJsonRequest(operation.GlobalState, operation.ExecutionOptions, operation.ExecutionStep, "GET", $"/v3/glossaries/{EscapeId(glossaryId)}", null, false, true, GetCacheSettings2(operation.GlobalState, operation.ExecutionOptions),
      operation.TargetObject, null, null, null, true, null);

    // Language codes are compared case-insensitively, so "en"-"nl" matches a dictionary listed as
    // "EN"-"NL". A glossary with no dictionaries gives false.
    return JsonHelpers.GetPropertyArray(glossaryDictionaryList, "dictionaries").Any(x => string.Equals(JsonHelpers.GetPropertyText(x, "source_lang"), sourceLanguage, StringComparison.OrdinalIgnoreCase) &&
      string.Equals(JsonHelpers.GetPropertyText(x, "target_lang"), targetLanguage, StringComparison.OrdinalIgnoreCase));
  }
}
