/*
 * Bulk-inserts rows into an HTTP JSON data source by posting them as OData $batch requests.
 * InsertBulk checks the target object and input, settles the list of partitions, splits the rows
 * per partition and runs InsertBulkOnePartition for each partition on parallel workers, summing
 * the counts. Each partition call serializes rows to JSON through SparseArrayToPostJson and cuts
 * them into batches. It wraps every batch in a multipart changeset inside a batch envelope, posts
 * it and counts the Created sub-responses. Failed sub-responses become exceptions through
 * ODataErrorMessageToException. When batch insert is off, the base implementation runs; objects
 * without an insert URL yield Incapable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ValidationException = Draritix.Basics.ValidationException;

namespace Draritix.Data.Providers.OData;

public abstract partial class JsonProviderFromHttpBase
{
    /// <summary>
    /// Returns a status plus the number of inserted rows. The batch path ignores partitionCode,
    /// maxBatchRetryCount, retryBatchIntervalMs and retryMaxBatchAcceptableFailedRows; they only
    /// reach the base implementation.
    /// </summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {
        ActionResultStatus status;
        InsertResponse insertResponse;

        // A provider that is not open does not throw; it reports Error with a zero count, as in
        // the else branch at the end.
        if (IsOpened)
        {
            // The name is resolved before the try block so the catch handler can attach it to any
            // exception raised below.
            string fullQualifiedName = fields.GetFullQualifiedName(owner, executionOptions);
            ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

            try
            {
                if (objectDefinition == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda277", "Can't find object information for '" + fullQualifiedName + "'.");
                }

                if (inputResultSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda306", "Missing input result set for '" + fullQualifiedName + "'.");
                }

                if (inputResultSet.Data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda307", "Missing input result set data for '" + fullQualifiedName + "'.");
                }

                if (inputResultSet.Fields == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda308", "Missing input result set columns for '" + fullQualifiedName + "'.");
                }

                // Validation runs before any partition is derived, so an object that may not be
                // used fails before any HTTP call.
                ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, null);

                ODataObjectDefinition oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

                // Only OData object definitions that carry an insert URL can be handled here or by
                // the base class; all others fall through to Incapable.
                if (oDataObjectDefinition != null && !string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert))
                {
                    // All three conditions must hold for the $batch path; if any is false, the
                    // base InsertBulk handles the insert with its retry settings.
                    if (UseBatchInsert && AllowsBatchInsert && oDataObjectDefinition.SupportsBatchInsert)
                    {
                        string urlTemplate = oDataObjectDefinition.ServiceUrlForInsert;
                        string[] partitions;

                        // Partitions are chosen in this order: those given in the execution
                        // options, then the distinct values of the partition column in the input,
                        // then GetPartitionsToQuery for the object.
                        if ((executionOptions.Partitions?.Length ?? 0) > 0)
                        {
                            partitions = executionOptions.Partitions;
                        }
                        else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                        {
                            DatabaseColumn partitionColumn = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

                            if (partitionColumn != null)
                            {
                                int partitionFieldIndex = partitionColumn.Position;

                                // Example: partition column values "A", "B", "A" and null give
                                // ["A", "B"]. Convert.ToString turns null into an empty string,
                                // which WhereNotNullOrEmpty then drops.
                                partitions = inputResultSet.Data
                                    .Select(row => Convert.ToString(row[partitionFieldIndex], CultureInfo.InvariantCulture))
                                    .Distinct()
                                    .WhereNotNullOrEmpty()
                                    .ToArray();
                            }
                            else
                            {
                                // Reached when a partition column name is configured but the input
                                // result set has no such column.
                                partitions = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).ToArray();
                            }
                        }
                        else
                        {
                            partitions = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).ToArray();
                        }

                        // An empty input is only known here, after the partitions were resolved.
                        bool noRows = !inputResultSet.Data.Any();

                        // Having no partitions is only an error when there are rows to insert;
                        // with no rows the call still ends as Successful with a zero count.
                        if (partitions == null || partitions.Length < 1)
                        {
                            if (!noRows)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenoda278", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_user_message_par1"), fullQualifiedName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_hint"));
                            }
                        }

                        if (noRows)
                        {
                            insertResponse = new InsertResponse(null, 0L, null);
                        }
                        else
                        {
                            if (partitions == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenoda923", "Missing partitions.");
                            }

                            // An empty partition name is rejected here. The grouping below depends
                            // on this, because rows whose partition value is null or empty end up
                            // under an empty-string key.
                            if (partitions.Any(string.IsNullOrEmpty))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenoda182", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda182_user_message"));
                            }

                            // Column types are looked up once per call and shared read-only by
                            // every partition worker, so each row does not fetch metadata again.
                            JsonDatabaseColumnDefinitionCollection allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedName);
                            // The keys use SqlUtility.ColumnNameComparer, so later lookups by
                            // column name follow the same matching rules as the rest of the SQL
                            // layer.
                            Dictionary<string, Type> allFieldTypes = new Dictionary<string, Type>(allFields.Count, SqlUtility.ColumnNameComparer);

                            foreach (JsonDatabaseColumnDefinition field in allFields.Fields)
                            {
                                allFieldTypes.AddSafe(owner, executionOptions, field.Name, TypeUtility.GetType(owner, executionOptions, field.DotnetDataTypeChecked, true));
                            }

                            Dictionary<string, List<ISparseArray>> rowsPerPartition;

                            if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                            {
                                DatabaseColumn partitionColumn = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

                                if (partitionColumn == null)
                                {
                                    // Without a partition column the rows cannot be split, so a
                                    // single partition is the only case allowed. All rows then go
                                    // to partitions[0].
                                    if (partitions.Length > 1)
                                    {
                                        throw new ValidationException(owner, executionOptions, "itgenoda149", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_user_message"), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_hint_par1"), PartitionCodeColumnName));
                                    }

                                    string singlePartition = partitions[0];

                                    rowsPerPartition = new Dictionary<string, List<ISparseArray>>(1) { { singlePartition, inputResultSet.Data } };
                                }
                                else
                                {
                                    int partitionColumnPosition = partitionColumn.Position;

                                    // Rows are grouped on the raw cell value, and each key is then
                                    // turned into an invariant-culture string so it can be
                                    // compared with the partition names.
                                    rowsPerPartition = inputResultSet.Data
                                        .GroupBy(row => row[partitionColumnPosition])
                                        .ToDictionarySafe
                                        ( owner
                                        , executionOptions
                                        , grouping => Convert.ToString(grouping.Key, CultureInfo.InvariantCulture)
                                        , grouping => grouping.ToList()
                                        );

                                    // A row whose partition value is not in the partition list
                                    // fails the whole call before anything is sent. Because empty
                                    // names were rejected above, a row with a null or empty
                                    // partition value always lands here.
                                    string[] unknownPartitions = rowsPerPartition.Keys.Except(partitions).ToArray();

                                    if (unknownPartitions.Length != 0)
                                    {
                                        string unknownPartitionsText = StringifyFormat.JoinNull(", ", unknownPartitions);

                                        throw new ValidationException(owner, executionOptions, "itgenoda150", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_user_message_par1"), PartitionCodeColumnName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_hint"), null, unknownPartitionsText);
                                    }
                                }
                            }
                            else
                            {
                                // With no partition column configured, every partition receives
                                // the full input. Example: partitions ["A", "B"] and 3 rows give 6
                                // inserts.
                                rowsPerPartition = new Dictionary<string, List<ISparseArray>>(partitions.Length);

                                foreach (string partition in partitions)
                                {
                                    rowsPerPartition[partition] = inputResultSet.Data;
                                }
                            }

                            // This assignment keeps insertResponse definitely assigned on the
                            // catch path. The compiler cannot see that ExceptionDispatchInfo.Throw
                            // never returns.
                            insertResponse = new InsertResponse(null, 0L, null);

                            try
                            {
                                // Only the first tuple item, the worker limit, is used.
                                int maxPartitionWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                                long affectedCount = 0L;

                                // Each dictionary entry is one work item, weighted by its row
                                // count, and at most maxPartitionWorkers partitions run at a time.
                                ParallelUtility.ForEachBlocking
                                ( owner
                                , executionOptions
                                , rowsPerPartition
                                , maxPartitionWorkers
                                , (partitionData, index) =>
                                  {
                                      long insertedCount = InsertBulkOnePartition(owner, executionOptions, inputResultSet, partitionData, objectDefinition, oDataObjectDefinition, null, urlTemplate, allFields, allFieldTypes, maxBatchSizeRows, sqlExecutionStep);

                                      // Workers can finish at the same time, so the shared total
                                      // is only changed atomically.
                                      Interlocked.Add(ref affectedCount, insertedCount);
                                  }
                                , partitionData => partitionData.Value.Count
                                , true
                                , true
                                , ShufflePartitions
                                );

                                // The summed count is read only after ForEachBlocking has
                                // returned.
                                insertResponse = new InsertResponse(null, Interlocked.Read(ref affectedCount), null);
                            }
                            catch (AggregateException ex)
                            {
                                // The AggregateException is reduced by SimplifyAggregateException,
                                // and ExceptionDispatchInfo rethrows the result with its original
                                // stack trace kept.
                                ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ex)).Throw();
                            }
                        }

                        // Successful also covers the empty-input case, where nothing was posted.
                        status = ActionResultStatus.Successful;
                    }
                    else
                    {
                        (status, insertResponse) = base.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);
                    }
                }
                else
                {
                    status = ActionResultStatus.Incapable;
                    insertResponse = new InsertResponse(null, 0L, null);
                }
            }
            catch (Exception ex)
            {
                // Context is added to the exception's Data before `throw;` rethrows it unchanged.
                // This also applies to exceptions that come from the base InsertBulk.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-table-name", fullQualifiedName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-fields", fields?.ToString(), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-result-set", inputResultSet?.ToString(), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-bulk-batch-size-rows", maxBatchSizeRows, false);

                throw;
            }
        }
        else
        {
            // Logged only at Debug level; the caller learns of the problem from the Error status.
            DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgenoda728", LoggingLevel.Debug, null, null, null, null, null, Name);

            status = ActionResultStatus.Error;
            insertResponse = new InsertResponse(null, 0L, null);
        }

        return (status, insertResponse);
    }

    /// <summary>
    /// Inserts one partition's rows and returns the count of sub-responses that came back Created.
    /// The key of data is the partition code and its value holds the rows. Batches are posted one
    /// after another, so an exception thrown in a later batch leaves the earlier batches already
    /// committed.
    /// </summary>
    private long InsertBulkOnePartition(GlobalState owner, ExecutionOptions executionOptions, ResultSet inputResultSet, KeyValuePair<string, List<ISparseArray>> data, ObjectDefinition objectDefinition, ODataObjectDefinition oDataObjectDefinition, QueryObject queryObject, string urlTemplate, JsonDatabaseColumnDefinitionCollection allFields, Dictionary<string, Type> allFieldTypes, long? maxBatchSizeRows, SqlExecutionStep sqlExecutionStep)
    {
        string divisionUrl;
        HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;
        long insertedCount = 0L;
        ParameterList parameters = null;
        string partitionCode = data.Key;
        List<ISparseArray> rows = data.Value;

        // The code is checked against the object before it is put into the URL, so a partition
        // that is not allowed fails before any request is sent.
        string partitionCodeNotNull = GetPartitionCodeNotNull(partitionCode, objectDefinition);

        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCodeNotNull, objectDefinition, queryObject, parameters, true);

        if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
        {
            // Example: the template "svc/{p}/Items" with the placeholder "{p}" and partition "100"
            // gives "svc/100/Items". Without a placeholder, every partition posts to the same URL.
            divisionUrl = urlTemplate.Replace(ServiceUrlPartitionPlaceHolder, partitionCodeNotNull);
        }
        else
        {
            divisionUrl = urlTemplate;
        }

        int lastSlashPosition = divisionUrl.LastIndexOf('/');

        // The $batch URL is built by replacing the last path segment, so a URL without a slash
        // cannot be turned into one.
        if (lastSlashPosition == -1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda226", "Slash separator missing in URL '" + divisionUrl + "'.");
        }

        // For "api/v1/Items" this gives the batch URL "api/v1/$batch" and the relative URL
        // "Items", which the service resolves against the batch URL.
        string batchUrl = divisionUrl.Substring(0, lastSlashPosition + 1) + "$batch";
        string relativeUrl = divisionUrl.Substring(lastSlashPosition + 1);

        // The batch size is taken from the argument first, then from
        // MaxNumberOfRowsInBatchedInsert, then from 250. The value is cast to int for GroupPer
        // below.
        long batchSizeRows = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? 250L;

        DraritixTrace.WriteLine(owner, executionOptions, $"Load {rows.Count:N0} rows into table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' of partition {partitionCode} in batches of each {batchSizeRows:N0} rows.", "itgenoda403", LoggingLevel.Debug, null, null, null, rows.Count, null, Name);

        // Select is deferred, so no row is serialized until the batching loop below reaches it. A
        // row that fails to serialize can therefore fail the call after earlier batches were
        // already posted.
        IEnumerable<string> rowsAsJson = rows.Select(row => SparseArrayToPostJson(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, inputResultSet.Fields, row, allFields, allFieldTypes));

        foreach (IEnumerable<string> batch in rowsAsJson.GroupPer(owner, executionOptions, (int)batchSizeRows))
        {
            HttpWebResponsePayload httpWebResponse;
            // Each batch gets a new GUID-based boundary, written as 32 hex digits without hyphens,
            // so the delimiter is unlikely to appear inside a row's JSON.
            string changesetBoundary = $"changeset_bribetra{Guid.NewGuid():N}";
            StringBuilder changesetBuilder = new StringBuilder(256);
            bool hasRows = false;

            // Each row becomes one changeset part. Each part holds a complete HTTP POST request
            // for the relative URL, with JSON headers, a blank line and then the row's JSON as the
            // body.
            foreach (string rowJson in batch)
            {
                hasRows = true;

                changesetBuilder.Append("--");
                changesetBuilder.AppendLine(changesetBoundary);
                changesetBuilder.AppendLine($"{HeaderNames.ContentType}: {"application/http"}");
                changesetBuilder.AppendLine("Content-Transfer-Encoding: binary");
                changesetBuilder.AppendLine();
                changesetBuilder.AppendLine($"POST {relativeUrl} HTTP/1.1");
                changesetBuilder.AppendLine($"{HeaderNames.Host}: host");
                changesetBuilder.AppendLine($"{HeaderNames.Accept}: {"application/json"}");
                changesetBuilder.AppendLine($"{HeaderNames.ContentType}: {"application/json;charset=utf-8"}");
                changesetBuilder.AppendLine();
                changesetBuilder.AppendLine(rowJson);
                changesetBuilder.AppendLine();
            }

            // The closing delimiter is only written when at least one part was added, so an empty
            // batch yields an empty changeset.
            if (hasRows)
            {
                changesetBuilder.Append("--");
                changesetBuilder.Append(changesetBoundary);
                changesetBuilder.Append("--");
            }

            string changeset = changesetBuilder.ToString();

            StringBuilder batchBuilder = new StringBuilder(256);
            string batchBoundary = $"batch_bribetra{Guid.NewGuid():N}";

            batchBuilder.Append("--");
            batchBuilder.AppendLine(batchBoundary);
            // The outer batch part declares the inner changeset boundary, and all row POSTs travel
            // inside this single changeset.
            batchBuilder.AppendLine($"{HeaderNames.ContentType}: {"multipart/mixed"};boundary={changesetBoundary}");
            // The length is counted in UTF-8 bytes without a BOM, the same encoding used for the
            // request body below. Example: "é" counts as 2 bytes, not 1 character.
            batchBuilder.AppendLine($"{HeaderNames.ContentLength}: {EncodingUtility.Utf8NoBom.GetByteCount(changeset)}");
            batchBuilder.AppendLine();
            batchBuilder.AppendLine(changeset);
            batchBuilder.Append("--");
            batchBuilder.Append(batchBoundary);
            batchBuilder.AppendLine("--");

            string requestText = batchBuilder.ToString();
            byte[] requestBody = EncodingUtility.Utf8NoBom.GetBytes(requestText);
            CacheSettings cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
            string accept = "multipart/mixed";
            // The top-level content type carries the outer batch boundary, while the changeset
            // boundary appears only inside the body.
            string contentType = "multipart/mixed;boundary=" + batchBoundary;
            DateTime requestStartUtc = DateTime.UtcNow;

            string responseContent = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, "WRITE", batchUrl, null, requestBody, null, cacheSettings, objectDefinition, queryObject, false, parameters, out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions errorProcessingInstructions, accept, contentType, true, false, null, null, null, true, null, null);

            if (!string.IsNullOrEmpty(responseContent))
            {
                httpWebResponse = null;

                // The multipart response is parsed into sets, one set per row request in the
                // changeset.
                MultiPartMixedResponse batchResponse = HttpHelper.ReadBatchResponse(owner, executionOptions, responseContent);

                if (batchResponse != null)
                {
                    // Any status other than 201 Created counts as a failure, including other
                    // success codes such as 200 or 204.
                    MultiPartMixedResponse[] failedResponses = batchResponse.Sets.Where(set => set.HttpStatusCode != HttpStatusCode.Created).ToArray();

                    if (failedResponses != null && failedResponses.Length != 0)
                    {
                        // A single failure is thrown as it is. Several failures are wrapped in an
                        // AggregateException that holds one converted exception for each failed
                        // set.
                        if (failedResponses.Length == 1)
                        {
                            throw ODataErrorMessageToException(owner, executionOptions, sqlExecutionStep, failedResponses[0].Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl, requestStartUtc);
                        }

                        throw new AggregateException(failedResponses.Select(set => ODataErrorMessageToException(owner, executionOptions, sqlExecutionStep, set.Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl, requestStartUtc)));
                    }

                    // XML content at the batch level is treated as an error document, even when no
                    // set has failed.
                    if (!string.IsNullOrEmpty(batchResponse.Content) && batchResponse.Content.StartsWith("<?xml"))
                    {
                        throw ODataErrorMessageToException(owner, executionOptions, sqlExecutionStep, batchResponse.Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl, requestStartUtc);
                    }

                    // Only Created sets add to the count, so the total counts the rows the service
                    // acknowledged.
                    insertedCount += batchResponse.Sets.Count(set => set.HttpStatusCode == HttpStatusCode.Created);
                }
            }
            else
            {
                insertedCount++;
            }
        }

        return insertedCount;
    }

    /// <summary>
    /// Converts an OData error payload into an exception and returns it, so the caller decides
    /// whether to throw. Callers in this file pass the division URL as naturalKey.
    /// </summary>
    protected Exception ODataErrorMessageToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string content, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string naturalKey, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
    {
        try
        {
            Exception exception = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, content, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc)?.GetException(owner, executionOptions, naturalKey);

            if (exception == null)
            {
                // When the content cannot be read as an error, the raw content is wrapped in a
                // ValidationException so the failure is still reported.
                return new ValidationException(owner, executionOptions, "itgenoda142", content, null, null, naturalKey);
            }

            return exception;
        }
        catch (Exception ex)
        {
            // If converting the error itself throws, that exception gets this context and is
            // rethrown. The caller then sees the conversion failure in place of the service error.
            // The content is shortened with CutOutWithEllipsis(1024) before it is attached.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-content", content?.CutOutWithEllipsis(1024), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-query-object", queryObject?.ToString(), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-partition-code", partitionCode, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-natural-key", naturalKey, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-parameters", parameters?.ToString(), false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-url", url, false);

            throw;
        }
    }

    /// <summary>
    /// Produces the JSON body of one POST. The row is first built into a tree through the column
    /// definitions and type map, then written out by TreeToJsonConverter.
    /// </summary>
    private string SparseArrayToPostJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection resultSetFields, ISparseArray row, JsonDatabaseColumnDefinitionCollection allFields, Dictionary<string, Type> allFieldTypes)
    {
        return JsonConvert.SerializeObject(SparseArrayToTree(owner, executionOptions, sqlExecutionStep, objectDefinition, resultSetFields, row, allFields, allFieldTypes), new JsonConverter[] { new TreeToJsonConverter(owner, executionOptions) });
    }
}
