/*
 * Inserts rows into an OData service in two ways. A batched path packs pre-serialized JSON rows
 * into OData $batch multipart requests for one partition. A single-row path serializes a parameter
 * list to JSON and POSTs it to one partition's service URL. Partition codes are put into service
 * URLs by replacing ServiceUrlPartitionPlaceHolder, and error bodies from the service are turned
 * into exceptions by ODataErrorMessageToException. A deferred handler later replays postponed
 * inserts, optionally folding child action values into a list on the parent before calling
 * InsertReturnAffectedCount.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Exceptions;
using Draritix.Data.Providers.Http;
using System.Linq.Expressions;
using System.Net;
using NJsonSchema;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;
using Microsoft.Net.Http.Headers;
using ObjectType = Draritix.Data.ObjectType;
using System.Reflection;
using System.Runtime;
using System.Xml.Serialization;
using Draritix.Extensions;
using Draritix.Data.Functions;
using System.Xml.Linq;
using System.Collections.Concurrent;
using System.Numerics;
using Draritix.Basics;
using System.Net.Http.Headers;
using System.Xml;
using Microsoft.Data.Edm;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// OData provider to access OData requests.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
  /// <summary>
  /// Inserts a collection of data rows into OData.
  /// </summary>
  /// <param name="ownerGlobalState">The owner of possibly new created process administration instances.</param>
  /// <param name="executionOptions">Optional execution options to influence low-level operations.</param>
  /// <param name="data">Data collected as the result of the SqlSet phase.</param>
  /// <param name="objectDefinitionIn">Metadata about the object.</param>
  /// <param name="objectDefinition">OData EDM(x) object definition.</param>
  /// <param name="queryObject">The query being executed.</param>
  /// <param name="serviceUrl">The OData service URL.</param>
  /// <param name="jsonDatabaseColumnDefinitions">The collection of all column names to process and which can have a value.</param>
  /// <param name="allFieldTypes">The types of all fields to process.</param>
  /// <param name="maximumNumberOfRows">The maximum number of rows per batch or null for the default.</param>
  /// <param name="sqlExecutionStep">Current execution step.</param>
  /// <returns>The number of rows affected.</returns>
  // ReSharper disable once UnusedMethodReturnValue.Local
  // ReSharper disable once UnusedMember.Local
  private long InsertData(
    GlobalState ownerGlobalState, ExecutionOptions executionOptions,
    ResultSet data,
    KeyValuePair<string, List<ISparseArray>> partitionRows, ObjectDefinition objectDefinitionIn, ODataObjectDefinition objectDefinition, QueryObject queryObject, string serviceUrl,
    JsonDatabaseColumnDefinitionCollection jsonDatabaseColumnDefinitions, Dictionary<string, Type> allFieldTypes,
    long? maximumNumberOfRows,
    SqlExecutionStep sqlExecutionStep
    )
  {
    // Accumulates over all batches the number of sub-responses with status 200 or 201, plus one
    // for each batch whose response body is empty.
    long
      result = 0;

    var
      partitionCode = partitionRows.Key;

    var
      rows = partitionRows.Value;

    ParameterList
      parameters = null;

    // Resolves the partition code of this group of rows into the text that is put into the service
    // URL, and checks it before any request is built.
    var
      partitionServiceUrl = GetPartitionCodeNotNull(partitionCode, objectDefinitionIn);

    ValidatePartitionUse(ownerGlobalState, executionOptions, sqlExecutionStep, partitionServiceUrl, objectDefinitionIn, queryObject, parameters, true);

    // Partitions 
    if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      // Every occurrence of the placeholder is replaced; for example ".../{p}/Orders" with
      // placeholder "{p}" and partition "NL" becomes ".../NL/Orders".
      serviceUrl = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionServiceUrl);
    }

    // Serialize the row and fire.

    long maximumNumberOfRowsInBatchedInsert = (maximumNumberOfRows ?? MaxNumberOfRowsInBatchedInsert ?? 250);

    // The batch size is the first non-null of the argument, MaxNumberOfRowsInBatchedInsert and
    // 250; for example, a null argument and a property of 100 give 100 rows per $batch request.
    DraritixTrace.WriteLine(ownerGlobalState, executionOptions, $"Load {rows.Count:N0} rows into table '{objectDefinitionIn.GetFullQualifiedName(ownerGlobalState, executionOptions, sqlExecutionStep)}' of partition {partitionCode} in batches of each {maximumNumberOfRowsInBatchedInsert:N0} rows.", nameof(itgenoda403));


    int
      lastIndexOfSlash = serviceUrl.LastIndexOf('/');

    // Without a slash the URL can't be split into a service root and an entity set name, so the
    // insert stops before anything is sent.
    if (lastIndexOfSlash == -1)
    {
      throw new DraritixSystemException(this, executionOptions, nameof(itgenoda226), $"Slash separator missing in URL '{serviceUrl}'.");
    }

    string
      batchUrl = $"{serviceUrl.Substring(0, lastIndexOfSlash + 1)}$batch";
    string
      rootUrl = serviceUrl.Substring(lastIndexOfSlash + 1);

    // Maximum number of POST requests in one BATCH call.
    foreach (var partitionOfMaximumNumberOfRowsInBatchedInsert in rows.Select(x => x.ToStringInvariant()).GroupPer(ownerGlobalState, executionOptions, maximumNumberOfRowsInBatchedInsert))
    {
      // Each group of rows gets its own request body, its own changeset boundary and, further
      // down, its own outer batch boundary.
      var
        batch = new StringBuilder(256);
      DateTime? lastReceived;
      HttpWebResponse lastBatchResponse;
      // The "N" format gives 32 hex digits without hyphens, so the boundary differs per batch and
      // is unlikely to occur inside row JSON.
      string
        boundary = $"changeset_bribetra{Guid.NewGuid():N}";
      // Tracks whether any row was written, so the closing changeset delimiter is only appended
      // when the changeset has at least one part.
      bool
        appendedRows = false;

      // Each row is already a JSON string produced by ToStringInvariant and becomes the body of
      // one embedded POST.
      foreach (var row in partitionOfMaximumNumberOfRowsInBatchedInsert)
      {
        // Row: http://docs.oasis-open.org/odata/odata/v4.0/errata03/os/complete/abnf/OData-ABNF.html#_4.2.2_Batch_Requests
        appendedRows = true;

        // Each part is a delimiter, part headers declaring an embedded HTTP message, a blank line,
        // the request line and inner headers, another blank line and then the JSON body.
        batch.Append("--");
        batch.AppendLine(boundary);
        batch.AppendLine(string.Format("{0}: {1}", HeaderNames.ContentType, "application/http"));
        batch.AppendLine("Content-Transfer-Encoding: binary");
        batch.AppendLine();
        // The POST targets the relative entity set name, which the OData batch format resolves
        // against the service root of the $batch URL.
        batch.AppendLine(string.Format("POST {0} HTTP/1.1", rootUrl));
        // The Host header of each embedded request carries the literal value "host".
        batch.AppendLine(string.Format("{0}: host", HeaderNames.Host));
        batch.AppendLine(string.Format("{0}: {1}", HeaderNames.Accept, "application/json"));
        batch.AppendLine(string.Format("{0}: {1}", HeaderNames.ContentType, "application/json;charset=utf-8"));
        batch.AppendLine();
        batch.AppendLine(row);
        batch.AppendLine();
      }

      if (appendedRows)
      {
        // "--boundary--" closes the changeset; after it no further parts belong to this changeset.
        batch.Append("--");
        batch.Append(boundary);
        batch.Append("--");
      }

      var
        batchContent = batch.ToString();

      // The outer batch wraps the whole changeset as a single part, so all rows of this group
      // travel in one changeset.
      StringBuilder
        rq = new StringBuilder(256);
      var
        batchBoundary = $"batch_bribetra{Guid.NewGuid():N}";

      rq.Append("--");
      rq.AppendLine(batchBoundary);
      // The inner part declares multipart/mixed with the changeset boundary, so the service can
      // split the embedded POST requests apart.
      rq.AppendLine($"{HeaderNames.ContentType}: {"multipart/mixed"};boundary={boundary}");
      // The length is counted in UTF-8 bytes, not characters; an "é" in a row adds 2 to it.
      rq.AppendLine($"{HeaderNames.ContentLength}: {Encoding.UTF8.GetByteCount(batchContent)}");
      rq.AppendLine();
      rq.AppendLine(batchContent);
      // The closing outer delimiter ends the batch body, followed by a final line break.
      rq.Append("--");
      rq.Append(batchBoundary);
      rq.AppendLine("--");

      string
        fullContent = rq.ToString();

      // The body is encoded as UTF-8, which matches the byte count written into the Content-Length
      // header above.
      byte[]
        content = Encoding.UTF8.GetBytes(fullContent);

      var
        cacheSettings = GetCacheSettingsFromExecutionOptions(ownerGlobalState, executionOptions);
      var
        acceptHeader = "application/json";
      // The request content type names the outer batch boundary, while the inner part names the
      // changeset boundary; the service needs both to parse the body.
      var
        contentType = $"multipart/mixed;boundary={batchBoundary}";

      // This timestamp is taken just before sending and is passed on as the time of any error
      // found in the response.
      lastReceived = DateTime.UtcNow;
      // Posts the batch with the cache settings taken from the execution options; the statistics
      // and the other out value are not used afterwards.
      var
        batchResponse =
          Post(ownerGlobalState, executionOptions, sqlExecutionStep,
            batchUrl, null, content, null, cacheSettings, objectDefinitionIn, queryObject, false, parameters, out var executionStatistics, out var edo,
            acceptHeader, contentType, true, false, null, null, null
          );

      // A non-empty response is parsed and checked; an empty response counts the whole batch as
      // one affected row in the else branch.
      if (!string.IsNullOrEmpty(batchResponse))
      {
        // No HttpWebResponse object is available here, so null is passed on to the error
        // conversion.
        lastBatchResponse = null;

        // ReadBatchResponse splits the multipart response into Sets, one per embedded response,
        // each with its status code and content.
        var
          xmResults = HttpHelper.ReadBatchResponse(ownerGlobalState, executionOptions, batchResponse);

        // Only sets flagged BatchOdataVersionObey with a status other than 200 or 201 count as
        // errors; for example statuses 201, 201 and 400 yield one error.
        var
          batchErrorResponses = xmResults?.Sets.Where(
            x => x.BatchOdataVersionObey &&
                 x.StatusCode != (int)HttpStatusCode.OK &&
                 x.StatusCode != (int)HttpStatusCode.Created).ToArray();

        if (batchErrorResponses is { Length: > 0 })
        {
          // A single error is thrown as is; several are converted one by one and thrown together
          // in an AggregateException, and batches that follow are not sent.
          if (batchErrorResponses.Length == 1)
          {
            throw ODataErrorMessageToException(ownerGlobalState, executionOptions, sqlExecutionStep,
              batchErrorResponses[0].Content,
              objectDefinitionIn, queryObject,
              partitionRows.Key, serviceUrl,
              lastBatchResponse, parameters, batchUrl, lastReceived.Value
            );
          }
          else
          {
            // Return multiple exceptions.
            throw new AggregateException(batchErrorResponses.Select(br =>

              ODataErrorMessageToException(ownerGlobalState, executionOptions, sqlExecutionStep,
                br.Content,
                objectDefinitionIn, queryObject,
                partitionRows.Key, serviceUrl,
                lastBatchResponse, parameters, batchUrl, lastReceived.Value
              )
            ));
          }
        }

        // Shorter way of specifying an error, also for many requests.
        if (!String.IsNullOrEmpty(xmResults.Content) && xmResults.Content.StartsWith("<?xml"))
        {
          // A body that starts with an XML declaration is read as one error covering the whole
          // batch, even when the sets held no failure.
          throw ODataErrorMessageToException(ownerGlobalState, executionOptions, sqlExecutionStep,
            xmResults.Content,
            objectDefinitionIn, queryObject,
            partitionRows.Key, serviceUrl,
            lastBatchResponse, parameters, batchUrl, lastReceived.Value);
        }

        // Adds the successful sub-responses; a batch of 250 rows that all return 201 adds 250.
        result += xmResults.Sets.Count(
          x => x.StatusCode == (int)HttpStatusCode.OK ||
               x.StatusCode == (int)HttpStatusCode.Created);
      }
      else
      {
        result++;
      }
    }

    return result;
  }

  /// <summary>
  /// Returns rather than throws the exception, so callers write "throw
  /// ODataErrorMessageToException(...)". The body is parsed by GetErrorFromResponseContent and
  /// turned into an exception with the natural key, which InsertData fills with the service URL. If
  /// the conversion itself fails, its own exception gets context in Data and is rethrown.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected Exception ODataErrorMessageToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string content, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string naturalKey, HttpWebResponse httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
  {
    try
    {
      var
        exceptionFromResponseContent =
          GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, content, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);

      var
        result = exceptionFromResponseContent?.GetException(owner, executionOptions, naturalKey);

      // Null comes either from no error found in the content or from no exception being built; the
      // raw content then becomes a ValidationException message.
      if (result == null)
      {
        // Nothing in the response? Just default to something resembling an error.
        return new ValidationException(owner, executionOptions, nameof(itgenoda142), content, null, null, naturalKey);
      }

      return result;
    }
    catch (Exception ex)
    {
      // The content is cut to 1024 characters with an ellipsis, so a large error body doesn't
      // bloat the exception data.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-content", content is null ? null : content.CutOutWithEllipsis(1024));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-query-object", queryObject is null ? null : queryObject.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-partition-code", partitionCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-natural-key", naturalKey);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-parameters", parameters is null ? null : parameters.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-url", url);

      // A bare "throw" keeps the original stack trace of the failed conversion.
      throw;
    }
  }

  /// <summary>
  /// Converts a SparseArray to JSON with specified columns.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private string SparseArrayToPostJson(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection resultSetFields, ISparseArray row,
    JsonDatabaseColumnDefinitionCollection allFields, Dictionary<string, Type> allFieldTypes)
  {
    // Builds a tree from the row, limited to the given columns and types, and serializes it with
    // TreeToJsonConverter; the string is used as a POST body.
    return JsonConvert.SerializeObject(
      SparseArrayToTree(owner, executionOptions, sqlExecutionStep, objectDefinition, resultSetFields, row, allFields, allFieldTypes)
      , new TreeToJsonConverter());
  }

  /// <summary>
  /// Inserts one row from a parameter list. It looks up the object definition, settles on exactly
  /// one partition, then POSTs either to ServiceUrlForInsert or to ServiceUrl with the partition
  /// put in.
  /// </summary>
  protected virtual (ActionResultStatus resultStatus, InsertResponse insertResponse) InsertReturningMessage(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields,
    bool allowRetryOnConnectionLoss,
    ParameterList values,
    object identifiedBy,
    object attachTo)
  {
    string
      fullQualifiedName = entityFields.FullQualifiedName;

    try
    {
      var
        objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).
          GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

      // A name without metadata can't be serialized or routed, so it is a system error rather than
      // a validation error.
      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, nameof(itgenoda280), $"Can't find object information for '{fullQualifiedName}'.");
      }

      // Only the processor limit controls parallelism below; the native call limit appears only in
      // the trace message.
      var (
          maximumNumberOfInsertPartitionProcessors,
          maximumNumberOfInsertPartitionNativeCalls) 
        = GetMaximumNumberPartitionWorkers(owner, executionOptions);

      var
        knownFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

      string[]
        partitionsToProcess;

      // Partition precedence: partitions from the execution options first, then the value of the
      // partition code column in the row, then GetPartitionsToQuery.
      if (executionOptions?.Partitions?.Length > 0)
      {
        partitionsToProcess = executionOptions.Partitions; // Partition codes.
      }
      else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
      {
        var
          partitionCodeColumn = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName);

        var
          partitionCodeValue = values.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);

        // The column must exist on the object and the row must carry a non-empty value for it;
        // otherwise the partitions to query are used.
        if (partitionCodeColumn != null && !string.IsNullOrEmpty(partitionCodeValue))
        {
          partitionsToProcess = new[] { partitionCodeValue };

          // A column the user can't change is removed from the values, so it only selects the
          // partition and is not sent in the JSON body.
          if (!partitionCodeColumn.UserChangeable)
          {
            values.Remove(PartitionCodeColumnName);
          }
        }
        else
        {
          partitionsToProcess = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
        }
      }
      else
      {
        partitionsToProcess = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
      }

      // The checks here and below require exactly one partition code that is not empty; none, an
      // empty code or two or more each raise a ValidationException.
      if (partitionsToProcess == null || partitionsToProcess.Length < 1)
      {
        throw new ValidationException(owner, executionOptions, nameof(itgenoda270), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda270_user_message_par1").FormatSafe(fullQualifiedName), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda270_hint"));
      }

      if (partitionsToProcess.Any(string.IsNullOrEmpty))
      {
        throw new ValidationException(owner, executionOptions, nameof(itgenoda271), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda271_user_message"));
      }

      if (partitionsToProcess.Length > 1)
      {
        throw new ValidationException(owner, executionOptions, nameof(itgenoda309), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda309_user_message"));
      }

      // An OData definition with a non-empty ServiceUrlForInsert uses that dedicated URL; all
      // other definitions use ServiceUrl in the else branch.
      if (objectDefinition is ODataObjectDefinition odataObjectDefinition && !string.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForInsert))
      {
        InsertResponse
          insertResponse = new InsertResponse();

        ActionResultStatus
          result;

        // The signature matches a parallel loop body, so the same code runs in the sequential
        // loop, with null and 0 passed, and in ParallelUtility.
        void InsertOnePartition(string partitionCode, ParallelLoopState parallelLoopState, long arg3)
        {
          string
            serviceUrlToUse = odataObjectDefinition.ServiceUrlForInsert.Replace(
              ServiceUrlPartitionPlaceHolder,
              partitionCode);

          // Both the column list and the type map come from values.Fields, so only the supplied
          // fields are serialized, typed by GetTypeFromNetDataType.
          var
            content = SparseArrayToPostJson(
              owner, executionOptions, sqlExecutionStep,
              odataObjectDefinition, knownFields, values.AsSparseArray(),
              new JsonDatabaseColumnDefinitionCollection(
                values.Fields
                  .Select(x =>
                    new JsonDatabaseColumnDefinition(
                      x.Value.ColumnName,
                      x.Value.NetDataType
                    )
                  )
                  .ToList()
              ),
              // Allow different types from request if underlying type not explicitly defined.
              values.Fields
                .ToDictionary(
                  x => x.Value.ColumnName,
                  x => GetTypeFromNetDataType(x.Value)
                )
            );

          string
            contentType = "application/json";

          var
            postResponse =
              InsertDataOnePartition(owner, executionOptions, sqlExecutionStep, serviceUrlToUse, odataObjectDefinition,
                null, allowRetryOnConnectionLoss, partitionCode, content, contentType, null, values);

          // The native answer is stored only for a single partition, because several calls would
          // not leave one single answer to keep.
          if (partitionsToProcess.Length == 1)
          {
            insertResponse.NativeAnswer = postResponse;
          }
        }

        try
        {
          // Serialize the row and fire.
          if (partitionsToProcess.Length == 1 || maximumNumberOfInsertPartitionProcessors == 1)
          {
            // Runs sequentially when there is one partition or only one worker is allowed.
            foreach (var partitionCode in partitionsToProcess)
            {
              InsertOnePartition(partitionCode, null, 0);
            }
          }
          else
          {
            // Runs partitions in parallel up to the processor limit and collects exceptions from
            // all workers into an AggregateException.
            ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions, partitionsToProcess, new ParallelOptions { MaxDegreeOfParallelism = maximumNumberOfInsertPartitionProcessors }, InsertOnePartition,
              ShufflePartitions, true, true);
          }
        }
        catch (AggregateException e)
        {
          // The aggregate is simplified before it leaves this method, so callers see the exception
          // that SimplifyAggregateException returns.
          throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, e);
        }

        //...one row for each partition.
        result = ActionResultStatus.Complete;
        // One row is counted per partition; with the single partition that the checks allow this
        // is 1.
        insertResponse.RowsInserted = partitionsToProcess.Length;

        return (result, insertResponse);
      }
      else
      {
        ActionResultStatus
          result;

        int
          totalRowsInserted = 0;

        // The trace reports both limits, though only the processor limit is passed to the loop
        // below.
        DraritixTrace.WriteLine(owner, executionOptions, $@"Insert OData data with at most {maximumNumberOfInsertPartitionProcessors:N0} partition workers and {maximumNumberOfInsertPartitionNativeCalls:N0} active native call requests.", nameof(itgenoda404));

        ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions, partitionsToProcess, 
          new ParallelOptions { MaxDegreeOfParallelism = maximumNumberOfInsertPartitionProcessors },
          // Insert one row in a services.
          (partitionCode, parallelLoopState, arg3) => {
            // The placeholder is only replaced when one is configured; otherwise ServiceUrl is
            // used as it is.
            var
              serviceUrlToUse =
                string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                  ? objectDefinition.ServiceUrl
                  : objectDefinition.ServiceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);

            // The call name is the URL cut to at most 120 characters, below the 128-character name
            // limit given in the comment.
            var
              callSafeName = // Limit to maximum name for THttpUrlAttribute.Name - 128.
                serviceUrlToUse.MaximumLength(120);

            var
              content = SparseArrayToPostJson(
                owner, executionOptions, sqlExecutionStep,
                objectDefinition, knownFields, values.AsSparseArray(), 
                new JsonDatabaseColumnDefinitionCollection(
                  values.Fields
                    .Select(x =>
                      new JsonDatabaseColumnDefinition(
                        x.Value.ColumnName,
                        x.Value.NetDataType
                      )
                    )
                    .ToList()
                ),

                // Allow different types from request if underlying type not explicitly defined.
                values.Fields
                  .ToDictionary(
                    x => x.Value.ColumnName, 
                    x => GetTypeFromNetDataType(x.Value)
                  )
                );

            string
              contentType = "application/json";

            // Workers may run at the same time, so the counter is raised atomically; it is raised
            // before the POST is made.
            Interlocked.Add(ref totalRowsInserted, 1);
          
            var
              postResponse =
                InsertDataOnePartition(owner, executionOptions, sqlExecutionStep, serviceUrlToUse, objectDefinition, null, allowRetryOnConnectionLoss, partitionCode , content, contentType, callSafeName, values);
          }, ShufflePartitions, true, true);

        // One row for each partition and total rows inserted can be a multiple of the # of partitions.

        var insertResponse = new InsertResponse();

        // A zero count means no partition was processed, which is reported as ConnectionProblem
        // with an empty InsertResponse.
        if (totalRowsInserted > 0)
        {
          result = ActionResultStatus.Complete;

          insertResponse.RowsInserted = totalRowsInserted;
        }
        else
        {
          result = ActionResultStatus.ConnectionProblem;
        }

        return (result, insertResponse);
      }
    }
    catch (Exception ex)
    {
      // Adds the table name, fields and values to the exception data before rethrowing, so a
      // failed insert can be traced to its row.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-table-name", fullQualifiedName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-fields", entityFields?.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-values", values?.ToString());

      throw;
    }
  }

  /// <summary>
  /// Inserts data into the service given by the URL.
  /// Assumes a single partition code was obtained.
  /// </summary>
  protected string InsertDataOnePartition(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, string serviceUrl,
    ObjectDefinition objectDefinition, QueryObject queryObject,
    bool allowRetryOnConnectionLoss,
    string partitionCode,
    string json, string contentType, string callSafeNameOverrule = null, ParameterList parameters = null)
  {
    // Partitions 
    string
      serviceUrlToUse = null;
    // The placeholder is replaced only when both the URL and the placeholder are non-empty;
    // otherwise the URL is used unchanged.
    if (!string.IsNullOrEmpty(serviceUrl) && !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      serviceUrlToUse = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
    }
    else
    {
      serviceUrlToUse = serviceUrl;
    }

    string
      naturalKey = null;

    Dictionary<string, string>
      headers = null;

    // Inserts never use caching: the all-disabled settings are merged with the execution options
    // as NoCaching.
    var
      cacheSettings = PredefinedCacheSettings.AllDisabledSettings
        .ClonePredefinedAndMerge(executionOptions, CacheType.NoCaching);

    // Sends the JSON as a UTF-8 POST that accepts JSON, passing the partition code and an optional
    // call name override, and returns the response body as a string.
    var
      postResponse =
        Post(owner, executionOptions, sqlExecutionStep,
          serviceUrlToUse, headers, Encoding.UTF8.GetBytes(json), naturalKey, cacheSettings, objectDefinition, queryObject, allowRetryOnConnectionLoss, parameters, out var executionStatistics, out var edo,
          "application/json", contentType, true, false, partitionCode, "POST", callSafeNameOverrule);

    return postResponse;
  }
#region Deferred Action Handling
  /// <summary>
  /// Maps an object's full name to the two parent keys under which child line values are attached;
  /// HandlePostponedInsertActions reads it.
  /// </summary>
  protected virtual Dictionary<string, (string parentAttachKey, string parentIdentifyKey)> PostponedInsertActionLineEntities => gwc;

  /// <summary>
  /// Replays postponed inserts in the order actions.Values yields them; the first failing action
  /// throws and stops the ones after it.
  /// </summary>
  protected override void HandlePostponedInsertActions(GlobalState owner, ExecutionOptions executionOptions,
    PostponedInsertActions actions, ObjectDefinition objectDefinitionIn,
    QueryObject queryObject, ParameterList parameters,
    SqlExecutionStep sqlExecutionStep)
  {
    try
    {
      foreach (PostponedInsertAction postponedInsertAction in actions.Values)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Executing delayed action with identifier '{postponedInsertAction.IdentifiedBy}'.", nameof(itgenoda405));

        if (postponedInsertAction.EntityFields == null)
        {
          throw new DraritixSystemException(owner, executionOptions, nameof(itgenoda382), $"No entity fields for action with identifier '{postponedInsertAction.IdentifiedBy}'.");
        }

        string
          fqn = postponedInsertAction.EntityFields.FullQualifiedName;

        // Metadata is fetched by full name, and the first entry's value is used as the object
        // definition.
        var
          getObjectMetadataResult = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fqn);

        var
          metadata = getObjectMetadataResult.dataContainerColumnMetadata;

        if (getObjectMetadataResult.actionResultStatus.IsSuccessState() == false ||
            metadata == null)
        {
          throw new DraritixSystemException(owner, executionOptions, nameof(itgenoda383),
            $"Requesting the metadata for object '{fqn}' resulted in an invalid status.");
        }

        var
          objectDefinition = metadata.FirstOrDefault()
            .Value;

        if (objectDefinition == null)
        {
          throw new DraritixSystemException(owner, executionOptions, nameof(itgenoda384),
            $"Can't find object '{fqn}'.");
        }

        // When the object's full name is in the map, the child actions' values are added as a list
        // to a clone of the parent values, so parent and lines go out in one insert.
        if (PostponedInsertActionLineEntities != null && PostponedInsertActionLineEntities.TryGetValue(
              objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
              out var propertyKeys))
        {
          var
            attachKey = propertyKeys.parentAttachKey;

          var
            identifyKey = propertyKeys.parentIdentifyKey;

          var
            parameterList =
              postponedInsertAction
                .Values
                .Clone(owner, executionOptions);

          parameterList
            .AddList(owner, executionOptions, attachKey, identifyKey,
              postponedInsertAction.ChildActions.Values
                .Select(childAction =>
                  childAction.Values).ToArray());

          // The insert keeps the action's own partition code; a status that is not a success
          // becomes a ValidationException naming the object.
          ActionResultStatus
            resultStatus = InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep,
              postponedInsertAction.EntityFields, parameterList, partitionCode: postponedInsertAction.PartitionCode).resultStatus;

          if (resultStatus.IsSuccessState() == false)
            throw new ValidationException(owner, executionOptions, nameof(itgenoda385),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda385_user_message_par1").FormatSafe(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
        }
        else
        {
          // Objects not in the map are inserted with only their own values and partition code,
          // without any child lines.
          ActionResultStatus
            resultStatus = InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep,
              postponedInsertAction.EntityFields, postponedInsertAction.Values, partitionCode: postponedInsertAction.PartitionCode).resultStatus;

          if (resultStatus.IsSuccessState() == false)
            throw new ValidationException(owner, executionOptions, nameof(itgenoda386),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda386_user_message_par1").FormatSafe(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
        }
      }
    }
    catch (Exception)
    {
      throw;
    }
  }
#endregion
}
