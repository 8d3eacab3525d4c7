using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Properties;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// This class implemented Exact Online specific implementation for the feed aspects of the Draritix Data Provider for XML Data Sources.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
  /// <summary>
  /// This method posts an XML upload at Exact Online.
  /// </summary>
  /// <param name="owner">Call context.</param>
  /// <param name="executionOptions">Options to be used for this provider.</param>
  /// <param name="sqlExecutionStep">Diagraph element in which this code has been called.</param>
  /// <param name="topic">Topic to which the value is related.</param>
  /// <param name="partitionCode">The partition to be used.</param>
  /// <param name="payload">Variable XML to be posted. Format must match the topic.</param>
  /// <param name="allowRetry">Is a retry allowed after this call?</param>
  /// <param name="transactionId">Related transaction, if any.</param>
  /// <param name="fragmentNumber">Fragment number relative to total fragment count, if any.</param>
  /// <param name="origSystemGroup">Original system group, if any.</param>
  /// <param name="origSystemReference">Original system reference, if any.</param>
  /// <param name="objectDefinition">Table for which to post.</param>
  /// <param name="queryObject">Original query statement for pushed down criteria.</param>
  /// <param name="parameters">Parameters specified in the view call.</param>
  /// <param name="totalFragmentCount">Total number of fragments relative to the the fragment number, if any.</param>
  /// <param name="responseText">HTTP response body on successful call, indicating the errors in the XML payload.</param>
  /// <param name="responseErrorsOnly">Subset of the original XML response document with the rows resulting in errors.</param>
  /// <param name="responseXmlPayloadRetry">Subset of the original XML payload with only those rows resulting in errors.</param>
  /// <param name="responseException">Exception for non-successful calls (any warning or (fatal) error is considered to be a non-successful call).</param>
  /// <param name="countSuccesses">Number of rows in the fragment successful processed.</param>
  /// <param name="countWarnings">Number of rows in the fragment generating a warning for the row.</param>
  /// <param name="countNormalErrors">Number of rows in the fragment generating a normal error (so the rest of the rows are processible).</param>
  /// <param name="countNoAccessErrors">Number of rows in the fragment generating an error for the row because of missing access rights.</param>
  /// <param name="countFatalErrors">Number of rows in the fragment generating a fatal error (so the complete fragment is not processed).</param>
  /// <param name="callSafeNameOverrule">Table name to use when no object definition is given.</param>
  public void PostXmlUpload(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string topic,
    string partitionCode,
    string payload,
    bool allowRetry,
    long? transactionId,
    long? fragmentNumber,
    string origSystemGroup,
    string origSystemReference,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList parameters,
    int? totalFragmentCount,
    //
    out string responseText,
    out string responseErrorsOnly,
    out string responseXmlPayloadRetry,
    out Exception responseException,
    out long countSuccesses,
    out long countWarnings,
    out long countNormalErrors,
    out long countNoAccessErrors,
    out long countFatalErrors,
    string callSafeNameOverrule = null
  )
  {
    // The getter is evaluated before any validation and its value is discarded.
    _ =
      HttpWorkerConfig;

    if (string.IsNullOrEmpty(topic))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenexl061", "Topic is missing.");
    }

    // This check must stay before the try, because the outer catch reads payload.Length.
    if (string.IsNullOrEmpty(payload))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenexl062", "Payload is missing.");
    }

    string tableQualifiedName =
      objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ??
      callSafeNameOverrule;

    // The counters are zeroed before the try, so both catch blocks and the final sum start from
    // defined values. The checks above throw before any out value is assigned.
    countSuccesses = 0;
    countWarnings = 0;
    countNormalErrors = 0;
    countNoAccessErrors = 0;
    countFatalErrors = 0;

    try
    {
      // Both the insert and the update licence are required. They are checked inside the try so a
      // licence failure also gets the upload context added to its data.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
      {
        throw new DraritixLicenceException(owner, executionOptions, "itgenlic279", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic279_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic279_hint"));
      }

      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
      {
        throw new DraritixLicenceException(owner, executionOptions, "itgenlic280", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic280_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic280_hint"));
      }

      responseException
        = null;

      responseText
        = null;

      responseErrorsOnly
        = null;

      responseXmlPayloadRetry
        = null;

      DateTime startWorkTime =
        DateTime.UtcNow;

      StringBuilder requestDescription
        = new StringBuilder(100);

      requestDescription.Append(
        $"Upload {payload.Length:N0} characters of {topic} into division {partitionCode} starts at {startWorkTime:dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff} (UTC).");

      if (transactionId != null)
      {
        requestDescription.Append($" Transaction ID {transactionId}.");
      }

      if (
        fragmentNumber.HasValue)
      {
        // Produces for example " Fragment number 3/10.", or " Fragment number 3." when the total
        // is unknown.
        requestDescription.Append($" Fragment number {fragmentNumber}");

        if (totalFragmentCount.HasValue)
        {
          requestDescription.Append($"/{totalFragmentCount}");
        }

        requestDescription.Append($".");
      }

      if (
        !string.IsNullOrEmpty(origSystemGroup))
      {
        requestDescription.Append($" Original system group '{origSystemGroup}'.");
      }

      if (
        !string.IsNullOrEmpty(origSystemReference))
      {
        requestDescription.Append($" Original system reference '{origSystemReference}'.");
      }

      DraritixTrace.WriteLine(owner, executionOptions, requestDescription.ToString(), "itgenexl261", LoggingLevel.Debug, provider: Name, partition: partitionCode, table: tableQualifiedName, dataContainer: DataContainerAlias);

      // The division is taken from partitionCode. Import options come from the
      // IMPORT_PARAMETERS_COLUMN_NAME parameter, and FormatImportParameters receives null when no
      // parameters are given.
      string url =
        $"{GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition)}/Docs/XMLUpload.aspx?Topic={topic}&_Division_={partitionCode}{FormatImportParameters(owner, executionOptions, parameters?.GetValueOrDefault<string>(owner, executionOptions, IMPORT_PARAMETERS_COLUMN_NAME))}";

      Dictionary<string, string> customRequestTelemetryProperties =
        null;

      // UTF-8 without a byte order mark. The array holds bytes, one or more per character, so its
      // length can exceed payload.Length.
      byte[] payloadKb =
        EncodingUtility.Utf8NoBom.GetBytes(payload);

      DateTime startTime =
        DateTime.UtcNow;

      DateTime? finishTimestamp =
        null;

      var activity
        = executionOptions.StartActivityLocked(owner, "Exact Online XML Bulk upload", "request", "http", null, "itgenexl336");

      activity?.SetLabel("nk", url);
      activity?.SetLabel("table", tableQualifiedName);
      activity?.SetLabel("partition", partitionCode);

      try
      {
        try
        {
          // The URL is anonymized before it goes to the trace.
          DraritixTrace.WriteLine(owner, executionOptions, $"Posting {payload.Length:N0} characters of XML to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}', starting at {startTime} UTC.", "itgenexl262", LoggingLevel.Debug, table: tableQualifiedName, partition: partitionCode, bytes: payload.Length);

          responseText =
            HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, "WRITE", url, customRequestTelemetryProperties, payloadKb, null, PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource), objectDefinition, queryObject, true, parameters, out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions errorProcessingInstructions, acceptMimeType: "application/xml; charset=utf-8", contentType: "application/xml", partitionCode: partitionCode, callSafeNameOverrule: tableQualifiedName);

          // The post only counts as answered when the status is 200 and the returned URL matches
          // the request URL, ignoring case. A redirect changes ReturnUrl and takes the failure
          // branch. A null statistics object fails the pattern too.
          if (executionStatistics is
           {
             ResponseStatusCode: System.Net.HttpStatusCode.OK,
             ReturnUrl: var en,
           } &&
           string.Equals(en, url, StringComparison.InvariantCultureIgnoreCase))
          {
            if (string.IsNullOrEmpty(responseText))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenexl099", "The response on the XML upload is absent.");
            }

            XmlDocument postResponseDocument =
              new XmlDocument();

            // With no resolver, DTDs and external entities in the response are never fetched while
            // parsing.
            postResponseDocument.XmlResolver = null;
            postResponseDocument.LoadXml(responseText);

            FailOnAnswerWithErrors(owner, executionOptions, sqlExecutionStep, postResponseDocument, topic, true, url, partitionCode, objectDefinition, queryObject, out responseErrorsOnly, out responseXmlPayloadRetry, out responseException, out countSuccesses, out countWarnings, out countNormalErrors, out countNoAccessErrors, out countFatalErrors);

            // Cached result sets are purged only after an upload without errors or warnings, so
            // later reads fetch fresh data.
            if (responseException == null &&
                ResultSetMemoryCache != null)
            {
              ResultSetMemoryCache.Purge(owner, executionOptions, true);
            }

            _ =
              responseException;
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"HTTP request failed. Status code: {executionStatistics?.ResponseStatusCode}. Response URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, executionStatistics?.ReturnUrl)}. Below is the returned HTTP response:", "itgenexl264", LoggingLevel.Info, partition: partitionCode, table: tableQualifiedName);
            DraritixTrace.WriteLine(owner, executionOptions, responseText, "itgenexl265", LoggingLevel.Info, partition: partitionCode, table: tableQualifiedName);

            // Counters are deliberately left untouched here. The consistency check after the catch
            // relies on that to raise the exception.
            responseException =
              new ValidationException(owner, executionOptions, "itgeneox011", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_request_failed"));

            responseErrorsOnly =
              null;

            responseXmlPayloadRetry =
              null;

            responseText =
              null;
          }

          System.Net.HttpStatusCode? responseStatusCode =
            executionStatistics?.ResponseStatusCode;

          string responsePayload =
            null;

          string responseHeaders =
            executionStatistics?.Headers == null
              ? null
              : string.Join(",", executionStatistics.Headers.Select(static (x) => $"{x.Key}={x.Value}"));

          // Logged on both branches. On the non-OK branch, responseText has already been cleared
          // to null.
          base.LogNativeCall(owner, executionOptions, sqlExecutionStep, null, "itgenerr137", CallDirection.Outbound, url, startTime, finishTimestamp, "POST", responseStatusCode?.ToString(), responseText, payload, responsePayload, responseHeaders, objectDefinition, partitionCode, tableQualifiedName, parameters, payload, responseText, null, true, null, null);
        }
        finally
        {
          // The finish time is recorded whether or not the inner block threw. The catch below
          // reads it.
          finishTimestamp =
            DateTime.UtcNow;
        }
      }
      catch (Exception ex)
      {
        finishTimestamp =
          finishTimestamp ?? DateTime.UtcNow;

        activity?.CaptureException(owner, executionOptions, ex);

        string responsePayload =
          null;

        DraritixHttpException translatedEx =
          HttpHelper.TryTranslateTransportFailure(owner, executionOptions, ex);

        string responseHeaders =
          HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, translatedEx?.ResponsePayload);

        string requestPayload =
          payload;

        string requestPayloadText =
          translatedEx?.ResponseBody;

        base.LogNativeCall(owner, executionOptions, sqlExecutionStep, null, "itgenerr156", CallDirection.Outbound, url, startTime, finishTimestamp, "POST", null, responseText, payload, responsePayload, responseHeaders, objectDefinition, partitionCode, tableQualifiedName, parameters, requestPayload, requestPayloadText, null, false, null, ex);

        responseException
          = ex;

        responseText
          = null;

        responseErrorsOnly
          = null;

        responseXmlPayloadRetry
          = null;

        countFatalErrors +=
          1;
      }

      // Everything but full successes. For example, 2 warnings, 1 normal error and 0 others give
      // 3.
      long countNoSuccesses =
        countWarnings +
        countNormalErrors +
        countNoAccessErrors +
        countFatalErrors;

      // Guards the rule that a failed post always counts at least one failed row. The non-OK
      // branch sets an exception but leaves every counter at zero, so a rejected HTTP status
      // always ends here, thrown as itgenexl164 with that exception as the inner one.
      if (responseException != null &&
          countNoSuccesses == 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenexl164", "Post raised an exception, but the failed rows error counter was set to 0.", innerException: responseException);
      }
    }
    catch (Exception ex)
    {
      // Context for whoever handles the rethrown exception. The bare throw keeps the original
      // stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-topic", topic);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-allow-retry", allowRetry);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-transaction-id", transactionId);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-orig-system-group", origSystemGroup);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-orig-system-reference", origSystemReference);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-payload-length", payload.Length);

      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

      throw;
    }
  }

  /// <summary>
  /// Records one changed row for session change tracking. A readable update statement is built only
  /// when the call succeeded, for example: update T set A = 'x', B = null where K = 5. A failure is
  /// still recorded, with its message and no statement.
  /// </summary>
  private void AddUpdateSessionRow(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, string partitionCode, DateTime callStarted, string uniqueKey, Exception ex, XmlDatabaseColumnDefinitionCollection allowedColumns, QueryObject queryObject, ISparseArray oldRow, ParameterList newColumnValues)
  {
    bool success = ex == null;
    DateTime callFinished = DateTime.UtcNow;
    // A call that finished 1.25 seconds after callStarted gives 1250.
    double backendExecutionTimeMs = (callFinished - callStarted).TotalMilliseconds;

    Parameter firstColumn = null;
    object firstColumnOriginalValue = null;

    string updateSql = null;

    if (success)
    {
      StringBuilder updateSqlBuilder = new StringBuilder(256);
      updateSqlBuilder.Append("update ");
      // The call-safe name is preferred. The table name is only used when it is null.
      updateSqlBuilder.Append(objectDefinition.CallSafeName ?? objectDefinition.TableName);
      updateSqlBuilder.Append(" set ");

      // Every new value must map to a known column. An unknown name throws itgenexl023 before any
      // session row is recorded.
      foreach (Parameter columnValue in newColumnValues)
      {
        if (allowedColumns.FieldsByName.TryGetValue(columnValue.Name, out XmlDatabaseColumnDefinition xmlColumnDefinition))
        {
          // Without an old row, every original value is treated as null.
          object originalValue = oldRow == null ? null : oldRow[xmlColumnDefinition.Position];

          // The first matched column and its original value are kept apart, because they are also
          // passed as separate arguments when the row is recorded.
          if (firstColumn == null)
          {
            firstColumn = columnValue;
            firstColumnOriginalValue = originalValue;
          }
          else
          {
            updateSqlBuilder.Append(", ");
          }

          updateSqlBuilder.Append(xmlColumnDefinition.Name);
          updateSqlBuilder.Append(" = ");

          if (columnValue.Value == null)
          {
            updateSqlBuilder.Append("null");
          }
          else if (columnValue.Value is string)
          {
            updateSqlBuilder.Append('\'');
            // Single quotes are doubled, so O'Brien becomes 'O''Brien'.
            updateSqlBuilder.Append(columnValue.Value.ToString().Replace("'", "''"));
            updateSqlBuilder.Append('\'');
          }
          else
          {
            updateSqlBuilder.Append(DataBasicUtility.ConvertToString(owner, executionOptions, columnValue.Value));
          }
        }
        else
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenexl023", $"Could not find field in the source table for parameter '{columnValue.Name}'.");
        }
      }

      updateSqlBuilder.Append(" where ");

      // The first non-null simple filter across all filter groups supplies the where clause.
      SimpleFilter uniqueColumnFilter =
        queryObject?.FilterGroups?.SelectMany(static (x) => x.SimpleFilters)?.FirstOrDefault(static (x) => x != null);

      if (uniqueColumnFilter != null)
      {
        DatabaseColumn filterField =
          uniqueColumnFilter.Field ??
          throw new DraritixSystemException(owner, executionOptions, "itgenexl368", "Missing field of filter.");

        updateSqlBuilder.Append(filterField.Name);
        updateSqlBuilder.Append(" = ");

        if (uniqueColumnFilter.Value == null)
        {
          updateSqlBuilder.Append("null");
        }
        else if (uniqueColumnFilter.Value is string)
        {
          updateSqlBuilder.Append('\'');
          updateSqlBuilder.Append(uniqueColumnFilter.Value.ToString().Replace("'", "''"));
          updateSqlBuilder.Append('\'');
        }
        else
        {
          updateSqlBuilder.Append(DataBasicUtility.ConvertToString(owner, executionOptions, uniqueColumnFilter.Value));
        }
      }

      updateSql = updateSqlBuilder.ToString();
    }

    // Called on both success and failure. The statement is null when the call failed.
    AddSessionRowChanged(
      objectDefinition.TableName,
      partitionCode, callFinished,
      backendExecutionTimeMs: backendExecutionTimeMs,
      uniqueKey: uniqueKey,
      null, null, null, null, null,
      firstColumn?.Name,
      DataBasicUtility.ConvertToString(owner, executionOptions, firstColumnOriginalValue),
      firstColumn == null ? null : DataBasicUtility.ConvertToString(owner, executionOptions, firstColumn.Value),
      updateSql,
      isSuccess: success,
      error: ex?.Message);
  }

  /// <summary>
  /// This method implements <see cref="IProvider.SupportsPartitions"/> to notify the system this provider does not support partitions.
  /// </summary>
  public override bool SupportsPartitions =>
    false;

  /// <summary>
  /// This method implements <see cref="IProvider.SupportsNoSelectedPartitions"/> to not allow selection of no partitions.
  /// </summary>
  public override bool SupportsNoSelectedPartitions =>
    false;

  /// <summary>
  /// This method implements <see cref="IProvider.SupportsMultipleSelectedPartitions"/> to not allow selecting multiple partitions in one session.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions =>
    false;

  public override bool IsDataModelStatic =>
      true;

  /// <summary>
  /// This method implements <see cref="IProvider.SetSelectedPartitions"/> to register which partitions are selected on this provider.
  /// </summary>
  /// <param name="owner">Call context.</param>
  /// <param name="executionOptions">Enumeration of evaluation options.</param>
  /// <param name="sqlExecutionStep">Diagraph element in which this code has been called.</param>
  /// <param name="setPartitionMode">Mode to use in applying the change of the given partitions, if any.</param>
  /// <param name="partitions">Selected partitions.</param>
  /// <returns>An <see cref="ActionResultStatus"/> indicating whether the action has been successfully processed.</returns>
  public override ActionResultStatus SetSelectedPartitions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SetPartitionMode setPartitionMode, string[] partitions)
  {
    // Partition selection is handed to the REST provider of the same customer registry instead of
    // being stored here.
    return
        CustomerRegistry.RestProvider.SetSelectedPartitions(
          owner,
          executionOptions,
          sqlExecutionStep,
          setPartitionMode,
          partitions);
  }

  /// <summary>
  /// Get the partitions to query for the given object definition.
  /// </summary>
#if NETFRAMEWORK
  // .NET Framework has no covariant returns: the base's type.
  public override IEnumerable<string> GetPartitionsToQuery(
#else
  public override string[] GetPartitionsToQuery(
#endif
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition)
  {
    return
        CustomerRegistry.RestProvider.GetPartitionsToQuery(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition).ToArray();
  }

  /// <summary>
  /// This method implements <see cref="IXmlProvider.GetXmlSchema"/> for the Exact Online XML file structure.
  /// </summary>
  /// <param name="owner">Call context.</param>
  /// <param name="executionOptions">Options to be used for this provider.</param>
  /// <param name="sqlExecutionStep">Diagraph element in which this code has been called.</param>
  /// <param name="xmlObjectDefinition">Physical definition of object to be loaded as XML file.</param>
  public override XmlSchema GetXmlSchema(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    XmlObjectDefinition xmlObjectDefinition)
  {
    // Every object definition gets the same schema, taken from the embedded resource.
    return
      GetSingleXmlSchema(owner, executionOptions, sqlExecutionStep, Resources.eexact_xsd, true);
  }
}
