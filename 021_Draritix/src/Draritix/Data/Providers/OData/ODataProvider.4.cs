/*
 * Bulk-inserts the rows of a result set into an OData entity set by sending them as multipart
 * $batch requests, one changeset per group of rows. InsertBulk checks its inputs, decides which
 * partitions to target, assigns rows to partitions and runs InsertBulkOnePartition for each
 * partition in parallel, summing the inserted counts. InsertBulkOnePartition builds the
 * partition's URL, turns each row into JSON through SparseArrayToPostJson, posts the batches and
 * counts the parts answered with 201 Created. Parts that fail are turned into exceptions by
 * ODataErrorMessageToException. When batch insert is switched off or the object does not support
 * it, the HTTP base provider's row-by-row insert is used instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Basics.Interface;
using Draritix.Data.Providers.Http;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider
{
    /// <summary>
    /// Returns NotAvailable when the provider is closed and NotImplemented when the object has no
    /// insert URL. Otherwise it returns Success with the inserted row count, or throws. Any
    /// exception raised after the object lookup is rethrown with the table name, fields, result set
    /// and batch size attached to its Data.
    /// </summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {
        // The closed case is checked before the metadata lookup and outside the try, so no context
        // is attached to it.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Insert bulk not possible since provider not open.",
                "itgenoda728");

            return (ActionResultStatus.NotAvailable, new InsertResponse(null, 0, null));
        }

        string mainObjectFullQualifiedName = fields.GetFullQualifiedName(owner, executionOptions);

        ObjectDefinition objectDefinition =
            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(
                owner, executionOptions, sqlExecutionStep,
                mainObjectFullQualifiedName
            );

        try
        {
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda277",
                    $"Can't find object information for '{mainObjectFullQualifiedName}'.");
            }

            if (inputResultSet == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda306",
                    $"Missing input result set for '{mainObjectFullQualifiedName}'.");
            }

            if (inputResultSet.Data == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda307",
                    $"Missing input result set data for '{mainObjectFullQualifiedName}'.");
            }

            if (inputResultSet.Fields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda308",
                    $"Missing input result set columns for '{mainObjectFullQualifiedName}'.");
            }

            ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, null);

            // The pattern match both casts to the OData definition and rejects objects with no
            // insert URL. Either case is reported as NotImplemented rather than thrown.
            if (objectDefinition is not ODataObjectDefinition odataObjectDefinition ||
                string.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForInsert))
            {
                return (ActionResultStatus.NotImplemented, new InsertResponse(null, 0, null));
            }

            // The base path gets every original argument, including the retry settings, which the
            // batch path below does not use.
            if (!UseBatchInsert || !odataObjectDefinition.SupportsBatchInsert)
            {
                // Revert to existing code from HTTP provider class.

                return base.InsertBulk(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fields,
                    inputResultSet,
                    maxBatchSizeRows,
                    partitionCode,
                    maxBatchRetryCount,
                    retryBatchIntervalMs,
                    retryMaxBatchAcceptableFailedRows
                );
            }

            string urlTemplate = odataObjectDefinition.ServiceUrlForInsert;

            string[] partitions;

            // Partitions named in the execution options take precedence. Next come the distinct
            // non-empty codes found in the partition column of the data. If neither is available,
            // the object's default partitions to query are used.
            if ((executionOptions.Partitions?.Length ?? 0) > 0)
            {
                partitions = executionOptions.Partitions;
            }
            else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
            {
                DatabaseColumn partitionColumn =
                    inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, PartitionCodeColumnName);

                if (partitionColumn != null)
                {
                    int partitionFieldIndex = partitionColumn.Position;

                    // Rows whose partition cell converts to an empty string add no code here.
                    // Those rows are handled again during grouping below.
                    partitions = inputResultSet.Data
                        .Select(h => DataBasicUtility.ConvertToString(owner, executionOptions,
                            h[partitionFieldIndex]))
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

            // Partition validation must run before the empty-data return, because an empty input
            // may legitimately have no partitions. Non-empty input with no partitions is a user
            // error.
            bool noDataToInsert = !inputResultSet.Data.Any();

            if ((partitions == null || partitions.Length < 1) && !noDataToInsert)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenoda278",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_user_message_par1").FormatSafe(mainObjectFullQualifiedName),
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda278_hint")
                );
            }

            if (noDataToInsert)
            {
                // No data, no insert.

                return (ActionResultStatus.Success, new InsertResponse(null, 0, null));
            }

            long affectedCount;

            // An empty code would leave the URL placeholder blank, so it is rejected before any
            // request is sent.
            if (partitions != null && partitions.Any(string.IsNullOrEmpty))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenoda182",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda182_user_message")
                );
            }

            JsonDatabaseColumnDefinitionCollection allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, mainObjectFullQualifiedName);

            // Maps each field name of the target object to its .NET type, matched with the SQL
            // column-name comparer. Every row's JSON conversion reuses this map, so it is built
            // only once here.
            Dictionary<string, Type> allFieldTypes = new Dictionary<string, Type>(allFields.Count, SqlUtility.ColumnNameComparer);

            foreach (JsonDatabaseColumnDefinition f in allFields.Fields)
            {
                allFieldTypes.AddSafe(owner, executionOptions, f.Name, TypeUtility.GetType(owner, executionOptions, f.DotnetDataTypeChecked, true));
            }

            Dictionary<string, List<ISparseArray>> dataPerPartition;

            // By this point partitions is non-null and has at least one entry, because the earlier
            // checks threw or returned otherwise.
            if (!string.IsNullOrEmpty(PartitionCodeColumnName))
            {
                // Determine the actual partitions from the data
                DatabaseColumn partitionColumn = inputResultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName);

                // A partition column is configured but absent from the input. In that case all
                // rows can only go to a single partition, so more than one target partition is
                // rejected.
                if (partitionColumn == null)
                {
                    if (partitions.Length > 1)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenoda149",
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_user_message"),
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda149_hint_par1").FormatSafe(PartitionCodeColumnName)
                        );
                    }

                    // The whole input list is shared as the single partition's data, without
                    // copying.
                    dataPerPartition =
                        new Dictionary<string, List<ISparseArray>>(1)
                        {
                            { partitions[0], inputResultSet.Data }
                        };
                }
                else
                {
                    int partitionColumnCol = partitionColumn.Position;

                    dataPerPartition =
                        inputResultSet.Data.GroupBy(
                                h =>
                                {
                                    string groupCode = DataBasicUtility.ConvertToString(owner, executionOptions, h[partitionColumnCol]);

                                    // The grouping key turns an empty cell into the sole target
                                    // partition when exactly one partition is targeted. For
                                    // example, with partitions ["12"], rows with codes "", "12"
                                    // and "12" all fall into group "12".
                                    return string.IsNullOrEmpty(groupCode) && partitions != null && partitions.Length == 1 ? partitions[0] : groupCode;
                                }
                            )
                            .ToDictionarySafe(
                                owner,
                                executionOptions,
                                h =>
                                {
                                    string partitionCode;

                                    // Rows are grouped on the cell value turned into a string.
                                    // When exactly one partition is targeted, an empty code in
                                    // the data means that partition.
                                    partitionCode = DataBasicUtility.ConvertToString(owner, executionOptions, h.Key);

                                    // Default partition is used to partition the URL but omitted in the data.

                                    if (string.IsNullOrEmpty(partitionCode) && partitions != null && partitions.Length == 1)
                                    {
                                        partitionCode = partitions[0];
                                    }

                                    if (string.IsNullOrEmpty(partitionCode))
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenoda183",
                                            $"Partition code is missing."
                                        );
                                    }

                                    return partitionCode;
                                },
                                h => h.ToList()
                            );

                    // Lists codes that occur in the data but are not among the target partitions.
                    // Any such code aborts the insert before anything is sent, and the codes are
                    // named in the error.
                    string[] partitionsMissingInData = dataPerPartition.Keys.Except(partitions).ToArray();

                    if (partitionsMissingInData.Length > 0)
                    {
                        string listOfThem = StringifyFormat.JoinNull(", ", partitionsMissingInData);

                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenoda150",
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_user_message_par1").FormatSafe(PartitionCodeColumnName),
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda150_hint"),
                            null,
                            listOfThem
                        );
                    }
                }
            }
            else
            {
                // Without a partition column, every target partition receives the full row list.
                // For example, 10 rows and partitions ["A","B"] lead to 20 inserts.
                dataPerPartition = new Dictionary<string, List<ISparseArray>>(partitions.Length);

                foreach (string t in partitions)
                {
                    dataPerPartition[t] = inputResultSet.Data;
                }
            }

            var insertResponse = new InsertResponse(null, 0, null);

            {
                try
                {
                    (int maxDegreeOfParallelism, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // The total starts at zero and partitions running in parallel add to it, which
                    // is why the addition below uses Interlocked.
                    affectedCount = 0;

                    // Runs one worker per partition entry, with ShufflePartitions passed on to the
                    // helper. An AggregateException coming out of it is simplified before being
                    // rethrown.
                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner,
                        executionOptions,
                        dataPerPartition,
                        new ParallelOptions
                        {
                            MaxDegreeOfParallelism = maxDegreeOfParallelism
                        },
                        (h, parallelLoopState, i) =>
                        {
                            try
                            {
                                // Batch inserts carry no query object. The null is passed on to
                                // validation, error conversion and the HTTP call.
                                QueryObject queryObject = null;

                                long affectedCountPerPartition =
                                    InsertBulkOnePartition(
                                        owner,
                                        executionOptions,
                                        inputResultSet,
                                        h,
                                        objectDefinition,
                                        odataObjectDefinition,
                                        queryObject,
                                        urlTemplate,
                                        allFields,
                                        allFieldTypes,
                                        maxBatchSizeRows,
                                        sqlExecutionStep
                                    );

                                Interlocked.Add(ref affectedCount, affectedCountPerPartition);

                                // RowsInserted is refreshed after each partition completes, so the
                                // response ends up holding the running total.
                                insertResponse.RowsInserted = affectedCount;
                            }
                            catch
                            {
                                throw;
                            }
                        },
                        ShufflePartitions
                    );
                }
                catch (AggregateException ag)
                {
                    throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, ag);
                }
            }

            // Success is reported only after every partition finished without an exception
            // reaching this point.
            return (ActionResultStatus.Success, insertResponse);
        }
        catch (Exception e)
        {
            // AddOrKeepUntyped is used for each key so that context recorded closer to the failure
            // is not overwritten. The bare throw keeps the original stack trace.
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-insert-bulk-table-name", mainObjectFullQualifiedName
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-insert-bulk-fields", fields?.ToString()
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-insert-bulk-result-set", inputResultSet?.ToString()
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-insert-bulk-batch-size-rows", maxBatchSizeRows
            );

            throw;
        }
    }

    /// <summary>
    /// Inserts one partition's rows and returns the number of rows confirmed. It builds the
    /// partition URL from the template, derives the $batch URL beside it, sends the rows in groups,
    /// and adds up the parts answered with 201 Created.
    /// </summary>
    private long InsertBulkOnePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ResultSet inputResultSet,
        KeyValuePair<string, List<ISparseArray>> data,
        ObjectDefinition objectDefinition,
        ODataObjectDefinition oDataObjectDefinition,
        QueryObject queryObject,
        string urlTemplate,
        JsonDatabaseColumnDefinitionCollection allFields,
        Dictionary<string, Type> allFieldTypes,
        long? maxBatchSizeRows,
        SqlExecutionStep sqlExecutionStep
    )
    {
        HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

        long affectedCount = 0;
        ParameterList parameters = null;

        string partitionCode = data.Key;
        List<ISparseArray> dataInPartition = data.Value;

        string partitionCodeNotNull = GetPartitionCodeNotNull(partitionCode, objectDefinition);

        // Validation runs once per partition before any request is built. The final true argument
        // is passed unchanged to ValidatePartitionUse.
        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCodeNotNull, objectDefinition, queryObject, parameters, true);

        string divisionUrl;

        // With no placeholder configured, every partition posts to the same template URL.
        if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
        {
            divisionUrl = urlTemplate.Replace(ServiceUrlPartitionPlaceHolder, partitionCodeNotNull);
        }
        else
        {
            divisionUrl = urlTemplate;
        }

        // The URL is split at its last slash. For example, "/api/12/crm/Accounts" gives batchUrl
        // "/api/12/crm/$batch" and localUrl "/Accounts"; the local part keeps its leading slash.
        int lastSlashIndex = divisionUrl.LastIndexOf('/');

        if (lastSlashIndex == -1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda226",
                $"Slash separator missing in URL '{divisionUrl}'."
            );
        }

        string batchUrl = divisionUrl.Substring(0, lastSlashIndex + 1) + "$batch";
        string localUrl = divisionUrl.Substring(lastSlashIndex);

        // The batch size is chosen from the caller's value first, then the provider setting, then
        // 250. With 600 rows and a size of 250, the rows go out in requests of 250, 250 and 100.
        var maxNumberOfRowsInBatchedInsert = maxBatchSizeRows ?? MaxNumberOfRowsInBatchedInsert ?? 250;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Load {dataInPartition.Count:N0} rows into table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' of partition {partitionCode} "+
            $"in batches of each {maxNumberOfRowsInBatchedInsert:N0} rows.",
            "itgenoda403"
        );

        // Each row is turned into its JSON body lazily, as the grouped sequence is enumerated, so
        // conversion errors surface during the batch being built.
        foreach (IEnumerable<string> postJsons in
            dataInPartition.Select(
                h =>
                    SparseArrayToPostJson(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, inputResultSet.Fields, h, allFields, allFieldTypes)
            )
            .GroupPer(
                owner, executionOptions,
                maxNumberOfRowsInBatchedInsert
                )
        )
        {
            // A fresh changeset boundary is made per request. The "N" GUID format has no hyphens,
            // which keeps the boundary a single token.
            string chgsetid     = $"changeset_bribetra{Guid.NewGuid().ToString("N")}";

            StringBuilder changesStringBuilder = new StringBuilder(256);

            bool isAnyPostJson = false;

            foreach (string postJson in postJsons)
            {
                isAnyPostJson = true;

                // Each row becomes one part of the changeset. The part starts with the boundary
                // line and declares itself as an embedded HTTP message, sent in binary form.
                changesStringBuilder.Append("--");
                changesStringBuilder.AppendLine(chgsetid);

                changesStringBuilder.AppendLine($"{HeaderNames.ContentType}: application/http");
                changesStringBuilder.AppendLine("Content-Transfer-Encoding: binary");

                changesStringBuilder.AppendLine();

                // The embedded request is a POST to the entity set path relative to the batch URL.
                // The Host header carries the literal text "host".
                changesStringBuilder.AppendLine($"POST {localUrl} HTTP/1.1");
                changesStringBuilder.AppendLine($"{HeaderNames.Host}: host");

                changesStringBuilder.AppendLine($"{HeaderNames.Accept}: application/json");
                changesStringBuilder.AppendLine($"{HeaderNames.ContentType}: application/json;charset=utf-8");

                // A blank line separates the embedded headers from the JSON body. The trailing
                // blank line ends the part.
                changesStringBuilder.AppendLine();

                changesStringBuilder.AppendLine(postJson);

                changesStringBuilder.AppendLine();
            }

            // The closing changeset delimiter is written only when at least one part exists. An
            // empty group therefore yields an empty changeset string.
            if (isAnyPostJson)
            {
                changesStringBuilder.Append("--");
                changesStringBuilder.Append(chgsetid);
                changesStringBuilder.Append("--");
            }

            string changesString = changesStringBuilder.ToString();

            StringBuilder fullPostBuilder = new StringBuilder(256);
            // The outer batch boundary is separate from the changeset boundary. The outer part
            // declares the changeset as multipart/mixed with the changeset boundary.
            string boundary         = $"batch_bribetra{Guid.NewGuid().ToString("N")}";
            fullPostBuilder.Append("--");
            fullPostBuilder.AppendLine(boundary);

            fullPostBuilder.AppendLine($"{HeaderNames.ContentType}: multipart/mixed;boundary={chgsetid}");
            // Content-Length is the UTF-8 byte count of the changeset, not its character count.
            // For example, "é" counts as 2 bytes, so non-ASCII data would otherwise give a wrong
            // length.
            fullPostBuilder.AppendLine($"{HeaderNames.ContentLength}: {Encoding.UTF8.GetByteCount(changesString)}");

            fullPostBuilder.AppendLine();

            fullPostBuilder.AppendLine(changesString);

            // End string to send to batch.
            fullPostBuilder.Append("--");
            fullPostBuilder.Append(boundary);
            fullPostBuilder.AppendLine("--");

            string body = fullPostBuilder.ToString();

            // The body is encoded as UTF-8, the same encoding used for the Content-Length
            // calculation above.
            byte[] bytes = Encoding.UTF8.GetBytes(body);

            CacheSettings cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                owner, executionOptions, IsPublicDataSource);

            string contentType = "application/json";
            // The post content type carries the outer batch boundary, which the server needs to
            // split the body into parts.
            string contentTypePost = "multipart/mixed;boundary=" + boundary;

            // The start time is taken before the request and passed to each error conversion as
            // the moment of failure.
            DateTime requestStartUtc = DateTime.UtcNow;

            string postResponse = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, batchUrl, null, bytes, null, cacheSettings, objectDefinition, queryObject, false, parameters, out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions odataErrorProcessingInstructions, contentType, contentTypePost, true, false, null, null, null, true, null, null);

            // A non-empty response is parsed as a multipart batch response, with one set per
            // changeset part.
            if (!string.IsNullOrEmpty(postResponse))
            {
                // No HttpWebResponse object is available on this path, so null is passed to the
                // error conversion.
                HttpWebResponse httpWebResponse = null;

                MultiPartMixedResponse multiPartMixedResponse = HttpHelper.ReadBatchResponse(owner, executionOptions, postResponse);

                if (multiPartMixedResponse != null)
                {
                    // Any part whose status is not 201 Created counts as a failure. A single
                    // failure is thrown directly; several are thrown together in one
                    // AggregateException, one exception per failed part.
                    MultiPartMixedResponse[] mixedResponses = multiPartMixedResponse.Sets
                        .Where(h => h.HttpStatusCode != HttpStatusCode.Created).ToArray();

                    if (mixedResponses.Length > 0)
                    {
                        if (mixedResponses.Length == 1)
                        {
                            throw ODataErrorMessageToException(
                                owner, executionOptions,
                                sqlExecutionStep,
                                mixedResponses[0].Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl,
                                requestStartUtc
                            );
                        }
                        else
                        {
                            throw new AggregateException(
                                mixedResponses.Select(h =>
                                    ODataErrorMessageToException(
                                        owner, executionOptions,
                                        sqlExecutionStep,
                                        h.Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl,
                                        requestStartUtc)
                                )
                            );
                        }
                    }

                    // A top-level response body that begins with an XML declaration is treated as
                    // an error message, even when no part reported a failure.
                    if (!string.IsNullOrEmpty(multiPartMixedResponse.Content) && multiPartMixedResponse.Content.StartsWith("<?xml"))
                    {
                        throw ODataErrorMessageToException(
                            owner, executionOptions,
                            sqlExecutionStep,
                            multiPartMixedResponse.Content, objectDefinition, queryObject, partitionCode, divisionUrl, httpWebResponse, parameters, batchUrl,
                            requestStartUtc
                        );
                    }

                    // Only parts answered with 201 Created are counted. For example, a batch of
                    // 250 rows with 250 Created parts adds 250.
                    affectedCount += multiPartMixedResponse.Sets.Count(h => h.HttpStatusCode == HttpStatusCode.Created);
                }
            }
            else
            {
                // When the post returns no content, the batch adds exactly one to the count,
                // regardless of how many rows it carried.
                affectedCount += 1;
            }
        }

        return affectedCount;
    }

    /// <summary>
    /// Builds, but does not throw, an exception from an OData error body; the caller decides
    /// whether to throw it. If the content yields no error or no exception, a ValidationException
    /// carrying the raw content is returned. The naturalKey argument receives the partition URL
    /// when called from the batch insert above.
    /// </summary>
    protected Exception ODataErrorMessageToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string content, ObjectDefinition objectDefinition, QueryObject queryObject,
            string partitionCode,
            string naturalKey,
            HttpWebResponse httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc
    )
    {
        try
        {
            var error =
                GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, content, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);

            // The null-conditional call means an unparseable body falls through to the generic
            // validation exception below.
            var errorException =
                error?.GetException(owner, executionOptions, naturalKey);

            if (errorException != null) return errorException;

            return new ValidationException(
                owner,
                executionOptions,
                "itgenoda142",
                content,
                null,
                null,
                naturalKey
            );
        }
        catch (Exception e)
        {
            // If the conversion itself fails, the context is attached and the original exception
            // is rethrown. The content is cut to 1024 characters so a large response body does not
            // flood the exception data.
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-content", content?.CutOutWithEllipsis(1024)
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-query-object", queryObject?.ToString()
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-partition-code", partitionCode
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-natural-key", naturalKey
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-parameters", parameters?.ToString()
            );

            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-to-exception-url", url
            );

            throw;
        }
    }

    /// <summary>
    /// Converts one row into the JSON body of a single POST. SparseArrayToTree arranges the row's
    /// values by the object's fields and types, and TreeToJsonConverter serializes that tree.
    /// </summary>
    private string SparseArrayToPostJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ODataObjectDefinition objectDefinition,
        DatabaseColumnDefinitionCollection resultSetFields,
        ISparseArray row,
        JsonDatabaseColumnDefinitionCollection allFields,
        Dictionary<string, Type> allFieldTypes)
    {
        var jsonProperties =
            SparseArrayToTree(owner, executionOptions,
                sqlExecutionStep,
                objectDefinition, resultSetFields, row, allFields, allFieldTypes);

        var postJson = JsonConvert.SerializeObject(jsonProperties, new TreeToJsonConverter(owner, executionOptions));

        return postJson;
    }
}
