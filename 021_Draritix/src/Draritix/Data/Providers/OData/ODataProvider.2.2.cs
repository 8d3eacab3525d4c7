/*
 * Bulk-inserts result-set rows into an OData entity set by sending them as OData `$batch`
 * requests, one partition at a time. InsertBulk checks its inputs and picks the target partitions.
 * It then splits the rows across those partitions and runs the partitions in parallel, adding up
 * the inserted counts. InsertBulkOnePartition builds a multipart/mixed batch with one changeset
 * per group of rows, posts it, and counts the parts answered with 201 Created.
 * ODataErrorMessageToException turns a failed part's response body into an exception, which the
 * caller then throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;

using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.OData
{
  public abstract partial class ODataProvider : HttpBasedProvider, IJsonConsumingProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
  {

    /// <summary>
    /// Gives ProviderClosed when the provider is not open, and VoidSupported when the object is not
    /// an OData object or has no insert URL. It falls back to the base HTTP bulk insert when batch
    /// insert is off or unsupported. Otherwise it runs the batched OData path and returns Success
    /// with the total rows inserted. All three InsertResponse variables are assigned on every
    /// branch before the final return.
    /// </summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {

      InsertResponse result;
      ActionResultStatus actionResultStatus;

      if (IsOpened)
      {
        // The qualified name is resolved outside the try block so the catch handler can attach it
        // to any exception raised later.
        string fullQualifiedObjectName = fields.GetFullQualifiedName(owner, executionOptions);

        ObjectDefinition objectDefinition = 
          GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName
              ( owner
              , executionOptions
              , sqlExecutionStep
              , fullQualifiedObjectName
              );

        try
        {
          // These checks come before ValidateObjectUse, so missing metadata or missing input data
          // fails with a specific error code rather than a null dereference further down.
          if (objectDefinition == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda277", $"Can't find object information for '{fullQualifiedObjectName}'.");
          }

          if (inputResultSet == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda306", $"Missing input result set for '{fullQualifiedObjectName}'.");
          }

          if (inputResultSet.Data == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda307", $"Missing input result set data for '{fullQualifiedObjectName}'.");
          }

          if (inputResultSet.Fields == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda308", $"Missing input result set columns for '{fullQualifiedObjectName}'.");
          }

          ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition);

          ODataObjectDefinition oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

          // The `as` cast yields null for non-OData definitions, which then take the VoidSupported
          // branch rather than failing.
          if (oDataObjectDefinition != null && !string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert))
          {
            if (UseBatchInsert && oDataObjectDefinition.SupportsBatchInsert)
            {

              string urlTemplate =  oDataObjectDefinition.ServiceUrlForInsert;

              string[] partitions;

              // Partition sources are tried in order. Explicit partitions from the execution
              // options win. Next come the distinct, non-empty values of the partition code column
              // when the input carries that column. Last comes the provider's own list of
              // partitions to query.
              if (executionOptions.Partitions?.Length > 0)
              {
                partitions = executionOptions.Partitions;
              }
              else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
              {
                DatabaseColumn partitionColumn = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName);

                if (partitionColumn != null)
                {
                  int partitionFieldIndex = partitionColumn.Position;

                  // Null or empty codes are dropped here, so input whose partition column is
                  // entirely empty gives an empty array. With rows present, that empty array leads
                  // to error itgenoda278 below.
                  partitions =
                    inputResultSet.Data.Select(h => DataBasicUtility.ConvertToString(owner, executionOptions, h[partitionFieldIndex]))
                      .Distinct()
                      .WhereNotNullOrEmpty()
                      .ToArray();
                }
                else
                {
                  partitions = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
                }
              }
              else
              {
                partitions = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);
              }

              // An empty input is a success with zero rows even when no partition could be
              // determined; only non-empty input needs at least one partition.
              bool nothingToInsert = !inputResultSet.Data.Any();

              if (partitions == null || partitions.Length < 1)
              {
                if (!nothingToInsert)
                {
                  throw new ValidationException(owner, executionOptions, "itgenoda278", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_user_message_par1"), fullQualifiedObjectName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_hint"));
                }
              }

              if (nothingToInsert)
              {
                result = new InsertResponse(null, 0, null);
              }
              else
              {
                if (partitions != null)
                {
                  // An empty code can still come from explicit execution options or
                  // GetPartitionsToQuery, and it would later be placed into the insert URL, so it
                  // is rejected here.
                  if (partitions.Any(string.IsNullOrEmpty))
                  {
                    throw new ValidationException(owner, executionOptions, "itgenoda182", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda182_user_message"));
                  }
                }

                // Column types are looked up once here, keyed with the SQL column name comparer,
                // and shared read-only by all parallel partition workers for JSON conversion.
                JsonDatabaseColumnDefinitionCollection allFields =
                  GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedObjectName);

                Dictionary<string, Type> allFieldTypes = new Dictionary<string, Type>(allFields.Count, SqlUtility.ColumnNameComparer);
                
                foreach (JsonDatabaseColumnDefinition field in allFields.Fields)
                {
                  allFieldTypes.AddSafe(owner, executionOptions, field.Name, TypeUtility.GetType(owner, executionOptions, field.DotnetDataTypeChecked, true));
                }

                Dictionary<string, List<ISparseArray>> partitionData;

                // The rows are split in one of three ways. First: a partition column name is
                // configured but absent from the input, so every row goes to the single partition.
                // Second: the column is present, so rows are grouped by its value. Third: no
                // partition column name is configured, so each partition receives the full row
                // list.
                if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                {
                  DatabaseColumn partitionColumn = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName);

                  if (partitionColumn == null)
                  {
                    // Without a partition column in the input, there is no way to tell which row
                    // belongs to which partition, so only a single target partition is accepted.
                    if (partitions.Length > 1) 
                    {
                      throw new ValidationException(
                        owner, executionOptions, "itgenoda149"
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_user_message")
                        , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_hint_par1"), PartitionCodeColumnName)
                        );
                    }

                    // Partitioned but not for a partition column. So all have the same partition to use.
                    string partitionSoleCode = partitions[0];

                    // At this point partitions has at least one entry, because an empty list with
                    // rows present already threw itgenoda278.
                    partitionData = 
                      new Dictionary<string, List<ISparseArray>>
                        ( 1
                        )
                        {
                          { partitionSoleCode, inputResultSet.Data }
                        };
                  }
                  else
                  {
                    int partitionColumnCol = partitionColumn.Position;

                    // Grouping is on the raw cell value, and each key is then converted to a
                    // string. For example, rows with values 10, 10, 20 give two groups, keyed "10"
                    // and "20".
                    partitionData =
                      inputResultSet.Data.GroupBy(h => h[partitionColumnCol])
                        .ToDictionarySafe
                          ( owner
                          , executionOptions
                          , h =>
                            {
                              string partitionRowCode = DataBasicUtility.ConvertToString(owner, executionOptions, h.Key);

                              // A row with an empty partition value is sent to the only partition
                              // when exactly one is known. With several partitions, there is no
                              // way to choose one, so it fails with itgenoda183.
                              if (String.IsNullOrEmpty(partitionRowCode) 
                                && partitions is {Length: 1}
                              )
                              {
                                partitionRowCode = partitions[0];
                              }

                              if (string.IsNullOrEmpty(partitionRowCode))
                              {
                                throw new DraritixSystemException(owner, executionOptions, "itgenoda183", $"Partition code is missing.");
                              }

                              return partitionRowCode;
                            }
                          , h => h.ToList()
                          );

                    // A row value outside the allowed partitions rejects the whole insert before
                    // any HTTP call. The offending codes are listed in the exception.
                    string[] unknownPartitionsForDml 
                      = partitionData.Keys.Except(partitions).ToArray();

                    if (unknownPartitionsForDml.Length > 0)
                    {
                      string partitionsFoundForDml        = StringifyFormat.JoinNull(", ", unknownPartitionsForDml);

                      throw new ValidationException
                        ( owner
                        , executionOptions
                        , "itgenoda150"
                        , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_user_message_par1"), PartitionCodeColumnName)
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_hint")
                        , null
                        , partitionsFoundForDml
                        );
                    }
                  }
                }
                else
                {
                  // The same row list object is shared by every partition, so each row is inserted
                  // once per partition. For example, 2 partitions and 10 rows give 20 POST
                  // requests.
                  partitionData = 
                    new Dictionary<string, List<ISparseArray>>(partitions.Length);

                  foreach (string partition in partitions)
                  {
                    partitionData[partition] = inputResultSet.Data;
                  }
                }

                // RowsInserted starts at zero and is overwritten with the running total after each
                // partition finishes.
                result = new InsertResponse (null, 0);

                try
                {
                  // Only the first value of the worker limit tuple is used. It caps how many
                  // partitions are inserted at the same time.
                  int maxParTables = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                  long totalInserted = 0;

                  // Each dictionary entry, a partition code with its rows, is handled by one
                  // worker. Failures from workers are collected into an AggregateException by the
                  // helper. ShufflePartitions is passed through to the helper.
                  ParallelUtility.ForEachWithAggregatedExceptions
                    ( owner
                    , executionOptions
                    , partitionData
                    , new ParallelOptions
                      { 
                        MaxDegreeOfParallelism 
                          = maxParTables
                      }
                    , (data, parallelLoopState, number) =>
                      {
                        try
                        {
                          QueryObject queryObject = null;
                          
                          long batchInserted 
                            = InsertBulkOnePartition
                                ( owner
                                , executionOptions
                                , inputResultSet
                                , data
                                , objectDefinition
                                , oDataObjectDefinition
                                , queryObject
                                , urlTemplate
                                , allFields
                                , allFieldTypes
                                , maxBatchSizeRows
                                , sqlExecutionStep
                                );

                          // Interlocked.Add keeps the shared total correct when several partitions
                          // finish at the same time.
                          Interlocked.Add(ref totalInserted, batchInserted);
                          result.RowsInserted = totalInserted;
                        }
                        catch
                        {
                          throw;
                        }
                      }
                    , ShufflePartitions
                    );
                }
                catch (AggregateException e)
                {
                  // The AggregateException from the parallel loop is reduced to a simpler
                  // exception before being thrown.
                  throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, e);
                }
              }

              actionResultStatus = ActionResultStatus.Success;
            }
            else 
            {
              // The base HTTP provider result is returned unchanged, status included.
              var insertBulkResponse = base.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);

              actionResultStatus = insertBulkResponse.Item1;
              result             = insertBulkResponse.Item2;
            }
          }
          else
          {
            actionResultStatus = ActionResultStatus.VoidSupported;
            result             = new InsertResponse(null, 0);
          }
        }
        catch (Exception exception)
        {
          // Context about the table, fields, input result set and batch size is attached to the
          // exception data, and the original exception is rethrown with its stack trace intact.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-table-name", fullQualifiedObjectName);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-fields", fields?.ToString());
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-result-set", inputResultSet?.ToString());
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-batch-size-rows", maxBatchSizeRows);

          throw;
        }
      }
      else
      {
        // A closed provider is reported through the status value and a trace line, not through an
        // exception.
        DraritixTrace.WriteLine(owner, executionOptions, $"Insert bulk not possible since provider not open.", "itgenoda728");

        actionResultStatus = ActionResultStatus.ProviderClosed;
        result             = new InsertResponse(null, 0);
      }

      return (actionResultStatus, result);
    }

    /// <summary>
    /// Posts the rows of a single partition to the service in one or more batch requests and
    /// returns the count of rows the service reported as created. It is called concurrently for
    /// different partitions, so it only reads the shared field metadata it is given. It builds
    /// everything else per call.
    /// </summary>
    private long InsertBulkOnePartition(GlobalState owner
    , ExecutionOptions executionOptions
    , ResultSet inputResultSet
    , KeyValuePair<string, List<ISparseArray>> data
    , ObjectDefinition objectDefinition
    , ODataObjectDefinition oDataObjectDefinition
    , QueryObject queryObject
    , string urlTemplate
    , JsonDatabaseColumnDefinitionCollection allFields
    , Dictionary<string, Type> allFieldTypes
    , long? maxBatchSizeRows
    , SqlExecutionStep sqlExecutionStep
    )
    {
      HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;
      
      long insertedRows = 0;
      ParameterList parameters = null;

      string partitionCode = data.Key; 
      List<ISparseArray> rows = data.Value;

      // The partition code is normalized against the object definition first. Then it is checked
      // with ValidatePartitionUse, which receives a null query object and null parameters, before
      // any URL is built from it.
      string partitionCodeNotNull
        = GetPartitionCodeNotNull(partitionCode, objectDefinition);
      
      ValidatePartitionUse
        ( owner
        , executionOptions
        , sqlExecutionStep
        , partitionCodeNotNull
        , objectDefinition
        , queryObject
        , parameters
        , true
        );
      
      string divisionUrl;

      // When a placeholder is configured, every occurrence in the template is replaced with the
      // partition code. Otherwise the template is used as it stands for all partitions.
      if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
      {
        divisionUrl = urlTemplate.Replace(ServiceUrlPartitionPlaceHolder, partitionCodeNotNull);
      }
      else
      {
        divisionUrl = urlTemplate;
      }

      // The URL is split at its last slash into the batch endpoint and the entity path. For
      // example, "svc/7/Accounts" gives batchUrl "svc/7/$batch" and dataUrl "/Accounts", the path
      // used in each embedded POST line.
      int lastSlash = divisionUrl.LastIndexOf('/');

      if (lastSlash == -1) 
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda226", $"Slash separator missing in URL '{divisionUrl}'.");
      }
          
      string batchUrl = divisionUrl.Substring(0, lastSlash + 1) + "$batch";
      string dataUrl  = divisionUrl.Substring(lastSlash);

      // The batch size falls back from the caller's value, to the provider setting, to 250 rows
      // per request.
      long maxAllowedUpdatesPerCall = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? 250;

      DraritixTrace.WriteLine(owner, executionOptions, $"Load {rows.Count:N0} rows into table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' of partition {partitionCode} in batches of each {maxAllowedUpdatesPerCall:N0} rows.", "itgenoda403");

      {
        // Each row is serialized to a JSON body as the grouping enumerates it. Each group of at
        // most maxAllowedUpdatesPerCall bodies then becomes one HTTP request holding one
        // changeset.
        foreach (IEnumerable<string> requestSetsPerBatch in rows.Select(h => SparseArrayToPostJson(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, inputResultSet.Fields, h, allFields, allFieldTypes))
                   .GroupPer(owner, executionOptions, maxAllowedUpdatesPerCall)
                )
        {
          // A fresh GUID in "N" format, 32 hex digits with no dashes, gives each changeset a
          // boundary string that is unique to this request.
          string changesetBoundary = $"changeset_bribetra{Guid.NewGuid():N}";

          string messageChangeset;

          StringBuilder requestSetsBuilder = new StringBuilder(256);

          bool hasRequestSets = false;

          // Each row becomes one MIME part of type application/http. The part wraps a full
          // embedded HTTP POST with its headers, a blank line, and the JSON body. Together these
          // parts form one changeset of the batch.
          foreach (string requestSet in requestSetsPerBatch)
          {
            hasRequestSets = true;

            requestSetsBuilder.Append("--");
            requestSetsBuilder.AppendLine(changesetBoundary);
            requestSetsBuilder.AppendLine($"{HeaderNames.ContentType}: application/http");
            requestSetsBuilder.AppendLine("Content-Transfer-Encoding: binary");
            requestSetsBuilder.AppendLine();
            requestSetsBuilder.AppendLine($"POST {dataUrl} HTTP/1.1");
            requestSetsBuilder.AppendLine($"{HeaderNames.Host}: host");
            requestSetsBuilder.AppendLine($"{HeaderNames.Accept}: application/json");
            requestSetsBuilder.AppendLine($"{HeaderNames.ContentType}: application/json;charset=utf-8");
            requestSetsBuilder.AppendLine();
            requestSetsBuilder.AppendLine(requestSet);
            requestSetsBuilder.AppendLine();
          }

          // The closing delimiter "--boundary--" is written only when at least one part was added.
          if (hasRequestSets)
          {
            requestSetsBuilder.Append("--");
            requestSetsBuilder.Append(changesetBoundary);
            requestSetsBuilder.Append("--");
          }

          string requestSets = requestSetsBuilder.ToString();

          // The outer batch boundary is separate from the changeset boundary and is fresh for each
          // request as well.
          string batchBoundary = "batch_bribetra" + $"{Guid.NewGuid():N}";

          StringBuilder multiPartChangeSet = new StringBuilder(256);

          multiPartChangeSet.Append("--");
          multiPartChangeSet.AppendLine(batchBoundary);

          // The batch holds a single part, the changeset, declared as multipart/mixed with the
          // changeset's own boundary.
          multiPartChangeSet.AppendLine($"{HeaderNames.ContentType}: multipart/mixed;boundary={changesetBoundary}");
          // Content-Length is the UTF-8 byte count of the changeset, matching the encoding of the
          // whole message afterwards.
          multiPartChangeSet.AppendLine($"{HeaderNames.ContentLength}: {Encoding.UTF8.GetByteCount(requestSets)}");

          multiPartChangeSet.AppendLine();
          multiPartChangeSet.AppendLine(requestSets);
          multiPartChangeSet.Append("--");
          multiPartChangeSet.Append(batchBoundary);
          multiPartChangeSet.AppendLine("--");

          messageChangeset = multiPartChangeSet.ToString();

          // The whole message is encoded as UTF-8, the same encoding used for the Content-Length
          // computed above.
          byte[] messageChangesetBytes = Encoding.UTF8.GetBytes(messageChangeset);

          CacheSettings cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

          string postMime           = "application/json";

          // The accept MIME type carries the batch boundary. The HTTP call receives it along with
          // the content type and the encoded body.
          string acceptMime         = $"multipart/mixed;boundary={batchBoundary}";

          DateTime invocationEmployedUtc = DateTime.UtcNow;

          // The call runs synchronously per batch, so batches within one partition are sent
          // strictly one after another. Parallelism exists only across partitions.
          string rawResponse
            = HttpWorker.Post
                ( owner
                , executionOptions
                , sqlExecutionStep
                , this
                , batchUrl
                , null
                , messageChangesetBytes
                , null
                , cacheSettings
                , objectDefinition
                , queryObject
                , false
                , parameters
                , out _
                , out _
                , postMime
                , acceptMime
                , true
                , false
                , null
                , null
                , null
                , true
                );

          // The raw response is parsed into its multipart sets; every set whose status is not 201
          // Created counts as a failure.
          if (!string.IsNullOrEmpty(rawResponse))
          {
            HttpWebResponse httpWebResponse = null;

            MultiPartMixedResponse multiPartMixedResponse
              = HttpHelper.ReadBatchResponse(owner, executionOptions, rawResponse);

            if (multiPartMixedResponse != null)
            {
              MultiPartMixedResponse[] nonCreatedResponses =
                multiPartMixedResponse.Sets.Where(h => h.HttpStatusCode != HttpStatusCode.Created)
                  .ToArray();

              if (nonCreatedResponses != null && nonCreatedResponses.Any())
              {
                // A single failed row is thrown as its own exception. Several failures are wrapped
                // together in one AggregateException, one inner exception per failed part.
                // httpWebResponse is always null here.
                if (nonCreatedResponses.Length == 1)
                {
                  throw ODataErrorMessageToException(owner
                    , executionOptions
                    , sqlExecutionStep
                    , nonCreatedResponses[0].Content
                    , objectDefinition
                    , queryObject
                    , partitionCode
                    , divisionUrl
                    , httpWebResponse
                    , parameters
                    , batchUrl
                    , invocationEmployedUtc
                    );
                }

                throw new AggregateException
                  ( nonCreatedResponses.Select(h => ODataErrorMessageToException(owner
                      , executionOptions
                      , sqlExecutionStep
                      , h.Content
                      , objectDefinition
                      , queryObject
                      , partitionCode
                      , divisionUrl
                      , httpWebResponse
                      , parameters
                      , batchUrl
                      , invocationEmployedUtc
                      )
                    )
                  );
              }

              // A top-level body starting with an XML declaration is treated as an error document
              // even when no part reported a failure.
              if (!string.IsNullOrEmpty(multiPartMixedResponse.Content)
               && multiPartMixedResponse.Content.StartsWith("<?xml")
                 )
              {
                throw ODataErrorMessageToException
                  ( owner
                  , executionOptions
                  , sqlExecutionStep
                  , multiPartMixedResponse.Content
                  , objectDefinition
                  , queryObject
                  , partitionCode
                  , divisionUrl
                  , httpWebResponse
                  , parameters
                  , batchUrl
                  , invocationEmployedUtc
                  );
              }

              // Only the parts answered with 201 Created are added to the count. For example, a
              // batch of 250 rows with 250 Created parts adds 250.
              insertedRows += multiPartMixedResponse.Sets
                .Count(h => h.HttpStatusCode == HttpStatusCode.Created);
            }
          }
          else
          {
            // An empty response adds one to the count for the batch.
            insertedRows++;
          }
        }

        return insertedRows;
      }
    }

    /// <summary>
    /// Converts a response body into an exception and returns it without throwing, so callers can
    /// throw it directly or collect several into an AggregateException. naturalKey is passed to the
    /// parsed error's GetException, and InsertBulkOnePartition supplies the partition URL for it.
    /// </summary>
    protected System.Exception ODataErrorMessageToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string content, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string naturalKey, HttpWebResponse httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
    {
      try
      {
        Exception result 
          = GetErrorFromResponseContent
              ( owner
              , executionOptions
              , sqlExecutionStep
              , content
              , objectDefinition
              , queryObject
              , partitionCode
              , httpWebResponse
              , parameters
              , url
              , occurredUtc
              )
            ?.GetException(owner, executionOptions, naturalKey);

        // When the body cannot be parsed into a known error shape, the raw content becomes the
        // message of a ValidationException with code itgenoda142.
        if (result == null) 
        {
          result 
            = new ValidationException
                ( owner
                , executionOptions
                , "itgenoda142"
                , content
                , null
                , null
                , naturalKey
                );
        }

        return result;
      }
      catch (Exception x)
      {
        // If the conversion itself fails, the inputs are attached to that exception before it is
        // rethrown. The content is cut to 1024 characters with an ellipsis to keep the exception
        // data small.
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-content", content?.CutOutWithEllipsis(1024));
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-query-object", queryObject?.ToString());
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-partition-code", partitionCode);
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-natural-key", naturalKey);
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-parameters", parameters?.ToString());
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-url", url);

        throw;
      }
    }
  }
}
