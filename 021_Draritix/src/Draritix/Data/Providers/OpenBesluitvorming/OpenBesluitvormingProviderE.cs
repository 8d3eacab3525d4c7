/*
 * Reads the Open Besluitvorming platform over HTTP and exposes it as a read-only provider with
 * sources as partitions. GetResponseText makes each call through HttpWorker; when an HTTP error
 * carries a body, GetErrorFromResponseContent turns the platform's status and error code into a
 * translated error that can request a retry and longer partition wait times. The partition list is
 * built once from the source catalog under a lock and reused afterwards, while the selected codes
 * are worked out again on each request. Export objects are routed by their ExportEntity tag to a
 * reader, and ReadSnapshotPage pages the NDJSON export snapshot with cursors taken from the
 * response headers, which ReadDocumentChanges then turns into document records. File management
 * calls are forwarded to a file tree that is created on first use.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Merges the predefined 30-day, all-user, unencrypted cache profile with the execution options
    /// as a temporary cache, passing whether the source is public; the one-day variant below does
    /// the same with the one-day profile.
    /// </summary>
    internal CacheSettings CreateThirtyDayCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
      => PredefinedCacheSettings.AllUserEnabledMax30DaysNoEncryptionSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    internal CacheSettings CreateOneDayCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
      => PredefinedCacheSettings.AllUserEnabledMax1DayNoEncryptionSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
    
    /// <summary>
    /// Gets the text of a call to the API.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step in execution tree.</param>
    /// <param name="path">The path of the call.</param>
    /// <param name="acceptType">The content type to accept.</param>
    /// <param name="cacheSettings">settings for caching this call</param>
    /// <param name="objectDefinition">meta data of the DataContainer to read</param>
    /// <param name="queryObject">query object containing the container to be read and required fields</param>
    /// <param name="parameters">parameters provided; these parameters will be combined with the url</param>
    /// <param name="partitionCode">Yields the call within the context of the selected partition.</param>
    /// <param name="callSafeName">safe call designator; when not provided, one will be derived.</param>
    /// <returns>Response text.</returns>
    internal string GetResponseText(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string path,
      string acceptType,
      CacheSettings cacheSettings,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      ParameterList parameters,
      string partitionCode,
      out ExecutionStatistics executionStatistics,
      string callSafeName = null)
    {
      // Only a DraritixHttpException that carries a response payload is mapped here; every other
      // exception leaves the method as thrown.
      try
      {
        // The full URL comes from BuildApiUrl(path). The statistics returned through the out
        // parameter carry the response headers that ReadSnapshotPage reads for paging.
        return HttpWorker.GetInternal(owner, executionOptions, sqlExecutionStep, this, BuildApiUrl(path), null, acceptType, objectDefinition, queryObject, partitionCode, cacheSettings, callSafeName, true, false, parameters, null, null, true, out executionStatistics, out _, null, true);
      }
      catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
      {
        // An error answer of the platform is raised with its message code and text (GetErrorFromResponseContent, whose
        // codes IsNotFoundError looks for); one it gives none for as it came.
        Exception refusal = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, queryObject, partitionCode, exception.ResponsePayload, parameters, BuildApiUrl(path), DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? callSafeName);

        // The refusal is null when the mapping declines the status (no status, or a 5xx other than
        // 503 and 504) or when GetException yields nothing; the bare throw then keeps the original
        // exception and its stack trace.
        if (refusal == null)
        {
          throw;
        }

        // The mapped exception replaces the HTTP exception, so callers see the platform's code and
        // message instead of the raw HTTP failure.
        throw refusal;
      }
    }

    /// <summary>
    /// Parses the JSON answer of a call.
    /// </summary>
    internal JsonNode GetResponseJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string path, CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string partitionCode, string callSafeName = null)
      => OpenBesluitvormingJson.TryParse(GetResponseText(owner, executionOptions, sqlExecutionStep, path, "application/json", cacheSettings, objectDefinition, queryObject, parameters, partitionCode, out _, callSafeName));

    /// <summary>
    /// Downloads the byte content of a document or of an original attachment. Downloads from storage are
    /// sequenced.
    /// </summary>
    internal byte[] DownloadBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, out ExecutionStatistics executionStatistics)
    {
      // URLs that IsStorageUrl does not accept are downloaded at once, without taking a slot from
      // downloadLimiter.
      if (!IsStorageUrl(url))
        return GetBytes(owner, executionOptions, sqlExecutionStep, url, objectDefinition, queryObject, "*/*", "DEFAULT", cacheSettings, true, true, false, null, parameters, false, null, out executionStatistics, null);

      // The wait sits before the try on purpose: if cancellation ends the wait, no slot was taken,
      // and the finally block must not release one.
      downloadLimiter.Wait(executionOptions.CancellationToken);
      try
      {
        return GetBytes(owner, executionOptions, sqlExecutionStep, url, objectDefinition, queryObject, "*/*", "DEFAULT", cacheSettings, true, true, false, null, parameters, false, null, out executionStatistics, null);
      }

      finally
      {
        // Releasing in finally frees the slot even when GetBytes throws, so a failed download does
        // not block the storage downloads that follow.
        downloadLimiter.Release();
      }
    }


    /// <summary>
    /// Encodes a string as a URL parameter value.
    /// </summary>
    internal static string EscapeSegment(string value)
      => Uri.EscapeDataString(value);
    
    /// <summary>
    /// Turns an error response into processing instructions: the HTTP status is checked first, then
    /// the API error code in the body, then the status again. The result holds a provider error
    /// code, a translated message and the retry and backoff flags. Null means "not handled", and
    /// GetResponseText then rethrows the original exception.
    /// </summary>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
    {
      // A missing response or a missing status code yields 0, which the check below declines.
      Int32 httpStatusCode
        = (Int32) (httpWebResponse?.StatusCode ?? 0);

      // The answer body of the Open Besluitvorming API: error, code, hint and request_id.
      JsonNode jsonResponse
        = OpenBesluitvormingJson.TryParse(responseText);

      // The API code is read before the status check so that the nested switch and the final
      // message can both use it; it is null when the body is not JSON or has no "code".
      string apiErrorCode
        = OpenBesluitvormingJson.GetString(jsonResponse, "code");

      // Example: 500 and 502 return null, while 503, 504, 429 and every 4xx are mapped. A status
      // of 0 also returns null.
      if (httpStatusCode == 0 || (httpStatusCode >= 500 && httpStatusCode != 503 && httpStatusCode != 504))
        return null;

      // Without an "error" field the message falls back to the raw body, cut to 512 characters
      // with an ellipsis; if the body is null as well, the message part stays empty.
      string
        apiMessage
          = OpenBesluitvormingJson.GetString(jsonResponse, "error")
            ?? responseText?.CutOutWithEllipsis(512),

        apiHint
          = OpenBesluitvormingJson.GetString(jsonResponse, "hint"),

        apiRequestId
          = OpenBesluitvormingJson.GetString(jsonResponse, "request_id");

      string
        error,
        errorTranslated
          ;

      Boolean
        doRetry = false,
        doIncreasePartitionWaitTimes = false
          ;

      // The three statuses handled first take precedence over any API code in the body; 429 and
      // 503 set both flags, so the call is retried after longer partition waits.
      switch (httpStatusCode)
      {
        // Too many requests: back off and retry.

        case 429:
          error = "itgenobv005";
          errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_too_many_requests");

          doRetry = true;
          doIncreasePartitionWaitTimes = true;

          break;

        // The search is busy: back off and retry.

        case 503:
          error = "itgenobv006";
          errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_search_busy");

          doRetry = true;
          doIncreasePartitionWaitTimes = true;

          break;

        // A search timeout is reported but not retried: both flags stay false.
        case 504:
          error = "itgenobv007";
          errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_search_timeout");

          break;


        // 404 and 410 fall through to the default on purpose, so a recognised API code wins.
        // Example: a 404 with code "unknown_organization" becomes itgenobv008, not itgenobv010.
        case 404:
        case 410:

        default:
          // These API codes are matched whatever the status is, for example on a 400 or a 404.
          switch (apiErrorCode)
          {
            // The source is unknown or missing.

            case "unknown_organization":
            case "unknown_export_source":
            case "missing_export_source":
              error = "itgenobv008";
              errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_unknown_organization");

              break;
            
            case "unsupported_phrase_slop":
              error = "itgenobv009";
              errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_unsupported_phrase_slop");

              break;
            
            default:
              switch (httpStatusCode)
              {
                case 404:
                  error = "itgenobv010";
                  // Both PDF codes share error itgenobv010 with a plain 404 and differ only in the
                  // translated text; IsNotFoundError looks for that code.
                  errorTranslated = TranslateKey(owner, executionOptions, apiErrorCode == "pdf_not_found" || apiErrorCode == "pdf_page_not_found" ? "fenladex_obv_pdf_not_found" : "fenladex_obv_not_found");

                  break;
                
                case 410:
                  error = "itgenobv011";
                  errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_removed");

                  break;

                // A 400 gets the invalid-parameter message only when its API code is none of those
                // matched above.
                case 400:
                  error = "itgenobv012";
                  errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_invalid_parameter");

                  break;
                
                // Any other status that reaches this point, such as 401 or 403, is reported as a
                // refused request.
                default:
                  error = "itgenobv013";
                  errorTranslated = TranslateKey(owner, executionOptions, "fenladex_obv_request_refused");

                  break;
              }

              break;
          }

          break;
      }

      // Example: a 429 without code, hint or request id ends with " (HTTP 429, -)"; a hint is
      // added after the message with a single space, and a request id is added as ", request <id>"
      // inside the parentheses.
      string message
        = errorTranslated + " Open Besluitvorming: "
        + apiMessage
        + (string.IsNullOrEmpty(apiHint) ? string.Empty : " " + apiHint)
        + $" (HTTP {httpStatusCode}, {apiErrorCode ?? "-"}" + (apiRequestId == null ? string.Empty : ", request " + apiRequestId) + ")";

      // The flags are passed in the order retry, then increase partition wait times; the last
      // argument is always false here. The qualified object name is null when no object definition
      // is given.
      ODataErrorProcessingInstructions result
        = new ODataErrorProcessingInstructions(new OData4Error(owner, executionOptions, error, message, null, null, null, occurredUtc, Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode), doRetry, doIncreasePartitionWaitTimes, false);

      // The debug trace records the mapping from HTTP status and API code to the provider code for
      // each handled error.
      DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Open Besluitvorming HTTP {httpStatusCode} '{apiErrorCode}' to {error}.", "itgenobv014", LoggingLevel.Debug);

      return result;
    }

    /// <summary>
    /// Translates a message file key to the user language.
    /// </summary>
    internal static string TranslateKey(GlobalState owner, ExecutionOptions executionOptions, string key)
      => ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);

    /// <summary>
    /// The singular and plural partition labels come from the message file, so they follow the
    /// user's language.
    /// </summary>
    public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
      => TranslateKey(owner, executionOptions, "fenladex_obv_source");
    
    public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
      => TranslateKey(owner, executionOptions, "fenladex_obv_sources");

    /// <summary>
    /// Partitions are required and several may be selected at once; SupportsNoSelectedPartitions
    /// false declares that a query cannot run without a selected source.
    /// </summary>
    public override Boolean SupportsPartitions
      => true;

    public override Boolean SupportsNoSelectedPartitions
      => false;

    public override Boolean SupportsMultipleSelectedPartitions
      => true;

    public override Boolean IsDataModelStatic
      => true;
    
    /// <summary>
    /// Returns the cached partitions together with the currently selected codes. The list is built
    /// from the API only on the first call for this instance.
    /// </summary>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Boolean failWhenPartitionListNotAvailable)
    {
      // A closed provider returns an Error status with no partition info instead of throwing.
      if (!IsOpened)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgenobv022", LoggingLevel.Debug);

        PartitionInfo partitionInfoOpen
          = null;

        return (ActionResultStatus.Error, partitionInfoOpen);
      }

      // Double-checked locking: the outer test skips the lock once the list exists, and the inner
      // test stops a second thread from rebuilding it after waiting. Because the list is cached,
      // isSelected on each Partition reflects the selection at build time, whereas the code array
      // below reflects the current one.
      if (partitions == null)
      {
        lock (partitionLock)
        {
          if (partitions == null)
            partitions
              = _buildPartitions(owner, executionOptions, sqlExecutionStep);
        }
      }

      // Every selected partition is passed on as a code, in catalog order.
      List<string> selectedPartitionCodesLocal
        = new List<string>(partitions.Count);

      foreach (Partition partition in partitions)
      {
        // A null SelectedPartitionCodes selects every partition; otherwise codes keep the catalog
        // order, not the order of the selection.
        if (SelectedPartitionCodes == null || Array.IndexOf(SelectedPartitionCodes, partition.Code) >= 0)
          selectedPartitionCodesLocal.Add(partition.Code);
      }

      PartitionInfo partitionInfo
        = new PartitionInfo(owner, executionOptions, Manager, this, partitions, selectedPartitionCodesLocal.ToArray());

      return (ActionResultStatus.Successful, partitionInfo);
    }

    /// <summary>
    /// Builds the partition list from the source catalog. Sources that the platform no longer imports stay out of the
    /// list: the export refuses them with an error.
    /// </summary>
    private PartitionCollection _buildPartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The catalog call uses "DEFAULT" as partition and "sources" as call name, and caches
      // through the metadata settings merged as a temporary cache.
      JsonArray sources
        = OpenBesluitvormingJson.GetArray(
            GetResponseJson(owner, executionOptions, sqlExecutionStep, "/api/sources", GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource), null, null, null, "DEFAULT", "sources"),
            "sources");

      // Capacity is the catalog size; skipped sources leave the collection smaller.
      PartitionCollection result
        = new PartitionCollection(sources.Count);

      foreach (JsonNode source in sources)
      {
        // The key of the source is the partition code: it is the value of the 'source' parameter on the calls.
        string key
          = OpenBesluitvormingJson.GetString(source, "key");

        // Aggregates over multiple sources are no separate export sources.

        if (string.IsNullOrEmpty(key)
            || OpenBesluitvormingJson.GetBool(source, "isAggregate") == true)
          continue;

        // Comparing with true also skips sources whose "implemented" field is missing, null or not
        // a boolean.
        if (OpenBesluitvormingJson.GetBool(source, "implemented") != true)
        {
          // Sources that are not implemented stay invisible: the export refuses them.
          DraritixTrace.WriteLine(owner, executionOptions, $"Skip source '{key}' as a partition: the platform no longer imports it and the export refuses it.", "itgenobv023", LoggingLevel.Debug);

          continue;
        }

        // Only sources that passed all three checks above reach this trace and become partitions.
        DraritixTrace.WriteLine(owner, executionOptions, $"Register source '{key}' as a partition.", "itgenobv023", LoggingLevel.Debug);

        string
          label
            = OpenBesluitvormingJson.GetString(source, "label"),

          organizationType
            = OpenBesluitvormingJson.GetString(source, "organizationType");

        // When partition codes are selected, only those sources remain selected.
        bool isSelected
          = SelectedPartitionCodes == null
            || Array.IndexOf(SelectedPartitionCodes, key) >= 0;

        // Partitions are read-only and are never selected by default. Example description: label
        // "A", type "municipality" and no supplier give "A (municipality, )".
        result.Add(
          owner,
          executionOptions,
          new Partition(
            owner,
            executionOptions,
            code: key,
            shortName: key,
            name: label,
            description: $"{label} ({organizationType}, {OpenBesluitvormingJson.GetString(source, "supplier")})",
            allowWrite: false,

            isSelectedByDefault: false,
            isSelected: isSelected,
            
            isActive: true,

            companyName: label + " (" + key + ")"
    ));
      }
      
      return result;
    }
    
    #region FileService

    /// <summary>
    /// The file tree is created on first access and kept in fileTree; each file management method
    /// below forwards to it unchanged.
    /// </summary>
    private FileManagementTree LazyFileTree
      => fileTree ??= new FileManagementTree(new BesluitvormingFileTree(this));

    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
      => LazyFileTree.ListFolder(owner, executionOptions, folderPath);

    public Byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, Int64 offset, Int32 length)
      => LazyFileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, Int64 offset, Int64 size, Byte[] data, Boolean newVersion)
      => LazyFileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
      => LazyFileTree.CreateFolder(owner, executionOptions, folderPath);

    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
      => LazyFileTree.Delete(owner, executionOptions, path);

    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
      => LazyFileTree.Move(owner, executionOptions, sourcePath, targetPath);

    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
      => LazyFileTree.GetChanges(owner, executionOptions, cursor);

    /// <summary>
    /// The answer comes from the tree alone; owner and options are not used.
    /// </summary>
    public Boolean IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
      => LazyFileTree.IsReadOnly;

    #endregion

    /// <summary>
    /// The static table and the instance override both return ThroughputTables.Table.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfOpenBesluitvormingProvider
      => ThroughputTables.Table;

    public override StaticThroughputTable StaticThroughput
      => StaticThroughputOfOpenBesluitvormingProvider;

    /// <summary>
    /// Objects whose Tag is not an ExportEntity go to the generic JSON reader of the base class;
    /// export objects are read through a QueryContext2 that bundles the call arguments.
    /// </summary>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string partitionCode, string basePath, List<JsonWalkInfo> allFieldTypes, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string callSafeNameOverrule, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
      if (objectDefinition.Tag is not ExportEntity exportEntity)
        return base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);

      QueryContext2 context
        = new QueryContext2(owner, executionOptions, sqlExecutionStep, exportEntity, objectDefinition, queryObject, parameters, partitionCode);

      return ReadNamedArrays(context, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
    }

    /// <summary>
    /// Reads JSON rows into named arrays.
    /// </summary>
    /// <param name="context">Call context.</param>
    /// <param name="jsonResult">JSON rows.</param>
    /// <param name="jsonAttributeList">List of JSON attributes to be read.</param>
    /// <param name="fields">Fields to be returned.</param>
    /// <param name="partitionCode">Partition code.</param>
    /// <param name="callSafeName">Safe call designator.</param>
    /// <param name="selectFields">Set of to be selected fields.</param>
    /// <param name="namedArrayPool">Pool of named arrays.</param>
    private List<NamedArray> ReadRows(
      QueryContext2 context,
      JsonArray jsonResult,
      List<JsonWalkInfo> jsonAttributeList,
      JsonDatabaseColumnDefinitionCollection fields,
      string partitionCode,
      string callSafeName,
      HashSet<string> selectFields,
      NamedArrayPool namedArrayPool)
    {
      // The list is sized to the JSON row count. An empty array returns it straight away, without
      // a call to ReadDataFromJsonToken.
      List<NamedArray> namedArrayCollection
        = new List<NamedArray>(jsonResult.Count);

      if (jsonResult.Count == 0)
      {
        return namedArrayCollection;
      }

      // Row numbering restarts at 0 on each call; ReadDataFromJsonToken advances it through ref
      // while it reads the rows.
      Int64 startRowNumber
        = 0L;

      // A fresh AdditionalResultInformation is passed, so any extra result data is not returned to
      // the caller.
      ReadDataFromJsonToken(context.GlobalState, context.ExecutionOptions, context.SqlStep, JsonValueRef.Of(context.GlobalState, context.ExecutionOptions, jsonResult), null, null, jsonAttributeList, namedArrayCollection, context.ObjectDefinition, fields, context.QueryObject, context.Parameters, ref startRowNumber, new AdditionalResultInformation(), partitionCode, callSafeName, selectFields, null, namedArrayPool);

      return namedArrayCollection;
    }

    /// <summary>
    /// Whether an exception or one of its inner exceptions reports a missing or removed item.
    /// </summary>
    private static bool IsNotFoundError(Exception exception)
    {
      // The whole inner-exception chain is searched, because the HTTP failure may be wrapped by
      // other exceptions.
      for (Exception current = exception; current != null; current = current.InnerException)
      {
        // The status code is matched only when the Data entry holds a boxed int; any other type is
        // ignored.
        if (current.Data["draritix-http-response-status-code-number"] is int statusCode
            && (statusCode == 404 || statusCode == 410))
          return true;

        // This also catches exceptions built from the mapped errors, since itgenobv010 stands for
        // 404 and itgenobv011 for 410 in GetErrorFromResponseContent.
        if (current.Message.Contains("itgenobv010", StringComparison.Ordinal)
            || current.Message.Contains("itgenobv011", StringComparison.Ordinal))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Retrieves the rows of the requested object.
    /// </summary>
    private IEnumerable<JsonObject> ReadObjectsByKind(QueryContext2 context)
    {
      // Several modes share one reader. Meetings and their agenda items both read "meeting"
      // records, and the three status and coverage modes share EnumerateSourceStatus.
      switch (context.Mode)
      {
        case ExportEntity.Sources: return EnumerateSources(context);
        case ExportEntity.SourceStatuses:
        case ExportEntity.SupplierStatuses:
        case ExportEntity.SourceCoverageMissingSamples: return EnumerateSourceStatus(context);
        case ExportEntity.Statistics: return EnumerateStats(context);
        case ExportEntity.Meetings:
        case ExportEntity.MeetingAgendaItems: return ReadEntityRecords(context, "meeting");
        case ExportEntity.Documents: return ReadEntityRecords(context, "document");
        case ExportEntity.Motions:
        case ExportEntity.MotionVotes: return ReadEntityRecords(context, "motion");
        case ExportEntity.Recordings:
        case ExportEntity.RecordingChapters: return ReadEntityRecords(context, "recording");
        case ExportEntity.Committees: return ReadEntityRecords(context, "committee");
        case ExportEntity.Parties: return ReadEntityRecords(context, "party");
        case ExportEntity.ExportChanges: return EnumerateChanges(context);
        case ExportEntity.SearchResults: return EnumerateSearchResults(context);
        case ExportEntity.MeetingById:
        case ExportEntity.DocumentById:
        case ExportEntity.MotionById:
        case ExportEntity.MeetingAgendaItemsById:
        case ExportEntity.MeetingDocumentsById:
        case ExportEntity.MeetingMotionsById:
        case ExportEntity.MeetingRecordingsById:
        case ExportEntity.RecordingSegmentsById:
        case ExportEntity.DocumentTextById: return EnumerateEntityRows(context);
        case ExportEntity.DocumentPdfById: return ReadPdfDocuments(context);
        case ExportEntity.DocumentPageImageById: return ReadPdfPages(context);

        default:
          // A mode without a case here fails with itgenobv016 instead of returning no rows.
          throw new DraritixSystemException(context.GlobalState, context.ExecutionOptions, "itgenobv016", $"No reader for Open Besluitvorming object '{context.Mode}'.");
      }
    }

    /// <summary>
    /// Gets the JSON answer of a call within the context of the query.
    /// </summary>
    private JsonNode GetEntityJson(QueryContext2 context, string path, CacheSettings cacheSettings = null)
      => GetResponseJson(context.GlobalState, context.ExecutionOptions, context.SqlStep, path, cacheSettings ?? GetHttpCacheSettings(context.GlobalState, context.ExecutionOptions), context.ObjectDefinition, context.QueryObject, context.Parameters, context.QueryText, null);

    /// <summary>
    /// Gets the JSON answer of a call, which must hold the given property.
    /// </summary>
    private JsonNode GetRequiredJson(QueryContext2 context, string path, string requiredProperty, CacheSettings cacheSettings = null)
    {
      // Without explicit cache settings the general HTTP cache settings are used.
      JsonNode result
        = GetEntityJson(context, path, cacheSettings);

      // A null answer or a missing required property is treated the same way, so callers can read
      // that property without a null check.
      if (result == null || OpenBesluitvormingJson.Get(result, requiredProperty) == null)
        throw CreateUnexpectedAnswerException(context, path, result?.ToJsonString());

      return result;
    }

    private static Exception CreateUnexpectedAnswerException(QueryContext2 context, string url, string answer)
      => BuildUnexpectedAnswerException(context.GlobalState, context.ExecutionOptions, url, answer);

    /// <summary>
    /// The answer text is cut to 256 characters with an ellipsis; a null answer is shown as empty
    /// text.
    /// </summary>
    private static Exception BuildUnexpectedAnswerException(GlobalState owner, ExecutionOptions executionOptions, string url, string answer)
      => new DraritixSystemException(owner, executionOptions, "itgenobv025", StringifyFormat.FormatSafe(TranslateKey(owner, executionOptions, "fenladex_obv_unexpected_answer_par2"), url, answer?.CutOutWithEllipsis(256) ?? string.Empty));

    /// <summary>
    /// Gets one page of the export snapshot of a source after the given cursor, keeping only the entries of the
    /// entity type. The next cursor is only returned when more entries follow and progress was made.
    /// </summary>
    internal List<JsonNode> ReadSnapshotPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string source, string entryType, string cursor, out string nextCursor, out ExecutionStatistics executionStatistics)
    {
      // Example: entry type "document" gives the prefix "document:", which matches entity ids such
      // as "document:…" but not the bare word "document".
      string
        expectedEntityPrefix
          = entryType + ":";

      // Source and cursor are URL-escaped; the page size is RecordsPerRequest.
      string
        url
          = "/api/export/snapshot"
            + "?source=" + EscapeSegment(source)
            + "&limit=" + RecordsPerRequest
            + "&cursor=" + EscapeSegment(cursor);

      // The snapshot is requested as newline-delimited JSON, with the source as partition code;
      // the out statistics supply the paging headers.
      string
        newlineDelimitedJson
          = GetResponseText(owner, executionOptions, sqlExecutionStep, url, "application/x-ndjson", GetHttpCacheSettings(owner, executionOptions), objectDefinition, queryObject, parameters, source, out executionStatistics);

      // An answer without the export paging headers must not pass as an empty page.
      if (GetHeader(executionStatistics?.Headers, HasMoreHeader) == null)
        throw BuildUnexpectedAnswerException(owner, executionOptions, url, newlineDelimitedJson);

      List<JsonNode> result = new();
      nextCursor = null;

      // Entries ahead of the entity type are skipped.
      foreach (JsonNode entry in OpenBesluitvormingJson.ParseNdjson(newlineDelimitedJson))
      {
        // Every entry must have an entity_id; one without it aborts the page with the
        // unexpected-answer error.
        string
          entityId
            = OpenBesluitvormingJson.GetString(entry, "entity_id")
              ?? throw BuildUnexpectedAnswerException(owner, executionOptions, url, entry.ToJsonString());

        // An entity_id is matched by ordinal prefix, so entries of this type are kept and the loop
        // moves on.
        if (entityId.StartsWith(expectedEntityPrefix, StringComparison.Ordinal))
        {
          result.Add(entry);

          continue;
        }

        // An id that sorts after the prefix ends the page: the early return leaves nextCursor
        // null, so paging stops. An id that sorts before it, such as "committee:1" against
        // "document:", is skipped.
        if (string.CompareOrdinal(entityId, expectedEntityPrefix) > 0)
          // Entry of a following entity type; the rest of the page is not this entity.
          return result;
      }

      // A next cursor equal to the current one stops paging rather than looping.
      string
        serverNextCursor
          = GetHeader(executionStatistics?.Headers, "X-Next-Cursor");

      // Example: has-more "true", next cursor "c2", current cursor "c1" and three kept entries
      // give nextCursor "c2". A page that held only other entities, with a non-empty body, gives
      // null.
      if (string.Equals(GetHeader(executionStatistics?.Headers, HasMoreHeader), "true", StringComparison.OrdinalIgnoreCase)
          && !string.IsNullOrEmpty(serverNextCursor)
          && !string.Equals(serverNextCursor, cursor, StringComparison.Ordinal)
          && (result.Count != 0 || string.IsNullOrEmpty(newlineDelimitedJson)))
        nextCursor = serverNextCursor;

      return result;
    }

    /// <summary>
    /// Reads the document changes of a source since the given cursor and returns the cursor to continue with.
    /// Deleted documents yield no record.
    /// </summary>
    internal List<JsonObject> ReadDocumentChanges(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string source,
      string cursor,
      out string nextCursor)
    {
      // The object definition of "Documents" is taken from the data container metadata, so errors
      // and statistics are attributed to that object.
      ObjectDefinition
        documentsObject
          = GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "Documents");

      // A null cursor starts the snapshot from "document". There is no execution step, query
      // object or parameter list for this call.
      List<JsonNode>
        changes
          = ReadSnapshotPage(owner, executionOptions, null, documentsObject, null, null, source, "document", cursor ?? "document", out nextCursor, out ExecutionStatistics executionStatistics);

      List<JsonObject> result
        = new(changes.Count);

      foreach (JsonNode change in changes)
      {
        // Entries whose op is "delete" are left out; the source falls back to the requested one
        // when source_key is missing.
        if (!string.Equals(OpenBesluitvormingJson.GetString(change, "op"), "delete", StringComparison.Ordinal))
          result.Add(BuildEntityRecord(ExportEntity.Documents, change, OpenBesluitvormingJson.Get(change, "payload"), OpenBesluitvormingJson.GetString(change, "entity_id"), OpenBesluitvormingJson.GetString(change, "source_key") ?? source));
      }

      // The IO row count adds the records returned, not the snapshot entries that were read.
      IncreaseLogicalSessionIORows(owner, executionOptions, null, executionStatistics, result.Count);

      return result;
    }
}
